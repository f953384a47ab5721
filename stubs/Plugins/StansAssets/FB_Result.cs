// Stand-in for Stan's Assets' Facebook results: FB_Result and the FB_LoginResult, FB_PostResult,
// FB_AppRequestResult and FB_PermissionResult kinds; failed when an error is given.
public class FB_Result
{
    public FB_Result(string rawData, string error)
    {
        RawData = rawData;
        Error = error;
    }

    public string RawData { get; private set; }
    public string Error { get; private set; }
    public bool IsSucceeded { get { return string.IsNullOrEmpty(Error); } }
    public bool IsFailed { get { return !IsSucceeded; } }
}

public class FB_LoginResult : FB_Result
{
    public FB_LoginResult(string rawData, string error, bool isCanceled, string accessToken) : base(rawData, error)
    {
        IsCanceled = isCanceled;
        AccessToken = accessToken;
    }

    public bool IsCanceled { get; private set; }
    public string AccessToken { get; private set; }
}

public class FB_PostResult : FB_Result
{
    public FB_PostResult(string rawData, string error) : base(rawData, error) { }
}

public class FB_AppRequestResult : FB_Result
{
    public FB_AppRequestResult(string rawData, string error, string requestId) : base(rawData, error)
    {
        ReuqestId = requestId;
    }

    // Spelled as src spells it.
    public string ReuqestId { get; private set; }
}

public class FB_PermissionResult : FB_Result
{
    public FB_PermissionResult(string rawData, string error) : base(rawData, error) { }
}
