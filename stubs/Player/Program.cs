// The start: a console program doing the host's (Unity's) part. Filled in by the start issue.
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
