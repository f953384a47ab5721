/*
 * Adapts the SPFacebook plugin singleton to the Sns base class. initialize subscribes to the
 * plugin's static events and starts its Init, and update then polls until the plugin reports it is
 * ready. login, logout and the post methods forward to the plugin only after their matching can...
 * check passes. Results come back through the private event handlers, which either raise the base
 * class's m_on... callbacks or only log. A successful user data request asks for four profile
 * image sizes, and each loaded image copies the plugin's userInfo into m_snsUserData, which
 * getUserData hands out. shutdown resets the state and unsubscribes, so initialize can run again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tools.SNS.Facebook
{
	public class SnsFacebook : Sns
	{
		private const string LOG_TAG = "[TOOLS] Facebook ";

		/// <summary>
		/// Only onProfileImageLoaded fills this. getUserData returns this same instance, so callers
		/// see later updates. shutdown swaps in a new object, and any reference taken earlier keeps
		/// the old data.
		/// </summary>
		private SnsUserData m_snsUserData;

		/// <summary>
		/// Sets the inherited init-timing fields to the same values shutdown restores, so a fresh
		/// object and a shut-down one start polling alike.
		/// </summary>
		public SnsFacebook()
		{
			m_initUpdateInterval = 0.1f;
			m_initStartTime = 0f;
			m_initLastInterval = 0.0;
			m_snsUserData = new SnsUserData();
		}

		/// <summary>
		/// True in the editor on any host OS and in Android or iOS players. Every can... check
		/// except canLogoutFacebook tests it first.
		/// </summary>
		private bool isPlatformSupported
		{
			get
			{
				return Application.isEditor || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
			}
		}

		public override void initialize(Tools.Utils.Parameters p_args)
		{
			// Returns early while an earlier call is still waiting for the plugin, so the event
			// handlers are not subscribed a second time.
			if (m_isInitializing)
			{
				return;
			}
			// Read before the checks, so the flag changes even when initialization is refused. In
			// this class it only affects the log line below.
			m_isDebugMode = p_args.getBool("DEBUG_MODE_BOOL", true);
			if (canInitializeFacebook())
			{
				Log.info("[TOOLS] Facebook " + string.Format("Initializing with test mode {0}...", m_isDebugMode ? "enabled" : "disabled"));

				// Handlers are attached before Init so that an init-complete event raised during
				// or right after Init still reaches onFacebookInitialize.
				initializeEventCallbacks();
				SA_Singleton<SPFacebook>.Instance.Init();

				// From here update polls the plugin each frame until IsInited turns true.
				m_isInitializing = true;
			}
			// Set even when the checks fail. update uses it only to log how long initialization
			// took.
			m_initStartTime = Time.time;
		}

		/// <summary>
		/// Starts the plugin login. The outcome arrives later in onAuthenticationComplete, not as a
		/// return value.
		/// </summary>
		public override void login()
		{
			if (!canLoginFacebook())
			{
				return;
			}
			Log.info("[TOOLS] Facebook Logging in ..");
			SA_Singleton<SPFacebook>.Instance.Login();
		}

		public override void logout()
		{
			if (!canLogoutFacebook())
			{
				return;
			}
			Log.info("[TOOLS] Facebook Logging out ..");
			SA_Singleton<SPFacebook>.Instance.Logout();
			// m_onLogoutFinished fires as soon as the plugin call returns, not from a plugin
			// event.
			if (null != m_onLogoutFinished)
			{
				m_onLogoutFinished();
			}
		}

		public override void postImage(string p_subject, string p_imagePath, bool p_useNativeIntent)
		{
			// The texture is loaded before the checks. A path that fails to load is reported by
			// canPostImage as a null texture only after every other check has passed.
			Texture2D texture = Tools.Utils.ToolsUtils.loadTexture(p_imagePath);
			if (!canPostImage(texture))
			{
				return;
			}
			Log.info("[TOOLS] Facebook Posting Image! using string path");
			// Both branches go through SnsShare intent helpers, which act only on Android.
			if (p_useNativeIntent)
			{
				SnsShare.mediaIntentImage("Share", p_subject, texture);
			}
			else
			{
				SnsShare.facebookIntentImage(p_subject, texture);
			}
		}

		public override void postImage(string p_subject, Texture2D p_texture, bool p_useNativeIntent)
		{
			if (!canPostImage(p_texture))
			{
				return;
			}
			Log.info("[TOOLS] Facebook Posting Image! using texture");

			// Unlike the path overload, this posts directly through the plugin when no share
			// intent is asked for.
			if (p_useNativeIntent)
			{
				SnsShare.mediaIntentImage("Share", p_subject, p_texture);
			}
			else
			{
				SA_Singleton<SPFacebook>.Instance.PostImage(p_subject, p_texture);
			}
		}

		public override void postMessage(string p_message, bool p_useNativeIntent)
		{
			if (!canPostMessage())
			{
				return;
			}
			Log.info("[TOOLS] Facebook Posting Message!");
			// Opens a generic share chooser when a native intent is asked for, otherwise an intent
			// filtered to the Facebook app. Both do nothing off Android.
			if (p_useNativeIntent)
			{
				SnsShare.mediaIntentMessage("Share", p_message);
			}
			else
			{
				SnsShare.facebookIntentMessage(p_message);
			}
		}

		public override void postFeedShare(string p_subject, string p_caption, string p_description, string p_url, string p_imgSrc, bool p_useNativeIntent)
		{
			if (!canPostFeedShare())
			{
				return;
			}
			Log.info("[TOOLS] Facebook Posting Feed Share!");
			if (!p_useNativeIntent)
			{
				SnsShare.facebookFeedShare(p_subject, p_caption, p_description, p_url, p_imgSrc);
			}
		}

		public override bool isLoggedIn()
		{
			// Reports false rather than reading IsLoggedIn when the plugin singleton is null.
			return null != SA_Singleton<SPFacebook>.Instance && SA_Singleton<SPFacebook>.Instance.IsLoggedIn;
		}

		public override SnsUserData getUserData()
		{
			return m_snsUserData;
		}

		public override void update(float p_deltaTimeMs)
		{
			// Polling runs only between an initialize that passed its checks and completion. Once
			// m_isInitialized is set, every call returns here.
			if (!m_isInitializing || m_isInitialized)
			{
				return;
			}

			double now = Time.realtimeSinceStartup;
			// m_initLastInterval is 0 while initializing, so delta is 0.1 and the first frame
			// after 0.1 s of real time since startup on which the plugin reports init completes
			// initialization.
			double delta = m_initLastInterval + m_initUpdateInterval;

			if (now >= delta && SA_Singleton<SPFacebook>.Instance.IsInited)
			{
				m_isInitialized = true;
				m_isInitializing = false;
				m_initLastInterval = 0.0;
				// Time.time is scaled game time, unlike the realtimeSinceStartup used for the gate
				// above. With a start of 12.0 and a current value of 13.46, the log reads 1.5
				// seconds.
				float elapsedTime = Time.time - m_initStartTime;
				Log.info("[TOOLS] Facebook Initialized in " + string.Format("{0:F1} seconds.", elapsedTime));
			}
		}

		/// <summary>
		/// Leaves m_snsUserData empty, so a later initialize and user data load fill it again.
		/// </summary>
		public override void shutdown()
		{
			Log.info("[TOOLS] Facebook Shutting down");

			m_isInitialized = false;
			m_isInitializing = false;
			m_isDebugMode = false;
			m_initUpdateInterval = 0.1f;
			m_initStartTime = 0.0f;
			m_initLastInterval = 0.0;
			m_snsUserData = new SnsUserData();

			// Unsubscribing also detaches the profile image handler from the plugin's userInfo
			// when the singleton exists. After that, nothing writes into the fresh m_snsUserData
			// until a new user data request succeeds.
			disposeEventCallbacks();
		}

		/// <summary>
		/// Raises m_onInitializeFinished, but only update's polling sets m_isInitialized. It may
		/// still be false when this callback runs, and the can... checks would then reject a call
		/// made from it.
		/// </summary>
		private void onFacebookInitialize()
		{
			Log.info("[TOOLS] Facebook Initialized!");
			if (null != m_onInitializeFinished)
			{
				m_onInitializeFinished();
			}
		}

		[System.Serializable]
		private struct PostResultData
		{
			private string postId;
			private bool cancelled;
			private string error;
			private string callback_id;
		}

		private void onPostingComplete(FB_PostResult p_postResult)
		{
			// Counts the post as successful when the JSON has a non-empty postId string or a true
			// posted flag. For example, {"posted":true} reaches m_onPostingFinished, while
			// {"cancelled":true} reaches m_onPostingFailed.
			Dictionary<string, object> resultData = MiniJSON.Json.Deserialize(p_postResult.RawData) as Dictionary<string, object>;
			if ((resultData.ContainsKey("postId") && (string)resultData["postId"] != string.Empty)
					|| (resultData.ContainsKey("posted") && (bool)resultData["posted"]))
			{
				if (null != m_onPostingFinished)
				{
					m_onPostingFinished();
				}
			}
			else
			{
				if (null != m_onPostingFailed)
				{
					m_onPostingFailed();
				}
			}
		}

		private void onAuthenticationComplete(FB_LoginResult p_loginResult)
		{
			// Any one of the three flags decides failure. A result counts as a login only if it is
			// succeeded and neither failed nor canceled.
			if (p_loginResult.IsFailed
					|| p_loginResult.IsCanceled
					|| !p_loginResult.IsSucceeded)
			{
				Log.info("[TOOLS] Facebook Authentication Failed! with error: " + p_loginResult.Error);
				Log.info("[TOOLS] Facebook IsFailed: " + p_loginResult.IsFailed);
				Log.info("[TOOLS] Facebook IsCanceled: " + p_loginResult.IsCanceled);
				Log.info("[TOOLS] Facebook IsSucceeded: " + p_loginResult.IsSucceeded);
				if (null != m_onAuthenticationFailed)
				{
					m_onAuthenticationFailed();
				}
				return;
			}

			// The success callback runs before the diagnostic logs. The access token itself never
			// goes to the log, only whether one arrived.
			if (null != m_onAuthenticationFinished)
			{
				m_onAuthenticationFinished();
			}

			Log.info("[TOOLS] Facebook Authentication Complete! with RawData: " + p_loginResult.RawData);
			Log.info("[TOOLS] Facebook Authentication Complete! with access token: " + (string.IsNullOrEmpty(p_loginResult.AccessToken) ? "none" : "received"));
		}

		private void onFocusChangedComplete(bool p_focus)
		{
			Log.info("[TOOLS] Facebook Focus Changed! " + (p_focus ? "Focused" : "Lost Focus"));
		}

		private void onUserDataRequestComplete(FB_Result p_result)
		{
			// A result that is neither failed nor succeeded skips the image loads and only logs
			// completion.
			if (p_result.IsFailed)
			{
				Log.info("[TOOLS] Facebook User Data Request Failed! with error: " + p_result.Error);
				return;
			}
			else if (p_result.IsSucceeded)
			{
				Log.info("[TOOLS] Facebook User Data Request Succeeded! with RawData: " + p_result.RawData);
				// Requests all four profile image sizes. onProfileImageLoaded, subscribed just
				// after, then rebuilds m_snsUserData as each size arrives.
				SA_Singleton<SPFacebook>.Instance.userInfo.LoadProfileImage(FB_ProfileImageSize.square);
				SA_Singleton<SPFacebook>.Instance.userInfo.LoadProfileImage(FB_ProfileImageSize.small);
				SA_Singleton<SPFacebook>.Instance.userInfo.LoadProfileImage(FB_ProfileImageSize.normal);
				SA_Singleton<SPFacebook>.Instance.userInfo.LoadProfileImage(FB_ProfileImageSize.large);
				SA_Singleton<SPFacebook>.Instance.userInfo.OnProfileImageLoaded += onProfileImageLoaded;
			}
			Log.info("[TOOLS] Facebook User Data Request Complete!");
		}

		private void onFriendsDataRequestComplete(FB_Result p_result)
		{
			// The friend, invitable friend, app request, permission and revoke handlers only log.
			// A failure logs the error and returns, while success or an undecided result logs the
			// raw data.
			if (p_result.IsFailed)
			{
				Log.info("[TOOLS] Facebook Friend Data Request Failed! with error: " + p_result.Error);
				return;
			}
			else if (p_result.IsSucceeded)
			{
				Log.info("[TOOLS] Facebook Friend Data Request Succeeded!");
			}
			Log.info("[TOOLS] Facebook Friend Data Request Complete! with RawData: " + p_result.RawData);
		}

		private void onInvitableFriendsDataComplete(FB_Result p_result)
		{
			if (p_result.IsFailed)
			{
				Log.info("[TOOLS] Facebook Invitable Friends Data Request Failed! with error: " + p_result.Error);
				return;
			}
			else if (p_result.IsSucceeded)
			{
				Log.info("[TOOLS] Facebook Invitable Friends Data Request Succeeded!");
			}
			Log.info("[TOOLS] Facebook Invitable Friends Data Request Complete! with RawData: " + p_result.RawData);
		}

		private void onAppRequestComplete(FB_AppRequestResult p_appRequestResult)
		{
			if (p_appRequestResult.IsFailed)
			{
				Log.info("[TOOLS] Facebook App Requests Loaded Failed! with error: " + p_appRequestResult.Error);
				return;
			}
			else if (p_appRequestResult.IsSucceeded)
			{
				Log.info("[TOOLS] Facebook App Requests Loaded Succeeded!");
			}
			Log.info("[TOOLS] Facebook App Requests Loaded Complete! with RawData: " + p_appRequestResult.RawData);
			Log.info("[TOOLS] Facebook App Requests Loaded Complete! with request Id: " + p_appRequestResult.ReuqestId);
		}

		private void onAppRequestsLoadedComplete(FB_Result p_result)
		{
			if (p_result.IsFailed)
			{
				Log.info("[TOOLS] Facebook App Requests Loaded Failed! with error: " + p_result.Error);
				return;
			}
			else if (p_result.IsSucceeded)
			{
				Log.info("[TOOLS] Facebook App Requests Loaded Succeeded!");
			}
			Log.info("[TOOLS] Facebook App Requests Loaded Complete! with RawData: " + p_result.RawData);
		}

		private void onPermissionLoadedComplete(FB_PermissionResult p_permissionResult)
		{
			if (p_permissionResult.IsFailed)
			{
				Log.info("[TOOLS] Facebook Permission Loaded Failed! with error: " + p_permissionResult.Error);
				return;
			}
			else if (p_permissionResult.IsSucceeded)
			{
				Log.info("[TOOLS] Facebook Permission Loaded Succeeded!");
			}
			Log.info("[TOOLS] Facebook Permission Loaded Complete! with RawData: " + p_permissionResult.RawData);
		}

		private void onRevokedPermission(FB_Result p_result)
		{
			if (p_result.IsFailed)
			{
				Log.info("[TOOLS] Facebook Revoked Permission Failed! with error: " + p_result.Error);
				return;
			}
			else if (p_result.IsSucceeded)
			{
				Log.info("[TOOLS] Facebook Revoked Permission Succeeded!");
			}
			Log.info("[TOOLS] Facebook Revoked Permission Complete! with RawData: " + p_result.RawData);
		}

		private void onProfileImageLoaded(FB_UserInfo p_result)
		{
			// Copies from the plugin singleton's userInfo each time any image finishes. All fields
			// and all four images are rewritten on every load and reflect whatever the plugin
			// holds at that moment.
			m_snsUserData.Id = SA_Singleton<SPFacebook>.Instance.userInfo.Id;
			m_snsUserData.Name = SA_Singleton<SPFacebook>.Instance.userInfo.Name;
			m_snsUserData.FirstName = SA_Singleton<SPFacebook>.Instance.userInfo.FirstName;
			m_snsUserData.LastName = SA_Singleton<SPFacebook>.Instance.userInfo.LastName;
			m_snsUserData.UserName = SA_Singleton<SPFacebook>.Instance.userInfo.UserName;
			m_snsUserData.ProfileUrl = SA_Singleton<SPFacebook>.Instance.userInfo.ProfileUrl;
			m_snsUserData.Email = SA_Singleton<SPFacebook>.Instance.userInfo.Email;
			m_snsUserData.Location = SA_Singleton<SPFacebook>.Instance.userInfo.Location;
			m_snsUserData.Locale = SA_Singleton<SPFacebook>.Instance.userInfo.Locale;
			m_snsUserData.RawJson = SA_Singleton<SPFacebook>.Instance.userInfo.RawJSON;
			// Birthday and Gender are stored as their ToString text rather than as their plugin
			// types.
			m_snsUserData.Birthday = SA_Singleton<SPFacebook>.Instance.userInfo.Birthday.ToString();
			m_snsUserData.Gender = SA_Singleton<SPFacebook>.Instance.userInfo.Gender.ToString();

			m_snsUserData.UserImageSmall = SA_Singleton<SPFacebook>.Instance.userInfo.GetProfileImage(FB_ProfileImageSize.small);
			m_snsUserData.UserImageNormal = SA_Singleton<SPFacebook>.Instance.userInfo.GetProfileImage(FB_ProfileImageSize.normal);
			m_snsUserData.UserImageLarge = SA_Singleton<SPFacebook>.Instance.userInfo.GetProfileImage(FB_ProfileImageSize.large);
			m_snsUserData.UserImageSquare = SA_Singleton<SPFacebook>.Instance.userInfo.GetProfileImage(FB_ProfileImageSize.square);
		}

		private void initializeEventCallbacks()
		{
			// The plugin events are static, so these subscriptions outlive this object until
			// disposeEventCallbacks removes them. The guards in initialize keep them from being
			// added twice while initializing or initialized.
			SPFacebook.OnInitCompleteAction += onFacebookInitialize;
			SPFacebook.OnPostingCompleteAction += onPostingComplete;
			SPFacebook.OnAuthCompleteAction += onAuthenticationComplete;
			SPFacebook.OnFocusChangedAction += onFocusChangedComplete;
			SPFacebook.OnUserDataRequestCompleteAction += onUserDataRequestComplete;
			SPFacebook.OnFriendsDataRequestCompleteAction += onFriendsDataRequestComplete;
			SPFacebook.OnInvitableFriendsDataRequestCompleteAction += onInvitableFriendsDataComplete;
			SPFacebook.OnAppRequestCompleteAction += onAppRequestComplete;
			SPFacebook.OnAppRequestsLoaded += onAppRequestsLoadedComplete;
			SPFacebook.OnPermissionsLoaded += onPermissionLoadedComplete;
			SPFacebook.OnRevokePermission += onRevokedPermission;
		}

		private void disposeEventCallbacks()
		{
			SPFacebook.OnInitCompleteAction -= onFacebookInitialize;
			SPFacebook.OnPostingCompleteAction -= onPostingComplete;
			SPFacebook.OnAuthCompleteAction -= onAuthenticationComplete;
			SPFacebook.OnFocusChangedAction -= onFocusChangedComplete;
			SPFacebook.OnUserDataRequestCompleteAction -= onUserDataRequestComplete;
			SPFacebook.OnFriendsDataRequestCompleteAction -= onFriendsDataRequestComplete;
			SPFacebook.OnInvitableFriendsDataRequestCompleteAction -= onInvitableFriendsDataComplete;
			SPFacebook.OnAppRequestCompleteAction -= onAppRequestComplete;
			SPFacebook.OnAppRequestsLoaded -= onAppRequestsLoadedComplete;
			SPFacebook.OnPermissionsLoaded -= onPermissionLoadedComplete;
			SPFacebook.OnRevokePermission -= onRevokedPermission;

			// The profile image handler sits on the instance's userInfo rather than on a static
			// event, so it is detached only when the singleton exists.
			if (null != SA_Singleton<SPFacebook>.Instance)
			{
				SA_Singleton<SPFacebook>.Instance.userInfo.OnProfileImageLoaded -= onProfileImageLoaded;
			}
		}

		/// <summary>
		/// Checks run in a fixed order. An unsupported platform logs a warning, while an existing
		/// initialization or a missing network logs info.
		/// </summary>
		private bool canInitializeFacebook()
		{
			if (!isPlatformSupported)
			{
				Log.warning("[TOOLS] Facebook Unable to initialize! Not supported on the current runtime platform!");
				return false;
			}
			else if (m_isInitialized)
			{
				Log.info("[TOOLS] Facebook Unable to initialize! Facebook is already initialized!");
				return false;
			}
			else if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				Log.info("[TOOLS] Facebook Unable to initialize! Network is not reachable!");
				return false;
			}
			return true;
		}

		/// <summary>
		/// After platform support, login also needs a completed initialization, a reachable
		/// network, a non-null plugin instance and no active session, checked in that order.
		/// </summary>
		private bool canLoginFacebook()
		{
			if (!isPlatformSupported)
			{
				Log.warning("[TOOLS] Facebook Unable to login! Not supported on the current runtime platform!");
				return false;
			}
			else if (!m_isInitialized)
			{
				Log.info("[TOOLS] Facebook Unable to login! Facebook is NOT initialized!");
				return false;
			}
			else if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				Log.info("[TOOLS] Facebook Unable to login! Network is not reachable!");
				return false;
			}
			else if (null == SA_Singleton<SPFacebook>.Instance)
			{
				Log.info("[TOOLS] Facebook Unable to login! Facebook instance is NULL!");
				return false;
			}
			else if (SA_Singleton<SPFacebook>.Instance.IsLoggedIn)
			{
				Log.info("[TOOLS] Facebook Unable to login! Already logged in!");
				return false;
			}
			return true;
		}

		/// <summary>
		/// The texture is checked last, after platform, initialization, network, instance and login
		/// state.
		/// </summary>
		private bool canPostImage(Texture2D p_texture)
		{
			if (!isPlatformSupported)
			{
				Log.warning("[TOOLS] Facebook Unable to post image! Not supported on the current runtime platform!");
				return false;
			}
			else if (!m_isInitialized)
			{
				Log.info("[TOOLS] Facebook Unable to post image! Facebook is NOT initialized!");
				return false;
			}
			else if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				Log.info("[TOOLS] Facebook Unable to post image! Network is not reachable!");
				return false;
			}
			else if (null == SA_Singleton<SPFacebook>.Instance)
			{
				Log.info("[TOOLS] Facebook Unable to post image! Facebook instance is NULL!");
				return false;
			}
			else if (!SA_Singleton<SPFacebook>.Instance.IsLoggedIn)
			{
				Log.info("[TOOLS] Facebook Unable to post image! Facebook is NOT logged in!");
				return false;
			}
			else if (null == p_texture)
			{
				Log.info("[TOOLS] Facebook Unable to post image! Texture passed is NULL!");
				return false;
			}
			return true;
		}

		private bool canPostMessage()
		{
			if (!isPlatformSupported)
			{
				Log.warning("[TOOLS] Facebook Unable to post message! Not supported on the current runtime platform!");
				return false;
			}
			else if (!m_isInitialized)
			{
				Log.info("[TOOLS] Facebook Unable to post message! Facebook is NOT initialized!");
				return false;
			}
			else if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				Log.info("[TOOLS] Facebook Unable to post message! Network is not reachable!");
				return false;
			}
			else if (null == SA_Singleton<SPFacebook>.Instance)
			{
				Log.info("[TOOLS] Facebook Unable to post message! Facebook instance is NULL!");
				return false;
			}
			else if (!SA_Singleton<SPFacebook>.Instance.IsLoggedIn)
			{
				Log.info("[TOOLS] Facebook Unable to post message! Facebook is NOT logged in!");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Same checks as canPostMessage except login state, which is not tested here.
		/// </summary>
		private bool canPostFeedShare()
		{
			if (!isPlatformSupported)
			{
				Log.warning("[TOOLS] Facebook Unable to post feed share! Not supported on the current runtime platform!");
				return false;
			}
			else if (!m_isInitialized)
			{
				Log.info("[TOOLS] Facebook Unable to post feed share! Facebook is NOT initialized!");
				return false;
			}
			else if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				Log.info("[TOOLS] Facebook Unable to post feed share! Network is not reachable!");
				return false;
			}
			else if (null == SA_Singleton<SPFacebook>.Instance)
			{
				Log.info("[TOOLS] Facebook Unable to post feed share! Facebook instance is NULL!");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Skips the platform and initialization checks. It needs only a plugin instance, an active
		/// session and a reachable network.
		/// </summary>
		private bool canLogoutFacebook()
		{
			if (null == SA_Singleton<SPFacebook>.Instance)
			{
				Log.info("[TOOLS] Facebook Unable to logout! Facebook instance is NULL!");
				return false;
			}
			else if (!SA_Singleton<SPFacebook>.Instance.IsLoggedIn)
			{
				Log.info("[TOOLS] Facebook Unable to logout! Facebook is NOT logged in!");
				return false;
			}
			else if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				Log.info("[TOOLS] Facebook Unable to logout! Network is NOT reachable!");
				return false;
			}
			return true;
		}
	}
}
