/// <summary>
/// Empty abstract base whose only member is a protected constructor.
/// </summary>
public abstract class PreAwake
{
    protected PreAwake()
    {

    }
}
