// Stand-in for Stan's Assets' TWResult: a Twitter call's result and its reply text.
public class TWResult : SA.Common.Models.Result
{
    public TWResult(bool succeeded, string data) : base(succeeded)
    {
        this.data = data;
    }

    public string data { get; private set; }
}
