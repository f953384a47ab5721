// Stand-in for Stan's Assets' SPInstagram and InstagramPostResult: sharing an image to Instagram,
// here printed as what would be sent.
using UnityEngine;

// Named only as the parameter type of a callback that src accepts and never calls.
public enum InstagramPostResult
{
}

public class SPInstagram : SA_Singleton<SPInstagram>
{
    public void Share(Texture2D image, string message)
    {
        Debug.Log("[Instagram] share image " + (image == null ? "none" : image.width + "x" + image.height) + " with \"" + message + "\"");
    }
}
