// Stand-in for the Facebook SDK for Unity's Facebook.Unity.AccessToken: the current session's
// token, set by the SPFacebook stand-in on login and cleared on logout.
namespace Facebook.Unity
{
    public class AccessToken
    {
        internal AccessToken(string tokenString)
        {
            TokenString = tokenString;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }
    }
}
