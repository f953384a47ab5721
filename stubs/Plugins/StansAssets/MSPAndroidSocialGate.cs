// Stand-in for Stan's Assets' MSPAndroidSocialGate: Android share and mail intents, here printed
// as what would be sent.
using UnityEngine;

public static class MSPAndroidSocialGate
{
    public static void StartShareIntent(string caption, string message, string packageNamePattern)
    {
        StartShareIntent(caption, message, null, packageNamePattern);
    }

    public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern)
    {
        Debug.Log("[Share intent] " + caption + " to " + (string.IsNullOrEmpty(packageNamePattern) ? "any app" : packageNamePattern) + ": \"" + message + "\"" + image(texture));
    }

    public static void SendMail(string caption, string message, string subject, string recipients)
    {
        SendMail(caption, message, subject, recipients, null);
    }

    public static void SendMail(string caption, string message, string subject, string recipients, Texture2D texture)
    {
        Debug.Log("[Mail intent] " + caption + " to " + recipients + ", subject \"" + subject + "\": \"" + message + "\"" + image(texture));
    }

    private static string image(Texture2D texture)
    {
        return texture == null ? "" : " with image " + texture.width + "x" + texture.height;
    }
}
