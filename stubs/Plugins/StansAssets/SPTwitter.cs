// Stand-in for Stan's Assets' SPTwitter (Mobile Social Plugin): authenticates as the local user,
// loads that user's data, and prints a tweet, which succeeds with a new tweet id. Each call is
// answered by its event after a moment of game time.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public class SPTwitter : SA_Singleton<SPTwitter>
{
    private const float ReplySeconds = 0.3f;

    public event Action<TWResult> OnTwitterInitedAction = delegate { };
    public event Action<TWResult> OnAuthCompleteAction = delegate { };
    public event Action<TWResult> OnPostingCompleteAction = delegate { };
    public event Action<TWResult> OnUserDataRequestCompleteAction = delegate { };

    public bool IsInited { get; private set; }

    public bool IsAuthed { get; private set; }

    public TwitterUserInfo userInfo { get; private set; } = new TwitterUserInfo();

    public void Init(string consumerKey, string consumerSecret)
    {
        bool keys = !string.IsNullOrEmpty(consumerKey) && !string.IsNullOrEmpty(consumerSecret);
        IsInited = keys;
        PluginDelay.after(ReplySeconds, () => OnTwitterInitedAction(new TWResult(keys, keys ? "inited" : "consumer key and secret are required")));
    }

    public void AuthenticateUser()
    {
        authenticate(null);
    }

    private void authenticate(Action then)
    {
        // No sign-in screen appears, and authentication succeeds whenever Init got both keys; the
        // real call sends the user through Twitter's sign-in, which can be canceled.
        PluginDelay.after(ReplySeconds, () =>
        {
            IsAuthed = IsInited;
            if (IsAuthed)
                Debug.Log("[Twitter] logged in as @" + screenName());
            OnAuthCompleteAction(new TWResult(IsAuthed, IsAuthed ? LocalUser.idFor("twitter") : "Twitter is not initialized"));
            if (IsAuthed && then != null)
                then();
        });
    }

    public void LogOut()
    {
        IsAuthed = false;
        userInfo = new TwitterUserInfo();
    }

    public void LoadUserData()
    {
        PluginDelay.after(ReplySeconds, () =>
        {
            if (!IsAuthed)
            {
                OnUserDataRequestCompleteAction(new TWResult(false, "User not authenticated"));
                return;
            }
            TwitterUserInfo user = new TwitterUserInfo();
            user.id = LocalUser.idFor("twitter");
            user.name = LocalUser.Name;
            user.screen_name = screenName();
            user.lang = LocalUser.Locale.Split('_')[0];
            user.rawJSON = JsonSerializer.Serialize(new Dictionary<string, string> { { "id_str", user.id }, { "name", user.name }, { "screen_name", user.screen_name }, { "lang", user.lang } });
            userInfo = user;
            OnUserDataRequestCompleteAction(new TWResult(true, user.rawJSON));
        });
    }

    public void Post(string status)
    {
        Post(status, null);
    }

    public void Post(string status, Texture2D texture)
    {
        bool authed = IsAuthed;
        if (authed)
            Debug.Log("[Twitter] @" + screenName() + " tweets \"" + status + "\"" + (texture == null ? "" : " with image " + texture.width + "x" + texture.height));
        // The tweet id comes from LocalUser.newPostId rather than Twitter's servers, and nothing
        // is posted online.
        string data = authed
            ? JsonSerializer.Serialize(new Dictionary<string, string> { { "id_str", LocalUser.newPostId() }, { "text", status } })
            : "User not authenticated";
        PluginDelay.after(ReplySeconds, () => OnPostingCompleteAction(new TWResult(authed, data)));
    }

    public void PostWithAuthCheck(string status)
    {
        PostWithAuthCheck(status, null);
    }

    public void PostWithAuthCheck(string status, Texture2D texture)
    {
        if (IsAuthed)
            Post(status, texture);
        else
            authenticate(() => Post(status, texture));
    }

    private static string screenName()
    {
        return LocalUser.Name.ToLowerInvariant().Replace(" ", "_");
    }
}
