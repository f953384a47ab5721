/*
 * Shows a Facebook user's profile picture on this object's Image. downloadFbImage fetches it
 * asynchronously and the callback turns the texture into a centred sprite covering the whole
 * texture, while clearImage removes the sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using Tools.SNS;

public class FBProfilePicture : MonoBehaviour
{
    public void downloadFbImage()
    {
        string imgUrl = "http://graph.facebook.com/" + getFacebookID() + "/picture?type=normal";
        AsyncImageDownloader.download(imgUrl, onFBImageDownload);
    }

    public void clearImage()
    {
        Image targetImage = GetComponent<Image>();
        if (targetImage)
        {
            targetImage.sprite = null;
        }
    }

    private void onFBImageDownload(Texture2D p_image)
    {
        applyTexture(p_image);
    }

    private void applyTexture(Texture2D p_image)
    {
        // A failed or empty download leaves the current sprite in place.
        if (p_image != null)
        {
            Image targetImage = GetComponent<Image>();
            if (targetImage)
            {
                targetImage.sprite = Sprite.Create(p_image, new Rect(0, 0, p_image.width, p_image.height), Vector2.one * 0.5f);
            }
        }
    }

    private static string getFacebookID()
    {
        string uid = SPFacebook.Instance.UserId;

        // Falls back to the saved ID only when the SDK returns an empty string.
        if (uid == string.Empty)
        {
            uid = SaveHandler.instance.appSaveData.facebookID;   
        }

        return uid;
    }
}
