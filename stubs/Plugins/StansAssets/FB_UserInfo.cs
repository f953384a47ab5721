// Stand-in for Stan's Assets' FB_UserInfo and FB_ProfileImageSize: a Facebook user's profile and
// pictures. The local user has no picture online, so a loaded picture is a blank texture of the
// requested size.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum FB_ProfileImageSize
{
    square,
    small,
    normal,
    large
}

public class FB_UserInfo
{
    public string Id = string.Empty;
    public string Name = string.Empty;
    public string FirstName = string.Empty;
    public string LastName = string.Empty;
    public string UserName = string.Empty;
    public string ProfileUrl = string.Empty;
    public string Email = string.Empty;
    public string Location = string.Empty;
    public string Locale = string.Empty;
    public string RawJSON = string.Empty;
    public DateTime Birthday;
    public string Gender = string.Empty;

    public event Action<FB_UserInfo> OnProfileImageLoaded = delegate { };

    private readonly Dictionary<FB_ProfileImageSize, Texture2D> m_images = new Dictionary<FB_ProfileImageSize, Texture2D>();

    public void LoadProfileImage(FB_ProfileImageSize size)
    {
        PluginDelay.after(0.2f, () =>
        {
            int pixels = size == FB_ProfileImageSize.large ? 200 : size == FB_ProfileImageSize.normal ? 100 : 50;
            m_images[size] = new Texture2D(pixels, pixels);
            OnProfileImageLoaded(this);
        });
    }

    public Texture2D GetProfileImage(FB_ProfileImageSize size)
    {
        Texture2D image;
        return m_images.TryGetValue(size, out image) ? image : null;
    }
}
