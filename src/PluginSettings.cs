/*
 * Holds the switches, debug flags and ad ids set in the inspector, and applies them at startup
 * through initializePlugins. That method always passes the global debug flag to Gaia, then stops
 * if plugins are off or Gaia is already initialized. Otherwise it starts Gaia, configures both ad
 * providers and initializes the Facebook and Twitter providers, each behind its own enable flag.
 * The advertisement debug flag sets the debug mode sent to the ad libraries and chooses which set
 * of AdMob unit ids is used.
 */
using UnityEngine;
using Tools.SNS;
using Tools.Advertisement;

/*
 * Plugin settings asset.
 * It helps to initialize all 3rdparty libraries
 */
public class PluginSettings : SingletonAsset<PluginSettings>, IInspectorGUI
{
    [SerializeField] private bool m_enablePlugins;
    [SerializeField] private bool m_enableLocalization;
    [SerializeField] private bool m_enableAdvertisements;
    [SerializeField] private bool m_enableDataTracking;
    [SerializeField] private bool m_enableSns;
    [SerializeField] private bool m_enableGaia;

    [SerializeField] private bool m_allDebugMode;
    [SerializeField] private bool m_localizationDebugMode;
    [SerializeField] private bool m_advertisementDebugMode;
    [SerializeField] private bool m_dataTrackingDebugMode;
    [SerializeField] private bool m_snsDebugMode;
    [SerializeField] private bool m_gaiaDebugMode;

    [SerializeField] private int m_selectedAdsIdx;
    private readonly string[] m_adProviderNames = new string[]{"UnityAds","AdMob"};

    [SerializeField] private bool m_enableBannerAds = false;
    [SerializeField] private bool m_enableInterstitialAds = false;
    [SerializeField] private bool m_enableVideoAds = false;

    [SerializeField] private AdsBannerType m_adsBannerType = AdsBannerType.SmartBanner;
    [SerializeField] private AdsLocation m_adsBannerLocation = AdsLocation.BottomCenter;

    #region ads settings
    [SerializeField] private string m_unityAdsAndroidGameId = string.Empty;
    [SerializeField] private string m_unityAdsIosGameId = string.Empty;

    [SerializeField] private string m_admobAndroidBannerId = string.Empty;
    [SerializeField] private string m_admobAndroidInterstitialId = string.Empty;
    [SerializeField] private string m_admobAndroidVideoReward = string.Empty;
    [SerializeField] private string m_admobIosBannerId = string.Empty;
    [SerializeField] private string m_admobIosInterstitialId = string.Empty;
    [SerializeField] private string m_admobIosVideoReward = string.Empty;

    [SerializeField] private string m_admobAndroidBannerIdDebug = string.Empty;
    [SerializeField] private string m_admobAndroidInterstitialIdDebug = string.Empty;
    [SerializeField] private string m_admobAndroidVideoRewardDebug = string.Empty;
    [SerializeField] private string m_admobIosBannerIdDebug = string.Empty;
    [SerializeField] private string m_admobIosInterstitialIdDebug = string.Empty;
    [SerializeField] private string m_admobIosVideoRewardDebug = string.Empty;

    [SerializeField] private string m_flurryAndroidId;
    [SerializeField] private string m_flurryIosId;
    #endregion
    //---------------------------------------------------------------
    public bool enableAdvertisements { get { return m_enableAdvertisements; } }
    //---------------------------------------------------------------
    public void initializePlugins()
    {
        // Runs before the early returns, so the global debug flag reaches Gaia even when plugins
        // are disabled.
        checkDebugMode();


        if (!m_enablePlugins) { return; }
        // Once Gaia is initialized, every later call returns here, so ads and SNS are not set up a
        // second time.
        if (PluginManager.instance.isGaiaInitialized) {return;}
        // buildType only decides the Unity Ads debug flag below.
        BuildType buildType = m_advertisementDebugMode ? BuildType.DEBUG : BuildType.RELEASE;
        #region initialize gaia
        if (m_enableGaia)
        {
            Log.info("Initializing gaia library .. ");
            Gaia.instance.initialize();
            PluginManager.instance.isGaiaInitialized = false;
            // Account setup happens only when online; offline it leaves the flag false, so later
            // Gaia requests try again.
            PluginManager.instance.initializeGaia();
        }
        #endregion

        #region initialize ads
        if (m_enableAdvertisements)
        {
            //=====Unity Ads Setup=====
            Log.info("Ads library!");
            // Both providers get the same banner, interstitial and video switches. setAdProvider
            // comes before each group because these AdsManager calls apply to the provider that
            // was set last.
            foreach (AdProviderId provider in new AdProviderId[] { AdProviderId.AD_PROVIDER_UNITYADS, AdProviderId.AD_PROVIDER_ADMOB })
            {
                AdsManager.setAdProvider(provider);
                AdsManager.isBannerEnabled(m_enableBannerAds);
                AdsManager.isInterstitialEnabled(m_enableInterstitialAds);
                AdsManager.isVideoEnabled(m_enableVideoAds);
            }

            Tools.Utils.Parameters parameters = new Tools.Utils.Parameters();
            parameters.addString("ANDROID_APP_ID_STR", m_unityAdsAndroidGameId);
            parameters.addString("IOS_APP_ID_STR", m_unityAdsIosGameId);
            // With advertisement debug on, buildType is DEBUG and the flag sent is true; with it
            // off, RELEASE sends false. The value therefore always equals
            // m_advertisementDebugMode.
            if (buildType == BuildType.RELEASE)
            {
                parameters.addBool("DEBUG_MODE_BOOL", false);
            }
            else
            {
                parameters.addBool("DEBUG_MODE_BOOL", m_advertisementDebugMode);
            }
            AdsManager.initialize(AdProviderId.AD_PROVIDER_UNITYADS, parameters);

            //=====AdMob Setup=====
            #region initialize ads
            Tools.Utils.Parameters admobParams = new Tools.Utils.Parameters();
            // All six AdMob ids are chosen by the same debug flag, so debug and release unit ids
            // are never mixed.
            admobParams.addString("ANDROID_BANNER_ID_STR", m_advertisementDebugMode ? m_admobAndroidBannerIdDebug : m_admobAndroidBannerId);
            admobParams.addString("IOS_BANNER_ID_STR", m_advertisementDebugMode ? m_admobIosBannerIdDebug : m_admobIosBannerId);
            admobParams.addString("ANDROID_INTERSTITIAL_ID_STR", m_advertisementDebugMode ? m_admobAndroidInterstitialIdDebug : m_admobAndroidInterstitialId);
            admobParams.addString("IOS_INTERSTITIAL_ID_STR", m_advertisementDebugMode ? m_admobIosInterstitialIdDebug : m_admobIosInterstitialId);
            admobParams.addString("ANDROID_REWARD_BASE_ID_STR", m_advertisementDebugMode ? m_admobAndroidVideoRewardDebug : m_admobAndroidVideoReward);
            admobParams.addString("IOS_REWARD_BASE_ID_STR", m_advertisementDebugMode ? m_admobIosVideoRewardDebug : m_admobIosVideoReward);
            
            admobParams.addBool("DEBUG_MODE_BOOL", m_advertisementDebugMode);
            AdsManager.initialize(AdProviderId.AD_PROVIDER_ADMOB, admobParams);
            #endregion
        }
        #endregion

        #region initialize sns
        if (m_enableSns)
        {
            Tools.Utils.Parameters parameters = new Tools.Utils.Parameters();
            // Both SNS providers share m_snsDebugMode.
            parameters.addBool("DEBUG_MODE_BOOL", m_snsDebugMode);
            SnsManager.initialize(SnsType.SNS_FACEBOOK, parameters);

            Tools.Utils.Parameters twiterParameters = new Tools.Utils.Parameters();
            twiterParameters.addString("CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_KEY");
            twiterParameters.addString("CONSUMER_SECRET_KEY", "YOUR_TWITTER_CONSUMER_SECRET");
            twiterParameters.addBool("DEBUG_MODE_BOOL", m_snsDebugMode);
            SnsManager.initialize(SnsType.SNS_TWITTER, twiterParameters);
        }
        #endregion
    }
    //-------------------------
    private void checkDebugMode()
    {
        // Gaia's debug mode follows only the global debug flag; m_gaiaDebugMode is not read here.
        Gaia.debugMode = m_allDebugMode;
    }
    //================================
}
