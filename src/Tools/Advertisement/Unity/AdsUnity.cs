/*
 * Adapts the Unity Ads SDK to the Ads interface. initialize starts the SDK, and update polls it
 * until it reports initialized. showVideo and showInterstitial check that the zone is ready, show
 * it and raise a flag for which kind of ad is on screen. Unity Ads then calls
 * handleResultCallback, which uses that flag to pick the callbacks held by the base class. Each
 * callback is cleared once it has fired, so it runs at most once. Banner, load and refresh calls
 * do nothing.
 */
using UnityEngine;

using UnityEngine.Advertisements;
using Tools;
using Tools.Utils;
using Tools.Sync;

namespace Tools.Advertisement.Unity
{
	public class AdsUnity : Ads
	{
		private const string LOG_TAG = "[TOOLS] UnityAds ";
		/// <summary>
		/// Video zone used whenever the ad name is null or empty.
		/// </summary>
		private const string DEFAULT_VIDEO_ZONE = "rewardedVideo";
		/// <summary>
		/// Interstitials always use this zone, because showInterstitial ignores its ad name.
		/// </summary>
		private const string DEFAULT_INTERSTITIAL_ZONE = "video";
		
		private string m_appId = null;

		/// <summary>
		/// These flags route the single shared result callback to the video callbacks or the
		/// interstitial callbacks.
		/// </summary>
		private bool m_isVideoShowing = false;
		private bool m_isInterstitialShowing = false;

		//------------------------------------------------------------------------//
		// GENERIC METHODS														  //
		//------------------------------------------------------------------------//
		public AdsUnity()
		{
			// update checks the SDK's initialized state at most once every 0.1 seconds.
			m_initUpdateInterval = 0.1f;
			m_initStartTime = 0.0f;
			m_initLastInterval = 0.0;
			m_appId = null;
			
			m_isVideoShowing = false;
			m_isInterstitialShowing = false;
		}

		//------------------------------------------------------------------------//
		// PLATFORM															 	  //
		//------------------------------------------------------------------------//
		/// Determines if the current platform is supported by UnityAds
		private bool isPlatformSupported
		{
			get
			{
				return (Application.isEditor 
				        || Application.platform == RuntimePlatform.Android 
				        || Application.platform == RuntimePlatform.IPhonePlayer);
			}
		}

		//------------------------------------------------------------------------//
		// ADS INTERFACE METHODS												  //
		//------------------------------------------------------------------------//
		// Inherited from Ads
		public override void initialize(Parameters p_args)
		{
			// A second call while initialization is still pending is ignored.
			if (m_isInitializing)
			{
				return;
			}
			
			m_appId = getAppId(p_args);
			// Debug mode defaults to true when the parameter is missing.
			m_isDebugMode = p_args.getBool("DEBUG_MODE_BOOL", true);
			
			// When the SDK can't be started here (unsupported platform, SDK already initialized,
			// no network or no app id), the class is marked initialized at once. update then does
			// nothing, and canShowAds relies on IsReady alone.
			if (this.canInitializeUnityAds ())
			{
				setDebugLevel(UnityEngine.Advertisements.Advertisement.DebugLevel.None);
				UnityEngine.Advertisements.Advertisement.Initialize(m_appId, m_isDebugMode);
				
				m_isInitializing = true;
			} else
			{
				m_isInitialized = true;
			}
			
			// Used only for the elapsed-time log entry in update.
			m_initStartTime = (float)Time.time;
		}
		
		// Inherited from Ads
		public override void loadBanner(Parameters p_args)
		{
			// Not supported
		}
		
		// Inherited from Ads
		public override void loadInterstitial(Parameters p_args)
		{
			// Not supported
		}
		
		// Inherited from Ads
		public override void loadVideo(Parameters p_args)
		{
			// Not supported
		}
		
		// Inherited from Ads
		public override void refreshBanner()
		{
			// Not supported
		}
		
		// Inherited from Ads
		public override void refreshInterstitial()
		{
			// Not supported
		}
		
		// Inherited from Ads
		public override void refreshVideo(string p_adName)
		{
			// Not supported
		}
		
		// Inherited from Ads
		public override void showVideo(string p_adName)
		{
			// When video is disabled, the continue callback runs at once and is cleared, so the
			// caller's flow goes on without an ad.
			if(!m_isVideoEnabled)
			{
				if(m_onVideoContinue != null)
				{
					m_onVideoContinue();
					m_onVideoContinue = null;
				}
				return;
			}
			
			// The same fallback zone is used both for the readiness check and for Show.
			if(this.canShowAds(string.IsNullOrEmpty(p_adName) ? DEFAULT_VIDEO_ZONE : p_adName))
			{
				Log.info("[TOOLS] UnityAds Showing Video!");
				
				ShowOptions showOptions = new ShowOptions();
				showOptions.resultCallback = handleResultCallback;
				
				UnityEngine.Advertisements.Advertisement.Show(string.IsNullOrEmpty(p_adName) ? DEFAULT_VIDEO_ZONE : p_adName, showOptions);
				m_isVideoShowing = true;
			}
			else
			{
				// The failure callback runs once and is cleared, so a later show needs a new one.
				if(m_onVideoFailed != null)
				{
					m_onVideoFailed();
					m_onVideoFailed = null;
				}
			}
		}
		
		// Inherited from Ads
		public override void showInterstitial(string p_adName)
		{
			// Works like the disabled-video case, but with the interstitial continue callback.
			if(!m_isInterstitialEnabled)
			{
				if(m_onInterstitialContinue != null)
				{
					m_onInterstitialContinue();
					m_onInterstitialContinue = null;
				}
				return;
			}
			
			if(this.canShowAds(DEFAULT_INTERSTITIAL_ZONE))
			{
				Log.info("[TOOLS] UnityAds Showing Interstitial!");
				
				ShowOptions showOptions = new ShowOptions();
				showOptions.resultCallback = handleResultCallback;
				
				UnityEngine.Advertisements.Advertisement.Show(DEFAULT_INTERSTITIAL_ZONE, showOptions);
				m_isInterstitialShowing = true;
			}
			else
			{
				if(m_onInterstitialFailed != null)
				{
					m_onInterstitialFailed();
					m_onInterstitialFailed = null;
				}
			}
		}

		// Inherited from Ads
		public override void showBanner(string p_adName)
		{
			// Not supported
		}
		
		// Inherited from Ads
		public override void hideBanner(string p_adName)
		{
			// Not supported
		}
		
		// Inherited from Ads
		public override bool isBannerReady()
		{
			return m_isBannerReady;
		}
		
		// Inherited from Ads
		public override bool isInterstitialReady()
		{
			// Asks the SDK each time and caches the result in the base-class field.
			m_isInterstitialReady = UnityEngine.Advertisements.Advertisement.IsReady(DEFAULT_INTERSTITIAL_ZONE);
			return m_isInterstitialReady;
		}
		
		// Inherited from Ads
		public override bool isVideoReady(string p_adName)
		{
			m_isVideoReady = UnityEngine.Advertisements.Advertisement.IsReady(string.IsNullOrEmpty(p_adName) ? DEFAULT_VIDEO_ZONE : p_adName);
			return m_isVideoReady;
		}
		
		// Inherited from Ads
		public override bool isBannerVisible()
		{
			return m_isBannerVisible;
		}

		// Inherited from Ads
		public override void update(float p_deltaTimeMs)
		{
			// Only runs while an SDK initialization started by initialize is pending.
			if (!m_isInitializing || m_isInitialized) 
			{
				return;
			}
			
			float currentTime = (float)Time.realtimeSinceStartup;
			// Next check time is the last check plus the interval. With last = 0, a call at 2.35 s
			// checks at once; if the SDK is not ready, last becomes 2.35 and the next check comes
			// at 2.45 s or later.
			double interval = m_initLastInterval + (float)m_initUpdateInterval;
			
			if (currentTime >= interval)
			{
				if (UnityEngine.Advertisements.Advertisement.isInitialized)
				{
					m_isInitialized = true;
					m_isInitializing = false;
					m_initLastInterval = 0;
					
					// Just so we know 
					float elapsedTime = (float)Time.time - m_initStartTime;
					Log.info(LOG_TAG + string.Format("Initialized in {0:F1} seconds.", elapsedTime));
				}

				// This also overwrites the 0 set above, so the time of each check is recorded.
				m_initLastInterval = currentTime;
			}
		}

		// Inherited from Ads
		public override void shutdown()
		{
			Log.info("[TOOLS] UnityAds Shutting down");
			
			// Resets every flag, so initialize can run again. The poll interval is set to 0, so
			// later polling checks on every update.
			m_isInitialized = false;
			m_isInitializing = false;
			m_isDebugMode = false; 
			
			m_isBannerEnabled = false;
			m_isInterstitialEnabled = false;
			m_isVideoEnabled = false;
			
			m_isBannerReady = false;
			m_isInterstitialReady = false;
			m_isVideoReady = false;
			
			m_isBannerVisible = false;
			
			m_initUpdateInterval = 0.0f;
			m_initStartTime = 0.0f;
			m_initLastInterval = 0.0;
			
			m_onVideoFinished = null;
			m_onVideoSkipped = null;
			m_onVideoFailed = null;
			m_onVideoContinue = null;
			
			m_onInterstitialFinished = null;
			m_onInterstitialFailed = null;
			m_onInterstitialContinue = null;
			
		}
		
		//------------------------------------------------------------------------//
		// HANDLERS																  //
		//------------------------------------------------------------------------//
		// UnityAds' result callback
		private void handleResultCallback(ShowResult p_result) 
		{
			// Each branch fires only the callback of the ad that is flagged as showing, then
			// clears that callback.
			switch(p_result) 
			{
			case ShowResult.Finished:
				if(m_isVideoShowing && m_onVideoFinished != null)
				{
					m_onVideoFinished();
					m_onVideoFinished = null;
					m_isVideoShowing = false;
				}
				if(m_isInterstitialShowing && m_onInterstitialFinished != null)
				{
					m_onInterstitialFinished();
					m_onInterstitialFinished = null;
					m_isInterstitialShowing = false;
				}
				break;
				
			case ShowResult.Skipped:
				if(m_isVideoShowing && m_onVideoSkipped != null)
				{
					m_onVideoSkipped();
					m_onVideoSkipped = null;
					m_isVideoShowing = false;
				}
				// A skipped interstitial has ended as a watched one has.
				if(m_isInterstitialShowing && m_onInterstitialFinished != null)
				{
					m_onInterstitialFinished();
					m_onInterstitialFinished = null;
				}
				break;
				
			case ShowResult.Failed:
				if(m_isVideoShowing && m_onVideoFailed != null)
				{
					m_onVideoFailed();
					m_onVideoFailed = null;
					m_isVideoShowing = false;
				}
				if(m_isInterstitialShowing && m_onInterstitialFailed != null)
				{
					m_onInterstitialFailed();
					m_onInterstitialFailed = null;
					m_isInterstitialShowing = false;
				}
				break;
				
			// Any other ShowResult value falls back to the continue callbacks.
			default:
				if(m_isVideoShowing && m_onVideoContinue != null)
				{
					m_onVideoContinue();
					m_onVideoContinue = null;
					m_isVideoShowing = false;
				}
				if(m_isInterstitialShowing && m_onInterstitialContinue != null)
				{
					m_onInterstitialContinue();
					m_onInterstitialContinue = null;
					m_isInterstitialShowing = false;
				}
				break;
			}
			// The ad has ended even when no callback was registered for its result.
			m_isVideoShowing = false;
			m_isInterstitialShowing = false;
		}
		
		//--------------------------------------------------------------------------------------------//
		// OTHER METHODS																			  //
		//--------------------------------------------------------------------------------------------//
		// Determines if we can initialize UnityAds
		private bool canInitializeUnityAds()
		{
			// All checks must pass. Any failure makes initialize skip the SDK and mark the class
			// initialized.
			if(!isPlatformSupported)
			{
				return false;
			}
			
			if(UnityEngine.Advertisements.Advertisement.isInitialized)
			{
				return false;
			}
			
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				return false;
			}
			
			if(string.IsNullOrEmpty(m_appId))
			{
				return false;
			}

			return true;
		}
		
		// Determines if we can show ads 
		private bool canShowAds(string p_zoneId)
		{
			if(!isPlatformSupported)
			{
				Log.warning("[TOOLS] UnityAds Unable to show video! Not supported under this build platform!");
				return false;
			}
			
			// m_isInitialized is also true when the SDK was skipped during initialize.
			if(!m_isInitialized)
			{
				Log.warning("[TOOLS] UnityAds Unable to show video! UnityAds is NOT initialized!");
				return false;
			}
			
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				Log.info("[TOOLS] UnityAds Unable to show video! Network is not reachable!");
				return false;
			}
			
			// Readiness is per zone. A known zone that has not loaded yet is refused here.
			if(!UnityEngine.Advertisements.Advertisement.IsReady(p_zoneId))
			{
				Log.info("[TOOLS] UnityAds Unable to show video! Video is not ready! with zoneID: " + p_zoneId);
				return false;
			}
			
			return true;
		}
		
		//------------------------------------------------------------------------//
		// GETTERS/SETTERS														  //
		//------------------------------------------------------------------------//
		private string getAppId(Parameters p_params)
		{
			if(p_params == null)
			{
				return null;
			}
			
			string appId = null;
			// The iOS key is read on iPhone builds; the Android key is read on every other
			// platform, including the editor. A missing key gives null, and then
			// canInitializeUnityAds refuses.
			appId = p_params.getString (Application.platform == RuntimePlatform.IPhonePlayer ? "IOS_APP_ID_STR" : "ANDROID_APP_ID_STR", null);
			
			return appId;
		}

		private void setDebugLevel(UnityEngine.Advertisements.Advertisement.DebugLevel p_debugLevel)
		{
			// Called before Initialize, so the level is in place when the SDK starts.
			UnityEngine.Advertisements.Advertisement.debugLevel = p_debugLevel;
		}
	}
}
