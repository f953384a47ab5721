/*
 * Adapts the SPTwitter plugin singleton to the shared Sns interface: it starts the plugin, signs
 * the user in and out, posts messages and images, and exposes the signed-in user's profile.
 * initialize subscribes to plugin events and calls Init. update then polls each tick until the
 * plugin reports inited, and flips the base-class flags from initializing to initialized; login
 * and posting are refused until then. After a successful sign-in, the handlers chain a user-data
 * request and then a profile-image load, filling m_snsUserData step by step. shutdown clears the
 * state and detaches the plugin events.
 */
using SA.Common.Models;
using Prime31;
using Tools.TW;
using Tools.Utils;
using UnityEngine;

namespace Tools.SNS.Twitter
{
	/// <summary>
	/// Wraps the SPTwitter singleton. Initialization is marked done by the timer in update, once
	/// the plugin reports it inited.
	/// </summary>
	public class SnsTwitter : Sns
	{
		private const string LOG_TAG = "[TOOLS] Twitter ";
		
		/// <summary>
		/// Fallback credentials that canLoginTwitter writes into the key fields when initialize
		/// received none.
		/// </summary>
		private static string TWITTER_DEFAULT_KEY = "YOUR_TWITTER_CONSUMER_KEY";
		private static string TWITTER_DEFAULT_SECRET_KEY = "YOUR_TWITTER_CONSUMER_SECRET";

		private string m_twitterKey;
		private string m_twitterSecretKey;
		/// <summary>
		/// Stays null until a user-data request succeeds after sign-in, and shutdown sets it back
		/// to null.
		/// </summary>
		private SnsUserData m_snsUserData = null;

		/*==========================================================================================
		GETTERS / SETTERS
		==========================================================================================*/
		private bool isPlatformSupported { 
			// True in the editor and on Android and iOS players; every can* check except
			// canLogoutTwitter starts with it.
			get { return Application.isEditor || 
						 (Application.platform == RuntimePlatform.Android || 
						  Application.platform == RuntimePlatform.IPhonePlayer); 
			}
		}

		/*==========================================================================================
		PUBLIC METHODS
		==========================================================================================*/
		public override void initialize(Parameters p_args)
		{
			// A second call while a start is pending is ignored, so Init is not called twice and
			// the event handlers are not added twice.
			if(m_isInitializing)
			{
				return;
			}

			// Missing keys come back as null; canLoginTwitter later substitutes the defaults for
			// null or empty values.
			m_twitterKey = p_args.getString("CONSUMER_KEY", null);
			m_twitterSecretKey = p_args.getString("CONSUMER_SECRET_KEY", null);

			if(canInitializeTwitter())
			{
				Log.info(LOG_TAG + string.Format("Initializing with test mode {0}...", m_isDebugMode ? "enabled" : "disabled"));
				// Handlers are attached before Init so an init event raised during that call still
				// reaches onTwitterInitialized.
				initializeEventCallbacks();
				SPTwitter.Instance.Init(m_twitterKey, m_twitterSecretKey);
				// Setting this flag is what lets update start polling; if a check above failed, it
				// stays false and update returns at once.
				m_isInitializing = true;
			}

			// Store initialization start time.
			m_initStartTime = Time.time;
		}

		public override void login()
		{
			if(!canLoginTwitter())
			{
				return;
			}

			Log.info("[TOOLS] Twitter Logging in");
			// This only starts the plugin's sign-in; the outcome arrives later in
			// onAuthenticationComplete.
			SPTwitter.Instance.AuthenticateUser();
		}

		public override void logout()
		{
			if(!canLogoutTwitter())
			{
				return;
			}

			Log.info("[TOOLS] Twitter Logging out");
			SPTwitter.Instance.LogOut();
		}

		public override void postImage(string p_subject, string p_imagePath, bool p_useNativeIntent)
		{
			// If the load yields null, canPostImage rejects the post and nothing is shared.
			Texture2D texture = ToolsUtils.loadTexture(p_imagePath);
			if(!canPostImage(texture))
			{
				return;
			}

			Log.info("[TOOLS] Twitter Posting Image! with path");

			// p_useNativeIntent picks SnsShare's media-intent route, titled "Share" with an empty
			// last argument, instead of its authenticated Twitter route.
			if(p_useNativeIntent)
			{
				SnsShare.mediaIntentImage("Share", p_subject, texture, string.Empty);
			}
			else
			{
				SnsShare.twitterAuthenticatedImage(p_subject, texture);
			}
		}

		public override void postImage(string p_subject, Texture2D p_texture, bool p_useNativeIntent)
		{
			if(!canPostImage(p_texture))
			{
				return;
			}

			Log.info("[TOOLS] Twitter Posting Image! with texture");

			if(p_useNativeIntent)
			{
				SnsShare.mediaIntentImage("Share", p_subject, p_texture, string.Empty);
			}
			else
			{
				SnsShare.twitterAuthenticatedImage(p_subject, p_texture);
			}
		}

		public override void postMessage(string p_message, bool p_useNativeIntent)
		{
			// Unlike canPostImage there is no content check, so a null or empty message passes
			// through to SnsShare.
			if(!canPostMessage())
			{
				return;
			}

			Log.info("[TOOLS] Twitter Posting Message!");
			
			if(p_useNativeIntent)
			{
				SnsShare.mediaIntentMessage("Share", p_message, string.Empty);
			}
			else
			{
				SnsShare.twitterAuthenticatedMessage(p_message);
			}
		}

		public override void postFeedShare(string p_subject, string p_caption, string p_description, string p_url, string p_imgSrc, bool p_useNativeIntent)
		{
		}

		public override bool isLoggedIn()
		{
			// Reads the plugin's auth flag directly rather than any state kept in this wrapper.
			return SPTwitter.Instance.IsAuthed;
		}

		public override SnsUserData getUserData()
		{
			// Null until the chain started by onAuthenticationComplete fills it; the image fields
			// may still be null if the profile image has not loaded yet.
			return m_snsUserData;
		}

		public override void update(float p_deltaTimeMs)
		{
			// Polls only while a start is pending; once initialized, or before initialize
			// succeeded, each tick returns at once.
			if(!m_isInitializing || m_isInitialized)
			{
				return;
			}

			// Time.realtimeSinceStartup counts seconds, so the interval sum below is compared in
			// seconds too.
			float realtimeSinceStartMs = Time.realtimeSinceStartup;
			// With m_initLastInterval 0 and m_initUpdateInterval 0.1 (the values shutdown sets),
			// this passes on the first tick once the app has run 0.1 s and the plugin is inited.
			if(realtimeSinceStartMs >= (m_initLastInterval + m_initUpdateInterval) && SPTwitter.Instance.IsInited)
			{
				// The flags flip together, so update stops polling and the login and posting
				// checks start passing.
				m_isInitialized = true;
				m_isInitializing = false;
				m_initLastInterval = 0;

				// Report to console how long it took to initialize.
				float deltaTimeMs = Time.time - m_initStartTime;
				// The value is Time.time minus the start time, in seconds; a start at 2.0 and
				// success at 3.5 logs "Initialized in 1.5 seconds."
				Log.info(LOG_TAG + string.Format("Initialized in {0:F1} seconds.", deltaTimeMs));
			}
		}
		
		public override void shutdown()
		{
			Log.info(LOG_TAG + "Shutting down");
			// Restores the fields to their starting values, including the 0.1 s polling interval,
			// so a later initialize can run from scratch.
			m_isInitialized = false;
			m_isInitializing = false;
			m_isDebugMode = false;
			m_initUpdateInterval = 0.1f;
			m_initStartTime = 0;
			m_initLastInterval = 0;
			m_twitterKey = null;
			m_twitterSecretKey = null;
			m_snsUserData = null;
			disposeEventCallbacks();
		}

		/*==========================================================================================
		PRIVATE METHODS
		==========================================================================================*/
		private void onTwitterInitialized(TWResult p_result)
		{
			// A failed init only logs; m_isInitializing stays true and update keeps polling
			// IsInited.
			if(!p_result.IsSucceeded)
			{
				Log.info(LOG_TAG + "Failed to Initialize!");
				return;
			}

			Log.info(LOG_TAG + "Initialized! with data: " + p_result.data);
		}
		
		private void onAuthenticationComplete(TWResult p_result)
		{
			if(!p_result.IsSucceeded)
			{
				Log.info(LOG_TAG + "Failed to Authenticate!");
				return;
			}

			Log.info(LOG_TAG + "Authentication Complete! with data: " + p_result.data);

			// Load User Data.
			SPTwitter.Instance.OnUserDataRequestCompleteAction -= onUserDataRequestComplete;
			// Removing before adding keeps exactly one subscription even when sign-in succeeds
			// repeatedly, so one request gives one callback.
			SPTwitter.Instance.OnUserDataRequestCompleteAction += onUserDataRequestComplete;
			SPTwitter.Instance.LoadUserData();
			Log.info(LOG_TAG + "Loading user data ..");
		}
		
		private void onPostingComplete(TWResult p_result)
		{
			if(!p_result.IsSucceeded)
			{
				Log.info(LOG_TAG + "Failed to Posting Failed!");
				// Posting callbacks are optional base-class hooks; with none assigned, the result
				// goes unreported beyond the failure log.
				if (m_onPostingFailed != null)
				{
					m_onPostingFailed();
				}
				return;
			}

			if (m_onPostingFinished != null)
			{
				m_onPostingFinished();
			}
		}

		private void onUserDataRequestComplete(TWResult p_result)
		{
			if(!p_result.IsSucceeded)
			{
				Log.info(LOG_TAG + "Failed to Request User Data!");
				return;
			}
			
			Log.info(LOG_TAG + "User Data Request Complete! with data: " + p_result.data);
			// The handler detaches itself only on success, so after a failure it stays attached
			// for the next request.
			SPTwitter.Instance.OnUserDataRequestCompleteAction -= onUserDataRequestComplete;

			// Populate m_snsUserData.
			m_snsUserData = new SnsUserData();
			// A fresh object replaces any earlier one; only these six fields come from the
			// plugin's userInfo, and the rest keep their empty defaults.
			m_snsUserData.Id = SPTwitter.Instance.userInfo.id;
			m_snsUserData.Name = SPTwitter.Instance.userInfo.name;
			m_snsUserData.UserName = SPTwitter.Instance.userInfo.screen_name;
			m_snsUserData.Location = SPTwitter.Instance.userInfo.location;
			m_snsUserData.Locale = SPTwitter.Instance.userInfo.lang;
			m_snsUserData.RawJson = SPTwitter.Instance.userInfo.rawJSON;

			// Load profile image.
			SPTwitter.Instance.userInfo.ActionProfileImageLoaded += onUserProfileImageComplete;
		}

		private void onUserProfileImageComplete(Texture2D p_texture)
		{
			// Detaching comes first so each subscription made in onUserDataRequestComplete fires
			// at most once, even on the null-data early return.
			SPTwitter.Instance.userInfo.ActionProfileImageLoaded -= onUserProfileImageComplete;

			// shutdown may null m_snsUserData before the image arrives, and the texture is then
			// dropped.
			if(m_snsUserData == null)
			{
				Log.info(LOG_TAG + "User data is NULLED!");
				return;
			}

			Log.info(LOG_TAG + "Profile Image successfully loaded!");
			// The plugin delivers a single texture, so it fills all four size slots.
			m_snsUserData.UserImageSmall = p_texture;
			m_snsUserData.UserImageNormal = p_texture;
			m_snsUserData.UserImageLarge = p_texture;
			m_snsUserData.UserImageSquare = p_texture;
		}

		private void initializeEventCallbacks()
		{
			if(null != SPTwitter.Instance)
			{
				SPTwitter.Instance.OnTwitterInitedAction += onTwitterInitialized;
				SPTwitter.Instance.OnAuthCompleteAction += onAuthenticationComplete;
				SPTwitter.Instance.OnPostingCompleteAction += onPostingComplete;
			}
		}
		
		private void disposeEventCallbacks()
		{
			if(null != SPTwitter.Instance)
			{
				SPTwitter.Instance.OnTwitterInitedAction -= onTwitterInitialized;
				SPTwitter.Instance.OnAuthCompleteAction -= onAuthenticationComplete;
				SPTwitter.Instance.OnPostingCompleteAction -= onPostingComplete;
			}
		}

		private bool canInitializeTwitter()
		{
			// The checks run in order, and the first failure logs and returns false; a network
			// outage fails here, so initialize must be called again once the device is online.
			if (!isPlatformSupported)
			{
				Log.warning(LOG_TAG + "Unable to initialize! Not supported on the current runtime platform!");
				return false;
			}
			
			if(m_isInitialized)
			{
				Log.info(LOG_TAG + "Unable to initialize! Twitter is already initialized!");
				return false;
			}
			
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				Log.info(LOG_TAG + "Unable to initialize! Network is not reachable!");
				return false;
			}
			
			// If the plugin already reports inited, Init is not called again.
			if(SPTwitter.Instance.IsInited)
			{
				Log.info(LOG_TAG + "Unable to initialize! Twitter already initialized!");
				return false;
			}

			return true;
		}

		private bool canLoginTwitter()
		{
			if (!isPlatformSupported)
			{
				Log.warning(LOG_TAG + "Unable to login! Not supported on the current runtime platform!");
				return false;
			}
			
			if (!m_isInitialized)
			{
				Log.info(LOG_TAG + "Unable to login! Twitter is NOT initialized!");
				return false;
			}
			
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				Log.info(LOG_TAG + "Unable to login! Network is not reachable!");
				return false;
			}

			if(null == SPTwitter.Instance)
			{
				Log.info(LOG_TAG + "Unable to login! Twitter instance is NULL!");
				return false;
			}

			// Missing keys are replaced with the defaults as a side effect of this check, and the
			// method returns true afterward either way.
			if(string.IsNullOrEmpty(m_twitterKey))
			{
				Log.info("[TOOLS] " + string.Format("Settting Twitter key to default {0}", TWITTER_DEFAULT_KEY));
				m_twitterKey = TWITTER_DEFAULT_KEY;
			}

			if(string.IsNullOrEmpty(m_twitterSecretKey))
			{
				Log.info("[TOOLS] " + "Setting Twitter secret key to default");
				m_twitterSecretKey = TWITTER_DEFAULT_SECRET_KEY;
			}

			
			return true;
		}

		private bool canPostImage(Texture2D p_texture)
		{
			if(!isPlatformSupported)
			{
				Log.warning(LOG_TAG + "Unable to post image! Not supported on the current runtime platform!");
				return false;
			}
			
			if(!m_isInitialized)
			{
				Log.info(LOG_TAG + "Unable to post image! Twitter is NOT initialized!");
				return false;
			}
			
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				Log.info(LOG_TAG + "Unable to post image! Network is not reachable!");
				return false;
			}
			
			if(null == SPTwitter.Instance)
			{
				Log.info(LOG_TAG + "Unable to post image! Twitter instance is NULL!");
				return false;
			}
			
			if(null == p_texture)
			{
				Log.info(LOG_TAG + "Unable to post image! Texture passed is NULL!");
				return false;
			}
			
			return true;
		}

		private bool canPostMessage()
		{
			if(!isPlatformSupported)
			{
				Log.warning(LOG_TAG + "Unable to post message! Not supported on the current runtime platform!");
				return false;
			}
			
			if(!m_isInitialized)
			{
				Log.info(LOG_TAG + "Unable to post message! Twitter is NOT initialized!");
				return false;
			}
			
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				Log.info(LOG_TAG + "Unable to post message! Network is not reachable!");
				return false;
			}
			
			if(null == SPTwitter.Instance)
			{
				Log.info(LOG_TAG + "Unable to post message! Twitter instance is NULL!");
				return false;
			}
			
			return true;
		}

		private bool canLogoutTwitter()
		{
			if(null == SPTwitter.Instance)
			{
				Log.info(LOG_TAG + "Unable to logout! Twitter instance is NULL!");
				return false;
			}
			
			// Logout needs no initialized wrapper, only a signed-in plugin session and a network
			// connection.
			if(!SPTwitter.Instance.IsAuthed)
			{
				Log.info(LOG_TAG + "Unable to logout! Twitter is NOT logged in!");
				return false;
			}
			
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				Log.info(LOG_TAG + "Unable to logout! Network is not reachable!");
				return false;
			}
			
			if(null == SPTwitter.Instance)
			{
				Log.info(LOG_TAG + "Unable to logout! Twitter instance is NULL!");
				return false;
			}

			return true;
		}
	}
}
