// Stand-in for Stan's Assets' TwitterUserInfo: the Twitter user's profile as SPTwitter loads it.
using System;
using UnityEngine;

public class TwitterUserInfo
{
    public string id = string.Empty;
    public string name = string.Empty;
    public string screen_name = string.Empty;
    public string location = string.Empty;
    public string lang = string.Empty;
    public string rawJSON = string.Empty;

    public event Action<Texture2D> ActionProfileImageLoaded = delegate { };
}
