using System;
using Tools.Utils;

namespace Tools.Advertisement {
	//-------------------------------------------------------------//
	
	/// <summary>
	/// Ads abstract class.
	/// </summary>
	public abstract class Ads {
		#region Fields (22)		
		/// <summary>
		/// Base for one ad network. Subclasses run loading and showing, and keep these state flags
		/// current. This base only stores flags and callbacks.
		/// </summary>
		protected bool m_isInitialized;
		protected bool m_isInitializing;
		protected bool m_isDebugMode;
		protected bool m_isBannerReady;
		protected bool m_isInterstitialReady;
		protected bool m_isVideoReady;
		protected bool m_isBannerVisible;		
		protected float m_initUpdateInterval;
		protected float m_initStartTime;
		protected double m_initLastInterval;
		
		/// <summary>
		/// Each callback is a single slot set by registerCallback, and stays null until registered.
		/// </summary>
		protected Action m_onVideoFinished;
		protected Action m_onVideoSkipped;
		protected Action m_onVideoFailed;
		protected Action m_onVideoContinue;
		protected Action m_onInterstitialFinished;
		protected Action m_onInterstitialFailed;
		protected Action m_onInterstitialContinue;
		protected Action m_onBannerLoadSuccess;
		protected Action m_onBannerLoadFailed;
		/// <summary>
		/// All three ad kinds start enabled. Nothing in this base reads these flags, so each
		/// subclass decides what disabling means.
		/// </summary>
		protected bool m_isBannerEnabled = true;
		protected bool m_isInterstitialEnabled = true;
		protected bool m_isVideoEnabled = true;
		#endregion Fields
		#region Methods (27)

		public abstract void initialize(Parameters p_args);
		
		public abstract void loadBanner(Parameters p_args);
		
		public abstract void loadInterstitial(Parameters p_args);
		
		public abstract void loadVideo(Parameters p_args);
		
		public abstract void refreshBanner();
		
		public abstract void refreshInterstitial();
		
		/// <summary>
		/// Video calls take an ad name, while banner and interstitial refresh and readiness calls
		/// do not.
		/// </summary>
		public abstract void refreshVideo(string p_adName);
		
		public abstract void showVideo(string p_adName);

		public abstract void showInterstitial(string p_adName);


		public abstract void showBanner(string p_adName);
		
		public abstract void hideBanner(string p_adName);
		
		public abstract bool isBannerReady();
		
		public abstract bool isInterstitialReady();
		
		public abstract bool isVideoReady(string p_adName);
		
		public abstract bool isBannerVisible();

		/// <summary>
		/// Protected, so only subclasses can construct.
		/// </summary>
		protected Ads () {
			}

		/// <summary>
		/// Tells if SDK has been initialized
		/// </summary>
		/// <returns><c>true</c>, if initialized was ised, <c>false</c> otherwise.</returns>
		public bool isInitialized () {
			// Set only by subclasses, which also manage m_isInitializing during setup.
			return m_isInitialized;
		}

		public bool isDebugMode () {
			return m_isDebugMode;
		}

		/// <summary>
		/// Test if the banner is enabled
		/// </summary>
		/// <returns><c>true</c>, if banner is enabled, <c>false</c> otherwise.</returns>
		public bool isBannerEnabled () {
			return m_isBannerEnabled;
		}

		/// <summary>
		/// Enable or diasble banner
		/// </summary>
		/// <param name="p_bannerEnabled">If set to <c>true</c>, banner enabled.</param>
		public void isBannerEnabled (bool p_bannerEnabled) {
			m_isBannerEnabled = p_bannerEnabled;
		}

		/// <summary>
		/// Test if the interstitial is enabled
		/// </summary>
		/// <returns><c>true</c>, if interstitial is enabled, <c>false</c> otherwise.</returns>
		public bool isInterstitialEnabled () {
			return m_isInterstitialEnabled;
		}

		/// <summary>
		/// Enable or diasble interstitial
		/// </summary>
		/// <param name="p_interstitialEnabled">If set to <c>true</c>, interstitial enabled.</param>
		public void isInterstitialEnabled (bool p_interstitialEnabled) {
			m_isInterstitialEnabled = p_interstitialEnabled;
		}

		/// <summary>
		/// Test if the viideo is enabled
		/// </summary>
		/// <returns><c>true</c>, if video is enabled, <c>false</c> otherwise.</returns>
		public bool isVideoEnabled () {
			return m_isVideoEnabled;
		}

		/// <summary>
		/// Enable or diasble video
		/// </summary>
		/// <param name="p_videoEnabled">If set to <c>true</c>, video enabled.</param>
		public void isVideoEnabled (bool p_videoEnabled) {
			m_isVideoEnabled = p_videoEnabled;
		}

		/// <summary>
		/// Each event id holds one callback. Registering again replaces the previous one, null
		/// clears it, and ids not listed are ignored.
		/// </summary>
		public void registerCallback (AdsEventIds p_eventId, Action p_callback) {
			switch (p_eventId) {
				case AdsEventIds.ON_VIDEO_FINISHED:
					m_onVideoFinished = p_callback;
					break;
				case AdsEventIds.ON_VIDEO_SKIPPED:
					m_onVideoSkipped = p_callback;
					break;
				case AdsEventIds.ON_VIDEO_FAILED:
					m_onVideoFailed = p_callback;
					break;
				case AdsEventIds.ON_VIDEO_CONTINUE:
					m_onVideoContinue = p_callback;
					break;
				case AdsEventIds.ON_INTERSTITIAL_FINISHED:
					m_onInterstitialFinished = p_callback;
					break;
				case AdsEventIds.ON_INTERSTITIAL_FAILED:
					m_onInterstitialFailed = p_callback;
					break;
				case AdsEventIds.ON_INTERSTITIAL_CONTINUE:
					m_onInterstitialContinue = p_callback;
					break;
				case AdsEventIds.ON_BANNER_LOAD_SUCCESS:
					m_onBannerLoadSuccess = p_callback;
					break;
				case AdsEventIds.ON_BANNER_LOAD_FAILED:
					m_onBannerLoadFailed = p_callback;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Update the SDK on each loop
		/// </summary>
		/// <param name="p_deltaTimeMs">Time since last update.</param>
		public abstract void update(float p_deltaTimeMs);
		
		public abstract void shutdown();
		#endregion Methods
	}
}
