/*
 * Gives the game a static entry point for advertising by passing each call straight to the single
 * AdsBridge instance. The bridge is fetched in the static constructor, which runs on first use of
 * any member and creates the hidden bridge GameObject if the scene has none. Calls pass through
 * unchanged, so the bridge's rules apply: select a provider before initializing, and expect no-ops
 * and false answers while none is selected.
 */
using Tools.Utils;
using UnityEngine;


namespace Tools.Advertisement
{																			// namespace start

	public static class AdsManager {

		/// <summary>
		/// Cached once and never refreshed; after shutdown clears the bridge's own s_instance, this
		/// field still points at the same component.
		/// </summary>
		private static AdsBridge						m_adsBridge										= null;

        /// <summary>
        /// Runs once, on first use of AdsManager; the instance getter it calls searches for and
        /// creates GameObjects, so that first use has to happen on Unity's main thread.
        /// </summary>
        static AdsManager()
        {
			if (null == m_adsBridge)
				m_adsBridge												= AdsBridge.instance;
		}

		public static void setAdProvider(AdProviderId p_adProviderId)
		{
			m_adsBridge.setAdProvider(p_adProviderId);
		}


        /// <summary>
        /// Selects the provider and passes p_initParams to it in one step, avoiding the silent
        /// no-op of the one-argument overload.
        /// </summary>
        public static void initialize(AdProviderId p_adProviderId, Parameters p_initParams)
		{
			m_adsBridge.initialize(p_adProviderId, p_initParams);
		}



		public static void initialize(Parameters p_initParams)
		{
			m_adsBridge.initialize(p_initParams);
		}



		/// <summary>
		/// The default null makes AdsAdmob reload with the ids and banner settings it already
		/// stores.
		/// </summary>
		public static void loadBanner(Parameters p_args = null)
		{
			m_adsBridge.loadBanner(p_args);
		}



		public static void loadInterstitial(Parameters p_args = null)
		{
			m_adsBridge.loadInterstitial(p_args);
		}



		public static void loadVideo(Parameters p_args = null)
		{
			m_adsBridge.loadVideo(p_args);
		}



		public static void refreshBanner()
		{
			m_adsBridge.refreshBanner();
		}



		public static void refreshInterstitial()
		{
			m_adsBridge.refreshInterstitial();
		}



		public static void refreshVideo(string p_adName)
		{
			m_adsBridge.refreshVideo(p_adName);
		}



		/// <summary>
		/// p_adName is passed through as given; AdsAdmob ignores it.
		/// </summary>
		public static void showVideo(string p_adName = null)
		{
			m_adsBridge.showVideo(p_adName);
		}



		public static void showInterstitial(string p_adName = null)
		{
			m_adsBridge.showInterstitial(p_adName);
		}



		public static void showBanner(string p_adName = null)
		{
			m_adsBridge.showBanner(p_adName);
		}



		public static void hideBanner(string p_adName = null)
		{
			m_adsBridge.hideBanner(p_adName);
		}



		public static bool isBannerReady()
		{
			return m_adsBridge.isBannerReady();
		}



		public static bool isInterstitialReady()
		{
			return m_adsBridge.isInterstitialReady();
		}



		public static bool isVideoReady(string p_adName)
		{
			return m_adsBridge.isVideoReady(p_adName);
		}



		public static bool isBannerVisible()
		{
			return m_adsBridge.isBannerVisible();
		}



		/// <summary>
		/// Nulls every provider inside the bridge; they are rebuilt only when the bridge component
		/// is enabled again, so setAdProvider after this selects nothing until then.
		/// </summary>
		public static void shutdown()
		{
			m_adsBridge.shutdown();
		}



		public static bool isInitialized()
		{
			return m_adsBridge.isInitialized();
		}



		public static bool isDebugMode()
		{
			return m_adsBridge.isDebugMode();
		}



		public static bool isBannerEnabled()
		{
			return m_adsBridge.isBannerEnabled();
		}



		/// <summary>
		/// For AdsAdmob, set these flags before initialize: initialization checks unit ids only for
		/// enabled kinds and completes only when at least one kind is enabled.
		/// </summary>
		public static void isBannerEnabled(bool p_bannerEnabled)
		{
			m_adsBridge.isBannerEnabled(p_bannerEnabled);
		}



		public static bool isInterstitialEnabled()
		{
			return m_adsBridge.isInterstitialEnabled();
		}



		public static void isInterstitialEnabled(bool p_interstitialEnabled)
		{
			m_adsBridge.isInterstitialEnabled(p_interstitialEnabled);
		}



		public static bool isVideoEnabled()
		{
			return m_adsBridge.isVideoEnabled();
		}



		public static void isVideoEnabled(bool p_videoEnabled)
		{
			m_adsBridge.isVideoEnabled(p_videoEnabled);
		}



		/// <summary>
		/// Goes to the currently selected provider, so register after setAdProvider.
		/// </summary>
		public static void registerCallback(AdsEventIds p_eventId, System.Action p_functionName)
		{
			m_adsBridge.registerCallback(p_eventId, p_functionName);
		}
	}																		// class end

}																			// namespace end
