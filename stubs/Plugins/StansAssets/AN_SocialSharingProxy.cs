// Stand-in for Stan's Assets' AN_SocialSharingProxy: Google+ shares, here printed as what would
// be sent.
using UnityEngine;

public static class AN_SocialSharingProxy
{
    public static void GooglePlusShare(string message, string[] images = null)
    {
        Debug.Log("[Google+] share \"" + message + "\"" + (images == null ? "" : " with " + images.Length + " images"));
    }

    public static void StartGooglePlusShareIntent(string message, string imageBase64)
    {
        Debug.Log("[Google+ intent] \"" + message + "\"" + (string.IsNullOrEmpty(imageBase64) ? "" : " with a " + imageBase64.Length + "-character base64 image"));
    }
}
