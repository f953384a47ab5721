using Tools;
using Tools.Utils;
using UnityEngine;



namespace Tools.Advertisement.Admob
{																			// namespace start
																			
	// ============================================================================
	// class for google admob ads handling (for banners)
	// used for creating, loading, showing and hiding banners along with debugging
	// and error detection
	// ============================================================================
  public class AdsAdmob : Ads
  {																			// class start

		// ==========================================================================
		// class private constants section
		// ==========================================================================
		private const string LOG_TAG = "[TOOLS] AdMob ";



	  // ==========================================================================
		// class private variables section
		// ==========================================================================
		private string[]														m_testDevices												= null;

    private string                                      m_androidBannerId                           = null;
    private string                                      m_iosBannerId                               = null;

    private string                                      m_androidInterstitialId                     = null;
    private string                                      m_iosInterstitialId                         = null;

    private string                                      m_androidRewardBaseId                       = null;
    private string                                      m_iosRewardBaseId                           = null;

    private bool																				m_isFetchingInterstitial                    = false;
		private bool                                        m_isFetchingBanner                          = false;

		private Prime31.AdMobBanner													m_bannerType																= Prime31.AdMobBanner.SmartBanner;
    private Prime31.AdMobLocation                       m_bannerLocation														= Prime31.AdMobLocation.BottomCenter;



		// ==========================================================================
		// class constructors section
		// ==========================================================================
		public AdsAdmob()
		{																		// constructor start

      // initialize base variables ...
      m_initUpdateInterval																= 0.1f;
      m_initStartTime                                     = 0.0f;
      m_initLastInterval                                  = 0.0;

      // initialize custom variables ...
      m_androidBannerId                                   = null;
      m_iosBannerId                                       = null;

      m_androidInterstitialId                             = null;
      m_iosInterstitialId                                 = null;

      m_androidRewardBaseId                               = null;
      m_iosRewardBaseId                                   = null;

      m_bannerType                                        = Prime31.AdMobBanner.SmartBanner;
      m_bannerLocation                                    = Prime31.AdMobLocation.BottomCenter;

      m_isFetchingInterstitial                            = false;
      m_isFetchingBanner                                  = false;

		}																		// constructor end



		// ==========================================================================
		// class operation functions section
		// ==========================================================================

    // ---------------------------------
    // operations
    // ---------------------------------
		bool isPlatformSupported
		{
			get
			{
				return Application.isEditor ||
          Application.platform == RuntimePlatform.Android ||
          Application.platform == RuntimePlatform.IPhonePlayer;
			}
		}



	  public override void initialize(Parameters p_args)
		{
			// A second call while initialization is pending is ignored, so the first call's unit
			// IDs and flags stay in effect.
			if (m_isInitializing)
				return;

			// Test devices are read as an array list of strings and copied into a string[].
			m_testDevices																			= (p_args.getArrayList("TEST_DEVICES_STR_ARRAY") != null ? p_args.getArrayList("TEST_DEVICES_STR_ARRAY").ToArray(typeof(string)) as string[] : null);
      m_androidBannerId                                   = p_args.getString("ANDROID_BANNER_ID_STR");
      m_iosBannerId                                       = p_args.getString("IOS_BANNER_ID_STR");
      m_androidInterstitialId                             = p_args.getString("ANDROID_INTERSTITIAL_ID_STR");
      m_iosInterstitialId                                 = p_args.getString("IOS_INTERSTITIAL_ID_STR");
      m_androidRewardBaseId                               = p_args.getString("ANDROID_REWARD_BASE_ID_STR");
      m_iosRewardBaseId                                   = p_args.getString("IOS_REWARD_BASE_ID_STR");
			// The integer is cast straight to the Prime31 banner enum, so 4 must map to a valid
			// AdMobBanner member; the field default is SmartBanner.
			m_bannerType																		= (Prime31.AdMobBanner)p_args.getInt("BANNER_TYPE_INT", 4);
      // Same straight cast for the location enum; 5 is the fallback when the parameter is absent,
      // while the field default is BottomCenter.
      m_bannerLocation                                  = (Prime31.AdMobLocation)p_args.getInt("BANNER_LOCATION_INT", 5);
      m_isDebugMode                                       = p_args.getBool("DEBUG_MODE_BOOL", true);
																				// OPTIONAL PARAM - see Parameters.cs for default values
			if (this.canInitializeAdmob())
			{																	// initializer block start
				Log.info(LOG_TAG + string.Format("Initializing with test mode {0}...", (m_isDebugMode ? "enabled" : "disabled")));
				this.initializeEventCallbacks();
																				// register for event callback handlers
				m_isInitializing																= true;
																				// we have started initialization

			}																	// initializer block end

			// The start time is recorded even when initialization was refused, so a later
			// successful call measures from its own call time.
			m_initStartTime	                                    = Time.time;
		}



	  public override void loadBanner(Parameters p_args)
		{
			if (!this.canLoadBanner())
        return;

      // A null argument reuses the IDs, type and location stored by initialize(); passing
      // parameters replaces the stored test devices, type and location for later default loads
      // too.
      if (p_args == null)
      {                                                     // no arguments means the user didn't pass   
        Log.info("[TOOLS] AdMob Loading Default Banner!");         // any parameters, so use whatever default has
                                                            // already been set in initialize()
        setTestDevices(m_testDevices);
        Prime31.AdMob.createBanner(m_iosBannerId,
                                   m_androidBannerId,
                                   m_bannerType,
                                   m_bannerLocation);       // create the ad banner

        // Ready stays false until the received-ad event fires; m_isFetchingBanner blocks further
        // loads and shows until then.
        m_isBannerReady                                     = false;

        m_isFetchingBanner                                  = true;
        return;
      }

      Log.info("[TOOLS] AdMob Loading New Banner!");                 // use the new parameters from the user

      // Banner unit IDs are not re-read here, so a new banner always uses the IDs given to
      // initialize().
      m_testDevices                                       = (p_args.getArrayList("TEST_DEVICES_STR_ARRAY") != null ? p_args.getArrayList("TEST_DEVICES_STR_ARRAY").ToArray(typeof(string)) as string[] : null);
      m_bannerType																				= (Prime31.AdMobBanner)p_args.getInt("BANNER_TYPE_INT", 4);
      m_bannerLocation                                    = (Prime31.AdMobLocation)p_args.getInt("BANNER_LOCATION_INT", 5);

      setTestDevices(m_testDevices);
      Prime31.AdMob.createBanner(m_iosBannerId,
                                 m_androidBannerId,
                                 m_bannerType,
                                 m_bannerLocation);							// create the ad banner

      m_isBannerReady                                     = false;

      m_isFetchingBanner                                  = true;
    }



    /// <summary>
    /// Refused while a fetch is pending or while an interstitial is already loaded, so at most one
    /// request is outstanding.
    /// </summary>
    public override void loadInterstitial(Parameters p_args)
    {
      if (!this.canLoadInterstitial())
        return;

      if (p_args == null)
      {                                                     // no arguments means the user didn't pass   
        Log.info("[TOOLS] AdMob Loading Default Interstitial!");   // any parameters, so use whatever default has
                                                            // already been set in initialize()
        Prime31.AdMob.requestInterstital(m_androidInterstitialId, m_iosInterstitialId);
                                                            // request for a new ad to be loaded (fetching state)

        m_isInterstitialReady																= false;

        m_isFetchingInterstitial													= true;
        return;
      }

      Log.info("[TOOLS] AdMob Loading New Interstitial!");           // use the new parameters from the user

			// Supplied IDs overwrite the stored ones and become the defaults for later loads
			// without arguments.
			m_androidInterstitialId														= p_args.getString("ANDROID_INTERSTITIAL_ID_STR");
			m_iosInterstitialId															  = p_args.getString("IOS_INTERSTITIAL_ID_STR");

      Prime31.AdMob.requestInterstital(m_androidInterstitialId, m_iosInterstitialId);
                                                            // request for a new ad to be loaded (fetching state)

      m_isInterstitialReady																= false;

      m_isFetchingInterstitial														= true;
    }



		/// <summary>
		/// Unlike banners and interstitials, video loads check only the enabled flag, not platform,
		/// initialization or network, and track no fetching state.
		/// </summary>
		public override void loadVideo(Parameters p_args)
		{
			if (!m_isVideoEnabled)
				return;

			if (p_args == null)
			{																	// no arguments means the user didn't pass		
				Log.info("[TOOLS] AdMob Loading Default Reward Base Video!");  	// any parameters, so use whatever default has
																				// already been set in initialize()
				Prime31.AdMob.requestRewardBasedAd(m_androidRewardBaseId, m_iosRewardBaseId);
																				// request for a new ad to be loaded (fetching state)
				return;
			}

			Log.info("[TOOLS] AdMob Loading New Reward Base Video!");			// use the new parameters from the user

			// New reward IDs overwrite the stored ones and become the defaults for later
			// parameterless loads.
			m_androidRewardBaseId                             = p_args.getString("ANDROID_REWARD_BASE_ID_STR");
      m_iosRewardBaseId                                 = p_args.getString("IOS_REWARD_BASE_ID_STR");

			Prime31.AdMob.requestRewardBasedAd(m_androidRewardBaseId, m_iosRewardBaseId);
																				// request for a new ad to be loaded (fetching state)

		}



	  public override void refreshBanner()
		{
			if (!m_isBannerEnabled)
				return;

			// Only the Android plugin refresh is called.
			Prime31.AdMobAndroid.refreshAd();
		}



	  public override void refreshInterstitial()
		{
		}



	  public override void refreshVideo(string p_adName)
		{
		}



		/// <summary>
		/// A disabled video counts as success: the continue callback fires once and is cleared so
		/// the game flow is not blocked.
		/// </summary>
		public override void showVideo(string p_adName)
		{
			if (!m_isVideoEnabled)
			{																	// video is not enable
				if (m_onVideoContinue != null)
				{																// succes callback block start
					m_onVideoContinue();										// send success callback
					m_onVideoContinue												= null;

				}																// succes callback block end

				return;
			}

			// When showing is refused the failed callback fires once and is cleared, so it must be
			// registered again before the next attempt.
			if (!this.canShowVideo())
			{

				if (m_onVideoFailed != null)
				{																// failed callback block start
					m_onVideoFailed();											// send failed callback
					m_onVideoFailed													= null;

				}																// failed callback block end

				return;
			}

			Log.info("[TOOLS] AdMob Showing Reward Base Video!");

			// The finished callback is raised later from the rewarded-user event, not here.
			Prime31.AdMob.showRewardBasedAd();
			m_isVideoReady																    = false;

		}



		/// <summary>
		/// A disabled interstitial is reported through the continue callback rather than the failed
		/// one, so the game proceeds as if nothing were due.
		/// </summary>
		public override void showInterstitial(string p_adName)
		{
			if (!m_isInterstitialEnabled)
			{
				if (m_onInterstitialContinue != null)
				{																// succes callback block start
					m_onInterstitialContinue();									// send success callback
					m_onInterstitialContinue										= null;

				}																// succes callback block end

				return;
			}

			if (!this.canShowInterstitial())
			{
				if (m_onInterstitialFailed != null)
				{																// failed callback block start
					m_onInterstitialFailed();									// send failed callback
					m_onInterstitialFailed											= null;
				}																// failed callback block end
				return;
			}

			Log.info("[TOOLS] AdMob Showing Interstitial!");

			Prime31.AdMob.displayInterstital();
		}



    public override void showBanner(string p_adName)
		{
			if (!m_isBannerEnabled)
				return;

			if (this.canShowBanner())
			{
				Log.info("[TOOLS] AdMob Showing Banner!");

        // hideBanner(false) un-hides the banner created by loadBanner.
        Prime31.AdMob.hideBanner(false);
				m_isBannerVisible																= true;

      }
		}



		public override void hideBanner(string p_adName)
		{
			if (m_isBannerVisible)
			{
				Log.info("[TOOLS] AdMob Hiding Banner!");

        Prime31.AdMob.hideBanner(true);
        m_isBannerVisible                                 = false;
      }
		}



		public override bool isBannerReady()
		{
			return m_isBannerReady;
		}



    /// <summary>
    /// Readiness is polled from the plugin on each call, so the cached flag is only as fresh as the
    /// last query.
    /// </summary>
    public override bool isInterstitialReady()
    {
			m_isInterstitialReady													      = Prime31.AdMob.isInterstitalReady();
			return m_isInterstitialReady;
    }



    public override bool isVideoReady(string p_adName)
		{
			return m_isVideoReady;
		}



    public override bool isBannerVisible()
    {
			return m_isBannerVisible;
    }



	  /// <summary>
	  /// Banner fetching is cleared only once the received-ad callback marks it ready; a failed
	  /// fetch leaves m_isFetchingBanner set.
	  /// </summary>
	  public override void update(float p_deltaTimeMs)
		{
			if (m_isFetchingBanner)
			{																	// is still fetching
				if (m_isBannerReady)
					m_isFetchingBanner                              = false;

			}																	// is still fetching

			// The rest runs only between a successful initialize() and completion.
			if (!m_isInitializing || m_isInitialized)
				return;

			float timeTemp																		= Time.realtimeSinceStartup;
			// Checks are throttled by m_initUpdateInterval; with 0.1 and a last check at 2.0 s,
			// the next check runs at 2.1 s or later.
			double intervalTemp																  = m_initLastInterval + m_initUpdateInterval;
			if (( timeTemp >= intervalTemp))
			{
				// Initialization completes when any ad kind is enabled.
				if (m_isBannerEnabled || m_isInterstitialEnabled || m_isVideoEnabled)
				{
					m_isInitialized															  = true;
					m_isInitializing														  = false;
          m_initLastInterval                                  = 0.0;

          float timeTaken                                     = (Time.time - m_initStartTime);
					Log.info(string.Format("[TOOLS] AdMob Initialized in {0:F1} seconds.", timeTaken));
					// Fetch the first banner and interstitial; later interstitials are loaded after each show.
					this.loadBanner(null);
					this.loadInterstitial(null);
				}

        // Overwrites the reset to 0.0 above, so the next interval counts from this check.
        m_initLastInterval                                  = timeTemp;
      }
		}



	  public override void shutdown()
		{
			Log.info("[TOOLS] AdMob Shutting down");

			m_isInitialized																	= false;
			m_isInitializing																= false;
			m_isDebugMode																		= false;
			m_isBannerEnabled																= false;
			m_isInterstitialEnabled													= false;
			m_isVideoEnabled																= false;
			m_isBannerReady																  = false;
			m_isInterstitialReady														= false;
			m_isVideoReady																  = false;
			m_isBannerVisible																= false;

			m_initUpdateInterval															= 0.0f;
			m_initStartTime																	= 0.0f;
      m_initLastInterval                                              = 0.0;

			m_onVideoFinished																= null;
			m_onVideoSkipped																= null;
			m_onVideoFailed																	= null;
			m_onVideoContinue																= null;
			m_onInterstitialFinished												= null;
			m_onInterstitialFailed													= null;
			m_onInterstitialContinue												= null;

			m_testDevices																		= null;

      m_androidBannerId                                   = null;
      m_iosBannerId                                       = null;

      m_androidInterstitialId                             = null;
      m_iosInterstitialId                                 = null;

      m_androidRewardBaseId                               = null;
      m_iosRewardBaseId                                   = null;

      m_bannerType                                        = Prime31.AdMobBanner.SmartBanner;
      m_bannerLocation                                    = Prime31.AdMobLocation.BottomCenter;

      m_isFetchingInterstitial                            = false;
      m_isFetchingBanner                                  = false;

      // The native banner is destroyed before callbacks are removed, so any late banner events
      // during shutdown still reach the handlers.
      Prime31.AdMob.destroyBanner();

			// Handlers are unhooked from the static plugin events so this instance is not kept
			// alive or called after shutdown.
			disposeEventCallbacks();
		}



    /// <summary>
    /// The banner counts as visible as soon as it arrives, matching the plugin showing it on
    /// creation; a later showBanner() is then refused until hideBanner().
    /// </summary>
    private void onBannerFetchComplete()
    {
      // Ready even when a banner was already visible, so update() ends the fetch.
      m_isBannerReady                                     = true;

      if (!m_isBannerVisible)
      {                                                     // banner is not visible nor displayed
        Log.info("[TOOLS] AdMob Banner Fetch Complete!");

        m_isBannerVisible                                 = true;
      }

	    // The success callback is one-shot and fires even if the banner was already visible.
	    if (m_onBannerLoadSuccess != null)
      {                                                     // succes callback block start
        m_onBannerLoadSuccess();                            // send success callback
        m_onBannerLoadSuccess                             = null;

      }                                                     // succes callback block end

    }



    /// <summary>
    /// Fetching stays set here, so loadBanner and showBanner keep refusing after a failure.
    /// </summary>
    private void onBannerFetchFailed(string p_error)
    {
      Log.info("[TOOLS] AdMob Banner Fetch Failed! with error : " + p_error);
      m_isBannerReady                                     = false;

			if (m_onBannerLoadFailed != null)
			{                                                   // failed callback block start
        m_onBannerLoadFailed();                             // send failed callback
				m_onBannerLoadFailed                              = null;

			}                                                   // failed callback block end

    }



    /// <summary>
    /// Clearing the fetching flag allows the next loadInterstitial once this one is shown.
    /// </summary>
    private void onInterstitialFetchComplete()
    {
      Log.info("[TOOLS] AdMob Interstitial Fetch Complete!");

      m_isInterstitialReady															  = true;
			m_isFetchingInterstitial													  = false;
    }



    private void onInterstitialFetchFailed(string p_error)
    {
      Log.info("[TOOLS] AdMob Interstitial Fetch Failed with error:  " + p_error);
      m_isInterstitialReady															  = false;
			m_isFetchingInterstitial													  = false;
    }



    private void onInterstitialComplete()
    {
      Log.info("[TOOLS] AdMob Interstitial Complete!");

      if (m_onInterstitialFinished != null)
      {                                                     // finished callback block start
				m_onInterstitialFinished();												  // send finished callback
				m_onInterstitialFinished											    = null;
      }                                                     // finished callback block end
    }

		private void onRewardBaseFetchComplete()
		{
			Log.info("[TOOLS] AdMob Video Fetch Complete!");

			m_isVideoReady																    = true;
		}



		private void onRewardBaseFetchFailed(string p_error)
		{
			Log.info("[TOOLS] AdMob Video Fetch Failed! with error:  " + p_error);
			m_isVideoReady																    = false;
		}



		/// <summary>
		/// The reward type and amount from the plugin are ignored; only the one-shot finished
		/// callback is raised.
		/// </summary>
		private void onRewardBaseComplete(string p_id, float p_value)
		{
			Log.info("[TOOLS] AdMob Video Complete!");

			if (m_onVideoFinished != null)
			{																	// unlock callback block start
				m_onVideoFinished();										// send success callback
				m_onVideoFinished												= null;

			}																	// unlock callback block end
		}



	  /// <summary>
	  /// Every handler added here must be removed in disposeEventCallbacks(), since the plugin
	  /// events are static and outlive this object.
	  /// </summary>
	  private void initializeEventCallbacks()
		{																		//VOID METHOD START
	  	Prime31.AdMob.receivedAdEvent					                        += this.onBannerFetchComplete;
	   	Prime31.AdMob.failedToReceiveAdEvent				                  += this.onBannerFetchFailed;

      Prime31.AdMob.interstitialReceivedAdEvent                 += this.onInterstitialFetchComplete;
      Prime31.AdMob.interstitialFailedToReceiveAdEvent          += this.onInterstitialFetchFailed;

      Prime31.AdMob.rewardBasedAdReceivedEvent                  += this.onRewardBaseFetchComplete;
      Prime31.AdMob.rewardBasedAdFailedEvent                    += this.onRewardBaseFetchFailed;
      Prime31.AdMob.rewardBasedAdRewardedUserEvent              += this.onRewardBaseComplete;
      // The dismiss event comes from the Android manager only, so on other platforms the
      // interstitial finished callback is never raised.
      Prime31.AdMobAndroidManager.interstitialDismissingScreenEvent += this.onInterstitialComplete;

		}																		//VOID METHOD END

		

		private void disposeEventCallbacks()
		{																		//VOID METHOD START
		Prime31.AdMob.receivedAdEvent					                        -= this.onBannerFetchComplete;
		Prime31.AdMob.failedToReceiveAdEvent				                  -= this.onBannerFetchFailed;

    Prime31.AdMob.interstitialReceivedAdEvent                 -= this.onInterstitialFetchComplete;
    Prime31.AdMob.interstitialFailedToReceiveAdEvent          -= this.onInterstitialFetchFailed;

    Prime31.AdMob.rewardBasedAdReceivedEvent                  -= this.onRewardBaseFetchComplete;
    Prime31.AdMob.rewardBasedAdFailedEvent                    -= this.onRewardBaseFetchFailed;
    Prime31.AdMob.rewardBasedAdRewardedUserEvent              -= this.onRewardBaseComplete;
    Prime31.AdMobAndroidManager.interstitialDismissingScreenEvent -= this.onInterstitialComplete;

		}																		//VOID METHOD END


		/// <summary>
		/// Order matters: platform, then repeat init, then network, then unit IDs; the first
		/// failure is the one logged.
		/// </summary>
		private bool canInitializeAdmob()
		{																		// tester method block start
																				// @return - true if the method and all other dependent code python passes
			if (!this.isPlatformSupported)
			{																	// platform support block start
				Log.warning("[TOOLS] AdMob Unable to initialize! Not supported on the current runtime platform!");
				return false;
																				// platform not supported
			}

			if (m_isInitialized)
			{																	// initialization check block start
				Log.info("[TOOLS] AdMob Unable to initialize! AdMob is already initialized!");
				return false;

			}																	// initialization check block end

			if (Application.internetReachability == NetworkReachability.NotReachable)
			{																	// network reachability start
				Log.info("[TOOLS] AdMob Unable to initialize! Network is not reachable!");
				return false;

			}																	// network reachability end
			
			// Only Android unit IDs are validated, even on iOS and in the editor.
			return this.canInitializeAdmobAndroid();							// OS specific checks
		}																		// tester method block end



		/// <summary>
		/// A unit ID is required only for ad kinds that are enabled; disabled kinds may have null
		/// or empty IDs.
		/// </summary>
		private bool canInitializeAdmobAndroid()
		{																		// tester method block start
																				// @return - true if the method and all other dependent code python passes
			if (m_isBannerEnabled && string.IsNullOrEmpty(m_androidBannerId))
			{																	// banner unit check block start
				Log.warning("[TOOLS] AdMob Unable to initialize! Invalid Android Banner Unit ID");
				return false;
			}																	// banner unit check block end

			if (m_isInterstitialEnabled && string.IsNullOrEmpty(m_androidInterstitialId))
			{																	// interstitial unit check block start
				Log.warning("[TOOLS] AdMob Unable to initialize! Invalid Android Interstitial Unit ID");
				return false;
			}																	// interstitial unit check block end

			if (m_isVideoEnabled && string.IsNullOrEmpty(m_androidRewardBaseId))
			{																	// reward video unit check block start
				Log.warning("[TOOLS] AdMob Unable to initialize! Invalid Android Reward Base Unit ID");
				return false;

			}																	// reward video unit check block end
			
			return true;
		}																		// tester method block end



		private bool canInitializeAdmobIos()
		{																		// tester method block start
																				// @return - true if the method and all other dependent code python passes
			return false;
		}																		// tester method block end



		private bool canLoadBanner()
		{																		// tester method block start
																				// @return - true if the method and all other dependent code python passes
			if (!this.isPlatformSupported)
			{																	// platform support block start
				Log.warning("[TOOLS] AdMob Unable to load banner! Not supported on the current runtime platform!");
				return false;

			}																	// platform support block end

			if (!m_isInitialized)
			{																	// initialization check block start
				Log.warning("[TOOLS] AdMob Unable to load banner! AdMob is NOT initialized!");
				return false;

			}																	// initialization check block end

			if (!m_isBannerEnabled)
			{																	// banner check block start
				Log.info("[TOOLS] AdMob Unable to load banner! Interstitial is disabled!");
				return false;

			}																	// banner check block end

			if (Application.internetReachability == NetworkReachability.NotReachable)
			{																	// network reachability start
				Log.info("[TOOLS] AdMob Unable to load banner! Network is not reachable!");
				return false;
				
			}																	// network reachability end

			if (m_isFetchingBanner)
			{																	// is fetching check block start
				Log.info("[TOOLS] AdMob Unable to load banner! Still fetching banner!");
				return false;
				
			}																	// is fetching check block end

			return true;
		}																		// tester method block end



		private bool canShowBanner()
		{																		// tester method block start
																				// @return - true if the method and all other dependent code python passes
			if (!this.isPlatformSupported)
			{																	// platform support block start
				Log.warning("[TOOLS] AdMob Unable to show banner! Not supported on the current runtime platform!");
				return false;

			}																	// platform support block end

			if (!m_isInitialized)
			{																	// initialization check block start
				Log.warning("[TOOLS] AdMob Unable to show banner! AdMob is NOT initialized!");
				return false;

			}																	// initialization check block end

			if (!m_isBannerEnabled)
			{																	// banner check block start
				Log.info("[TOOLS] AdMob Unable to show banner! Interstitial is disabled!");
				return false;
			}																	// banner check block end

			if (m_isFetchingBanner)
			{																	// is fetching check block start
				Log.info("[TOOLS] AdMob Unable to show banner! Still fetching banner!");
				return false;
			}																	// is fetching check block end

			// An already visible banner is silently refused without a log entry.
			if (m_isBannerVisible)
        return false;

			return true;
		}																		// tester method block end



		private bool canLoadInterstitial()
		{																		// tester method block start
																				// @return - true if the method and all other dependent code python passes
			if (!this.isPlatformSupported)
			{																	// platform support block start
				Log.warning("[TOOLS] AdMob Unable to load interstitial! Not supported on the current runtime platform!");
				return false;

			}																	// platform support block end

			if (!m_isInitialized)
			{																	// initialization check block start
				Log.warning("[TOOLS] AdMob Unable to load interstitial! AdMob is NOT initialized!");
				return false;

			}																	// initialization check block end

			if (!m_isInterstitialEnabled)
			{																	// interstitial check block start
				Log.info("[TOOLS] AdMob Unable to load interstitial! Interstitial is disabled!");
				return false;

			}																	// interstitial check block end

			if (Application.internetReachability == NetworkReachability.NotReachable)
			{																	// network reachability start
				Log.info("[TOOLS] AdMob Unable to load interstitial! Network is not reachable!");
				return false;

			}																	// network reachability end

			if (m_isFetchingInterstitial)
			{																	// is fetching check block start
				Log.info("[TOOLS] AdMob Unable to load interstitial! Still fetching!");
				return false;
			}																	// is fetching check block end

			// Refuses a new request while a loaded interstitial is still unshown, so it is not
			// replaced before display.
			if (Prime31.AdMob.isInterstitalReady())
			{																	// readiness check block start
				Log.info("[TOOLS] AdMob Unable to load interstitial! Interstitial is ready and waiting to be shown!");
				return false;

			}																	// is ready check block end

			return true;
		}																		// tester method block end



		private bool canShowInterstitial()
		{																		// tester method block start
																				// @return - true if the method and all other dependent code python passes
			if (!this.isPlatformSupported)
			{																	// platform support block start
				Log.warning("[TOOLS] AdMob Unable to show interstitial! Not supported on the current runtime platform!");
				return false;
			}																	// platform support block end

			if (!m_isInitialized)
			{																	// initialization check block start
				Log.warning("[TOOLS] AdMob Unable to show interstitial! AdMob is NOT initialized!");
				return false;
			}																	// initialization check block end

			if (!m_isInterstitialEnabled)
			{																	// interstitial check block start
				Log.info("[TOOLS] AdMob Unable to show interstitial! Interstitial is disabled!");
				return false;
			}																	// interstitial check block end

			if (!Prime31.AdMob.isInterstitalReady())
			{																	// readiness check block start
				Log.info("[TOOLS] AdMob Unable to show interstitial! Interstitial is not ready!");
				return false;
			}																	// is ready check block end

			return true;
		}																		// tester method block end



		/// <summary>
		/// A rewarded ad must have loaded; it is used up once shown.
		/// </summary>
		private bool canShowVideo()
		{																		// tester method block start
																				// @return - true if the method and all other dependent code python passes
			if (!this.isPlatformSupported)
			{																	// platform support block start
				Log.warning("[TOOLS] AdMob Unable to show interstitial! Not supported on the current runtime platform!");
				return false;

			}																	// platform support block end

			if (!m_isInitialized)
			{																	// initialization check block start
				Log.warning("[TOOLS] AdMob Unable to show interstitial! AdMob is NOT initialized!");
				return false;

			}																	// initialization check block end

			if (Application.internetReachability == NetworkReachability.NotReachable)
			{																	// network reachability start
				Log.info("[TOOLS] AdMob Unable to show interstitial! Network is not reachable!");
				return false;

			}																	// network reachability end

			if (!m_isVideoReady)
			{																	// readiness check block start
				Log.info("[TOOLS] AdMob Unable to show video! Video is not ready!");
				return false;
			}																	// is ready check block end

			return true;
		}																		// tester method block end



    private void setTestDevices(string[] p_devices)
    {
      // Test devices apply only in debug mode; a null list leaves the plugin's current setting
      // unchanged.
      if (!m_isDebugMode)
        return;

      if (p_devices == null)
        return;

      Prime31.AdMob.setTestDevices(p_devices);
    }



  }																			// class end
	
}																			// namespace end
