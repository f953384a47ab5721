/*
 * Routes advertising calls from the game to one selected provider object, held by a hidden
 * MonoBehaviour singleton that is kept alive across scene loads. OnEnable builds the Unity and
 * AdMob providers, Update ticks both every frame, and setAdProvider picks which of them the
 * forwarding methods talk to. Every forwarding method checks the selected provider for null first,
 * so calls made before setAdProvider, or for an id with no built provider, do nothing and queries
 * answer false. shutdown stops and drops all providers and clears the selection.
 */
using Tools.Utils;
using UnityEngine;
using Tools.Advertisement.Unity;
using Tools.Advertisement.Admob;


namespace Tools.Advertisement
{																			// namespace start

	internal class AdsBridge : MonoBehaviour
	{																		// class start
		
		// ==========================================================================
		// class private variables section
		// ==========================================================================
		private Ads																						m_adProviderUnity									= null;
		private Ads																						m_adProviderChartboost						= null;
		private Ads																						m_adProviderAdmob									= null;
		private Ads																						m_adProviderBranobex								= null;
		/// <summary>
		/// The provider every forwarding method uses; it stays null until setAdProvider maps an id
		/// to a provider that OnEnable has built.
		/// </summary>
		private Ads																						m_adProvider											= null;
		/// <summary>
		/// Only records the last id given to setAdProvider; this starting value selects nothing on
		/// its own, because m_adProvider starts null.
		/// </summary>
		private AdProviderId																	m_adProviderId					  						= AdProviderId.AD_PROVIDER_UNITYADS;

		/// <summary>
		/// Searches the scene for an existing bridge first and builds a new hidden GameObject only
		/// when none is found, so access after shutdown cleared s_instance can pick up the same
		/// component again.
		/// </summary>
		public static AdsBridge instance {
			get {
				if (null == s_instance) {
					s_instance								= GameObject.FindObjectOfType<AdsBridge> ();
				}
				if (null == s_instance) {
					// Adding the component to this active GameObject runs its Awake and OnEnable
					// immediately, so both providers exist before the getter returns.
					var go								= new GameObject("AdsBridgeObject") { hideFlags = HideFlags.HideInHierarchy | HideFlags.HideInInspector };
					s_instance										= go.AddComponent<AdsBridge>();
					DontDestroyOnLoad(go);
				}
				return s_instance;
			}
		}

		// ==========================================================================
		// class private static variables section
		// ==========================================================================
		private static AdsBridge						s_instance										= null;
		// ==========================================================================



		public void Awake()
		{
			// The first bridge to wake becomes the instance; any later bridge destroys its own
			// GameObject, so only one set of providers is ticked.
			if (null == s_instance) {
				s_instance												= this;
			} else {
				Destroy(gameObject);
			}
			DontDestroyOnLoad(gameObject);
		}																		

		public void OnEnable()
		{																		
			// Providers are built only when missing; shutdown nulls them, so they come back only
			// after the component is disabled and enabled again, and m_adProvider still needs a
			// new setAdProvider call.
			if (m_adProviderUnity == null)
				m_adProviderUnity										= new AdsUnity();

			if (m_adProviderAdmob == null) 
				m_adProviderAdmob										= new AdsAdmob();

		}																		

		public void OnDisable()
		{																		//VOID METHOD START
			// Unity calls this on disable and before destroy, so all providers are stopped and
			// dropped in either case.
			this.shutdown();
		}																		//VOID METHOD END
		
		public void Update()
		{																		// frame update block start
			// Both built providers are ticked whether or not they are selected; AdsAdmob relies on
			// this tick to finish its polled initialization and start its first banner and
			// interstitial loads.
			if (m_adProviderUnity != null)
				m_adProviderUnity.update(Time.deltaTime);

			if (m_adProviderAdmob != null)
				m_adProviderAdmob.update(Time.deltaTime);

		}																		// frame update block end

		// ==========================================================================
		// class operation functions section
		// ==========================================================================



		// ---------------------------------
		// helpers
		// ---------------------------------
		public void setAdProvider(AdProviderId p_adProviderId)
		{															// void method start
			m_adProviderId											= p_adProviderId;
		    // The provider is looked up once, here; if the matching field is null, for example
		    // after shutdown, every later forwarding call does nothing.
		    m_adProvider                                            = this.getAdProvider();

		}	
			

		public void initialize(AdProviderId p_adProviderId, Parameters p_initParams)
		{																		// void method start
			// Selection has to come first because the one-argument overload returns without a log
			// when no provider is selected.
			this.setAdProvider(p_adProviderId);

			this.initialize(p_initParams);
		}																		// void method end



		public void initialize(Parameters p_initParams)
		{
			if (m_adProvider == null)
            return;

			m_adProvider.initialize(p_initParams);
		}



		public void loadBanner(Parameters	p_args)
		{																		// tester method start
			if (m_adProvider == null)
				return;

			// A null p_args makes AdsAdmob reuse the unit ids, test devices and banner type and
			// location stored earlier instead of reading new ones.
			m_adProvider.loadBanner(p_args);
			
		}																		// tester method end



		public void loadInterstitial(Parameters	p_args)
		{																		// tester method start
			if (m_adProvider == null)
            return;

			m_adProvider.loadInterstitial(p_args);
		}																		// tester method end



		public void loadVideo(Parameters	p_args)
		{																		// tester method start
			if (m_adProvider == null)
				return;

			m_adProvider.loadVideo(p_args);
		}																		// tester method end



		public void refreshBanner()
		{
			if (m_adProvider == null)
				return;

			m_adProvider.refreshBanner();
		}



		public void refreshInterstitial()
		{
			if (m_adProvider == null)
				return;

			m_adProvider.refreshInterstitial();
		}



		public void refreshVideo(string p_adName)
		{
			if (m_adProvider == null)
				return;

			m_adProvider.refreshVideo(p_adName);
		}



		public void showVideo(string p_adName)
		{
			if (m_adProvider == null)
				return;

			m_adProvider.showVideo(p_adName);
		}



		public void showInterstitial(string p_adName)
		{
			if (m_adProvider == null)
            return;

			m_adProvider.showInterstitial(p_adName);
		}



		public void showBanner(string p_adName)
		{
			if (m_adProvider == null)
				return;

			m_adProvider.showBanner(p_adName);
		}



		public void hideBanner(string p_adName)
		{
			if (m_adProvider == null)
				return;

			m_adProvider.hideBanner(p_adName);
		}



		public bool isBannerReady()
		{
			if (m_adProvider == null)
				return false;

			// No selection and a provider that is not ready both give false, so callers cannot
			// tell these cases apart.
			return m_adProvider.isBannerReady();
		}



		public bool isInterstitialReady()
		{
			if (m_adProvider == null)
				return false;

			return m_adProvider.isInterstitialReady();
		}



		public bool isVideoReady(string p_adName)
		{
			if (m_adProvider == null)
				return false;

			return m_adProvider.isVideoReady(p_adName);
		}



		public bool isBannerVisible()
		{
			if (m_adProvider == null)
				return false;

			return m_adProvider.isBannerVisible();
		}



		public void shutdown()
		{
			// Clearing s_instance first lets the next instance access search the scene again or
			// build a new bridge.
			s_instance = null;

			// The selected provider is stopped and dropped first, then every per-provider field,
			// so no provider object is left after this call.
			if (m_adProvider != null)
			{
				m_adProvider.shutdown();
				m_adProvider = null;
			}

			if (m_adProviderUnity != null)
			{
				m_adProviderUnity.shutdown();
				m_adProviderUnity = null;
			}

			if (m_adProviderChartboost != null)
			{
				m_adProviderChartboost.shutdown();
				m_adProviderChartboost = null;
			}

			if (m_adProviderAdmob != null)
			{
				m_adProviderAdmob.shutdown();
				m_adProviderAdmob = null;
			}

			if (m_adProviderBranobex != null)
			{
				m_adProviderBranobex.shutdown();
				m_adProviderBranobex = null;
			}

		}



		public bool isInitialized()
		{
			if (m_adProvider == null)
				return false;

			return m_adProvider.isInitialized();
		}



		public bool isDebugMode()
		{
			if (m_adProvider == null)
				return false;

			return m_adProvider.isDebugMode();
		}



		public bool isBannerEnabled()
		{
			if (m_adProvider == null)
				return false;

			return m_adProvider.isBannerEnabled();
		}



		/// <summary>
		/// Setter overload sharing the getter's name; it is ignored when no provider is selected.
		/// </summary>
		public void isBannerEnabled(bool p_bannerEnabled)
		{
			if (m_adProvider == null)
            return;

			m_adProvider.isBannerEnabled(p_bannerEnabled);
		}



		public bool isInterstitialEnabled()
		{
			if (m_adProvider == null)
				return false;

			return m_adProvider.isInterstitialEnabled();
		}



		public void isInterstitialEnabled(bool p_interstitialEnabled)
		{
			if (m_adProvider == null)
            return;

			m_adProvider.isInterstitialEnabled(p_interstitialEnabled);
		}



		public bool isVideoEnabled()
		{
			if (m_adProvider == null)
				return false;

			return m_adProvider.isVideoEnabled();
		}



		public void isVideoEnabled(bool p_videoEnabled)
		{
			if (m_adProvider == null)
            return;

			m_adProvider.isVideoEnabled(p_videoEnabled);
		}



		/// <summary>
		/// Only the currently selected provider receives the callback, so callbacks registered
		/// before setAdProvider, or before switching providers, are not carried over.
		/// </summary>
		public void registerCallback(AdsEventIds p_eventId, System.Action p_functionName)
		{
			if (m_adProvider == null)
				return;

			m_adProvider.registerCallback(p_eventId, p_functionName);
		}



		private Ads getAdProvider()
		{
			    // Only the Unity Ads and AdMob ids map to a built provider; the other listed
			    // branches and any unlisted id leave provider null, which turns every forwarding
			    // call into a no-op.
			    Ads provider = null;

			// append more here as needed

			if (m_adProviderId  == AdProviderId.AD_PROVIDER_UNITYADS)
            {
                provider = m_adProviderUnity;
            } else if (m_adProviderId == AdProviderId.AD_PROVIDER_CHARTBOOST)
            {
                    
			} else if (m_adProviderId == AdProviderId.AD_PROVIDER_ADMOB)
            {
                provider = m_adProviderAdmob;
			} else if (m_adProviderId == AdProviderId.AD_PROVIDER_FURIKUN)
            {
                    
			}

			return provider;
		}

	}																		// class end

}																			// namespace end
