// Stand-in for Stan's Assets' SPFacebook (Mobile Social Plugin): logs in as the local user, loads
// that user's data, and prints a post or share, which succeeds with a new post id. Each call is
// answered by its event after a moment of game time.
using System;
using System.Collections.Generic;
using System.Text.Json;
using Facebook.Unity;
using UnityEngine;

public class SPFacebook : SA_Singleton<SPFacebook>
{
    private const float ReplySeconds = 0.3f;
    private const string NotLoggedIn = "User not logged in";

    public static event Action OnInitCompleteAction = delegate { };
    public static event Action<FB_LoginResult> OnAuthCompleteAction = delegate { };
    public static event Action<FB_PostResult> OnPostingCompleteAction = delegate { };
    public static event Action<bool> OnFocusChangedAction = delegate { };
    public static event Action<FB_Result> OnUserDataRequestCompleteAction = delegate { };
    public static event Action<FB_Result> OnFriendsDataRequestCompleteAction = delegate { };
    public static event Action<FB_Result> OnInvitableFriendsDataRequestCompleteAction = delegate { };
    public static event Action<List<FB_UserInfo>> OnFriendsDataLoaded = delegate { };
    public static event Action<List<FB_UserInfo>> OnInvitableFriendsDataLoaded = delegate { };
    public static event Action<FB_AppRequestResult> OnAppRequestCompleteAction = delegate { };
    public static event Action<FB_Result> OnAppRequestsLoaded = delegate { };
    public static event Action<FB_PermissionResult> OnPermissionsLoaded = delegate { };
    public static event Action<FB_Result> OnRevokePermission = delegate { };

    private bool m_isInited;

    public bool IsInited { get { return m_isInited; } }

    public bool IsLoggedIn { get; private set; }

    public string UserId { get { return IsLoggedIn ? LocalUser.idFor("facebook") : string.Empty; } }

    public FB_UserInfo userInfo { get; private set; } = new FB_UserInfo();

    public void Init()
    {
        PluginDelay.after(ReplySeconds, () =>
        {
            m_isInited = true;
            OnInitCompleteAction();
        });
    }

    public void Login()
    {
        // No login screen appears here, and once initialized the login is never canceled or
        // refused; the real call shows Facebook's login dialog, where the user can cancel.
        PluginDelay.after(ReplySeconds, () =>
        {
            if (!m_isInited)
            {
                OnAuthCompleteAction(new FB_LoginResult(string.Empty, "Facebook is not initialized", false, null));
                return;
            }
            IsLoggedIn = true;
            // The token is a random hex string and no Facebook server is contacted, unlike a real
            // login, whose token Facebook issues.
            AccessToken.CurrentAccessToken = new AccessToken(Guid.NewGuid().ToString("N"));
            string raw = json(new Dictionary<string, object> { { "user_id", UserId }, { "access_token", AccessToken.CurrentAccessToken.TokenString } });
            Debug.Log("[Facebook] logged in as " + LocalUser.Name + " (" + UserId + ")");
            OnAuthCompleteAction(new FB_LoginResult(raw, null, false, AccessToken.CurrentAccessToken.TokenString));
        });
    }

    public void Logout()
    {
        IsLoggedIn = false;
        AccessToken.CurrentAccessToken = null;
        userInfo = new FB_UserInfo();
    }

    public void LoadUserData()
    {
        PluginDelay.after(ReplySeconds, () =>
        {
            if (!IsLoggedIn)
            {
                OnUserDataRequestCompleteAction(new FB_Result(string.Empty, NotLoggedIn));
                return;
            }
            FB_UserInfo user = new FB_UserInfo();
            user.Id = UserId;
            user.Name = LocalUser.Name;
            user.FirstName = LocalUser.Name;
            user.UserName = LocalUser.Name;
            user.Locale = LocalUser.Locale;
            user.RawJSON = json(new Dictionary<string, object> { { "id", user.Id }, { "name", user.Name }, { "first_name", user.FirstName }, { "locale", user.Locale } });
            userInfo = user;
            OnUserDataRequestCompleteAction(new FB_Result(user.RawJSON, null));
        });
    }

    public void LoadFrientdsInfo(int limit)
    {
        loadFriends(OnFriendsDataLoaded, OnFriendsDataRequestCompleteAction);
    }

    public void LoadInvitableFrientdsInfo(int limit)
    {
        loadFriends(OnInvitableFriendsDataLoaded, OnInvitableFriendsDataRequestCompleteAction);
    }

    // The local user has no friends on the network: the list comes back empty.
    private void loadFriends(Action<List<FB_UserInfo>> loaded, Action<FB_Result> completed)
    {
        PluginDelay.after(ReplySeconds, () =>
        {
            if (!IsLoggedIn)
            {
                completed(new FB_Result(string.Empty, NotLoggedIn));
                return;
            }
            loaded(new List<FB_UserInfo>());
            completed(new FB_Result("{\"data\":[]}", null));
        });
    }

    public void PostText(string message)
    {
        post("text \"" + message + "\"");
    }

    public void PostImage(string caption, Texture2D image)
    {
        post("image " + (image == null ? "none" : image.width + "x" + image.height) + " with \"" + caption + "\"");
    }

    /// <summary>
    /// toId, actionName, actionLink and reference are ignored and the share is only printed; the
    /// real call opens Facebook's feed dialog with them.
    /// </summary>
    public void FeedShare(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string actionName, string actionLink, string reference)
    {
        post("feed share \"" + linkName + "\" / \"" + linkCaption + "\" / \"" + linkDescription + "\" link " + link + " picture " + picture);
    }

    private void post(string what)
    {
        string error = IsLoggedIn ? null : NotLoggedIn;
        string raw = IsLoggedIn
            ? json(new Dictionary<string, object> { { "postId", UserId + "_" + LocalUser.newPostId() } })
            : json(new Dictionary<string, object> { { "error", NotLoggedIn } });
        if (IsLoggedIn)
            Debug.Log("[Facebook] " + LocalUser.Name + " posts " + what);
        PluginDelay.after(ReplySeconds, () => OnPostingCompleteAction(new FB_PostResult(raw, error)));
    }

    private static string json(Dictionary<string, object> values)
    {
        return JsonSerializer.Serialize(values);
    }
}
