/*
 * Routes the game's ad, Facebook and Gaia server calls through one singleton, and turns their
 * asynchronous replies into static callbacks and state flags. A Facebook login saves the user id
 * and loads the user data, and a successful load links that account to Gaia. After a successful
 * link, the cloud save is downloaded after a short wait; it is either restored into the local save
 * data or answered by uploading the local save. Gaia replies arrive through the shared listener
 * held in Globals, keyed by request id strings that each request registers and each handler
 * removes. At startup, a version check chooses between a stored forced-update dialog, a server
 * version request and a news request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Linq;
using Tools.Advertisement;
using Tools.SNS;
using System.IO;

/*
 * Controlls different kind of plugins in the game
 */
public class PluginManager : Singleton<PluginManager>
{
    //callbacks ---
    public static System.Action<bool> s_onFacebookUserDataLoaded = null;
    /// <summary>
    /// Most of these callbacks are set to null by their handler right after being invoked, so a
    /// caller must assign them again before each request. The two leaderboard callbacks are not
    /// cleared and fire on every reply that is not a lost session.
    /// </summary>
    public static System.Action<bool> s_onFacebookAuthComplete = null;
    public static System.Action<bool> s_onGaiaLinkComplete = null;
    public static System.Action<List<AltaRex.FriendInvitableData>> s_onGaiaInvitableFriendsLoaded = null;
    public static System.Action<bool> s_onGaiaSubmitScoreComplete = null;
    public static System.Action<List<AltaRex.LeaderboardData>> s_onGaiaRequestLeaderboardComplete = null;
    public static System.Action<List<AltaRex.LeaderboardData>> s_onGaiaRequestSocialLeaderboardComplete = null;
    public static System.Action<bool> s_onGaiaSyncUpComplete = null;
    public static System.Action<bool> s_onGaiaSyncDownComplete = null;
    public static System.Action<Texture2D> s_onUserProfilePicDownloaded = null;
    //-------------

    private bool m_isLinkingToGaia = false;
    private bool m_isGaiaInitialized = false;
    private bool m_isItemListUpdated = false;
    private bool m_iapItemsInitialized = false;
    /// <summary>
    /// Set when a score or leaderboard reply is "-300", and reset only at the start of
    /// gaiaLinkFacebook.
    /// </summary>
    private bool m_didLoseGaiaSession = false;

    /// <summary>
    /// False while the server request sent by checkForUpdate is pending. onVersionCheck sets it,
    /// and so does every path that needs no reply.
    /// </summary>
    private bool m_versionCheckDone = false;

    public bool isVersionCheckDone { get { return m_versionCheckDone; } }
    /// <summary>
    /// The setter is public, so initialization code elsewhere can clear or set it. initializeGaia
    /// sets it true after its one-time setup.
    /// </summary>
    public bool isGaiaInitialized { get { return m_isGaiaInitialized; } set { m_isGaiaInitialized = value; } }
    public bool isItemListUpdated { get { return m_isItemListUpdated; } }
    public bool didLoseGaiaSession { get { return m_didLoseGaiaSession; } }

    /*
     * Our derived awake method, could be placed in async list
     */
    public void Awake() 
    {
        initialize();

        
        // These two subscriptions last for the object's lifetime, unlike the friend events, which
        // are re-subscribed on each request. User-data results continue into the Gaia link through
        // onFacebookUserDataLoaded.
        SPFacebook.OnUserDataRequestCompleteAction += onFacebookUserDataLoaded;
        Gaia.OnFriendInvitablesImageLoaded += onGaiaInvitableFriendsProfileImageLoaded;
    }

    /*
     * Remove non destroyed listeners of events
     */
    public void OnApplicationQuit()
    {
        // Mirrors the two subscriptions made in Awake; a static event keeps its subscribers'
        // target objects reachable until they are removed.
        SPFacebook.OnUserDataRequestCompleteAction -= onFacebookUserDataLoaded;
        Gaia.OnFriendInvitablesImageLoaded -= onGaiaInvitableFriendsProfileImageLoaded;
    }

    /*
     * Check if we're lnked to facebook
     */
    public bool isGaiaLinkedToFacebook()
    {
        return Singleton<Globals>.instance.isGaiaLinkedToFacebook;
    }

    /*
     * Some of sns calls will redirect to an other scene and lose callbacks. we need to check
     * if game isn't lost for this placese only when we're linking
     */
    public void checkLostLinkToGaia()
    {
        // Resets first, so the flag reflects only the current SNS login state. Once true, it stays
        // true until onGaiaSyncUpComplete or a "-2000" sync-down reply clears it.
        m_isLinkingToGaia = false;
        if(SnsManager.isLoggedIn())
        {
            m_isLinkingToGaia = true;
        }
    }

    /*
     * If we're busy just wait 
     */
    public bool isLinkingToGaia()
    {
        return m_isLinkingToGaia;
    }
#region AdsCalls
    public bool isBannerAdReady()
    {
        // Banner and interstitial calls go through AdMob, and video calls go through Unity Ads.
        // Every method selects its provider right before its call, so it does not depend on which
        // provider was set last.
        AdsManager.setAdProvider(AdProviderId.AD_PROVIDER_ADMOB);
        return AdsManager.isBannerReady();
    }

    public void showBannerAd()
    {
        AdsManager.setAdProvider(AdProviderId.AD_PROVIDER_ADMOB);
        AdsManager.showBanner(string.Empty);
    }

    public void hideBannerAd()
    {
        AdsManager.setAdProvider(AdProviderId.AD_PROVIDER_ADMOB);
        AdsManager.hideBanner(string.Empty);
    }

    public bool isVideoAdsReady(string p_adName = "")
    {
        AdsManager.setAdProvider(AdProviderId.AD_PROVIDER_UNITYADS);
        return AdsManager.isVideoReady(p_adName);
    }

    public void showVideoAds(System.Action p_onSuccess, System.Action p_onFailed, string p_adName = null)
    {
        // The flag is set before the ad is shown, so it is true even when the video then fails or
        // is skipped.
        Singleton<Globals>.instance.didWatchAds = true;
        AdsManager.setAdProvider(AdProviderId.AD_PROVIDER_UNITYADS);
        // A continue or finish event counts as success, and a failure or skip counts as failure.
        // Code that grants a reward therefore belongs in p_onSuccess.
        AdsManager.registerCallback(AdsEventIds.ON_VIDEO_CONTINUE, p_onSuccess);
        AdsManager.registerCallback(AdsEventIds.ON_VIDEO_FINISHED, p_onSuccess);
        AdsManager.registerCallback(AdsEventIds.ON_VIDEO_FAILED, p_onFailed);
        AdsManager.registerCallback(AdsEventIds.ON_VIDEO_SKIPPED, p_onFailed);
        AdsManager.showVideo(p_adName);
    }

    public bool isInterstitialAdsReady()
    {
        AdsManager.setAdProvider(AdProviderId.AD_PROVIDER_ADMOB);
        return AdsManager.isInterstitialReady();
    }

    public void showInterstitialAds(System.Action p_onSuccess, System.Action p_onFailed)
    {
        Singleton<Globals>.instance.didWatchAds = true;
        AdsManager.setAdProvider(AdProviderId.AD_PROVIDER_ADMOB);
        // Uses the same success and failure mapping as video ads, except that there is no skipped
        // event to register.
        AdsManager.registerCallback(AdsEventIds.ON_INTERSTITIAL_CONTINUE, p_onSuccess);
        AdsManager.registerCallback(AdsEventIds.ON_INTERSTITIAL_FINISHED, p_onSuccess);
        AdsManager.registerCallback(AdsEventIds.ON_INTERSTITIAL_FAILED, p_onFailed);        
        AdsManager.showInterstitial(null);
    }
#endregion
    //--- facebook methods ------------------------------------------
    public void facebookLogin()
    {
        SnsManager.setProvider(SnsType.SNS_FACEBOOK);
        // Success continues in onFacebookAuthComplete, which stores the user id and starts the
        // user-data load that leads to the Gaia link.
        SnsManager.registerCallback(SnsEventId.ON_AUTHENTICATION_FINISHED, onFacebookAuthComplete);
        SnsManager.registerCallback(SnsEventId.ON_AUTHENTICATION_FAILED, onFacebookAuthFailed);
        SnsManager.login();
    }
    //---------------------------------------------------------------
    public void facebookLogout()
    {
        SnsManager.setProvider(SnsType.SNS_FACEBOOK);        
        SnsManager.logout();

        // Only the local link flag is cleared and no Gaia call is made here, so a later login
        // links again through gaiaLinkFacebook.
        Singleton<Globals>.instance.isGaiaLinkedToFacebook = false;
    }
    //---------------------------------------------------------------
    public void facebookLoadUserData()
    {
        // The result arrives in onFacebookUserDataLoaded through the event subscribed in Awake.
        SPFacebook.Instance.LoadUserData();
    }
    //---------------------------------------------------------------
    public void facebookRequestFriendsData()
    {
        // Removing before adding keeps exactly one subscription however many times this is called,
        // so each load calls the handler once.
        SPFacebook.OnFriendsDataLoaded -= onFacebookFriendDataLoaded;
        SPFacebook.OnFriendsDataLoaded += onFacebookFriendDataLoaded;
        SPFacebook.OnFriendsDataRequestCompleteAction -= onFacebookFriendDataRequest;
        SPFacebook.OnFriendsDataRequestCompleteAction += onFacebookFriendDataRequest;
        SPFacebook.Instance.LoadFrientdsInfo(20);
    }
    //---------------------------------------------------------------
    public void facebookRequestInvitableFriendsData()
    {
        SPFacebook.OnInvitableFriendsDataLoaded -= onFacebookInvitableFriendDataLoaded;
        SPFacebook.OnInvitableFriendsDataLoaded += onFacebookInvitableFriendDataLoaded;
        SPFacebook.OnInvitableFriendsDataRequestCompleteAction -= onFacebookInvitableFriendDataRequest;
        SPFacebook.OnInvitableFriendsDataRequestCompleteAction += onFacebookInvitableFriendDataRequest;
        SPFacebook.Instance.LoadInvitableFrientdsInfo(20);
    }
    //---------------------------------------------------------------
    private void onFacebookAuthComplete()
    {
        // The id is persisted before the user-data load starts, so it is kept even if the later
        // load or link fails.
        SaveHandler.instance.appSaveData.facebookID = SPFacebook.Instance.UserId;
        SaveHandler.instance.save(SaveHandler.SAVE_APPDATA);

        facebookLoadUserData();
        if(s_onFacebookAuthComplete != null)
        {
            s_onFacebookAuthComplete.Invoke(true);
            s_onFacebookAuthComplete = null;
        }
    }
    //---------------------------------------------------------------
    private void onFacebookAuthFailed()
    {
        if (s_onFacebookAuthComplete != null)
        {
            s_onFacebookAuthComplete.Invoke(false);
            s_onFacebookAuthComplete = null;
        }
    }
    //---------------------------------------------------------------
    private void onFacebookUserDataLoaded(FB_Result result)
    {
        // Either the failure flag or a non-empty error string counts as failure, and then no Gaia
        // link is attempted.
        if(result.IsFailed || !string.IsNullOrEmpty(result.Error))
        {
            if(s_onFacebookUserDataLoaded != null)
            {
                s_onFacebookUserDataLoaded.Invoke(false);
                s_onFacebookUserDataLoaded = null;
            }
            return;
        }

        // This only starts the link request. The success callback below fires without waiting for
        // the Gaia reply, which arrives later in onGaiaLinkFacebook.
        gaiaLinkFacebook();

        if (s_onFacebookUserDataLoaded != null)
        {
            s_onFacebookUserDataLoaded.Invoke(true);
            s_onFacebookUserDataLoaded = null;
        }
    }
    //---------------------------------------------------------------
    private void onFacebookFriendDataRequest(FB_Result result)
    {
        // Unsubscribes itself after the first result; facebookRequestFriendsData adds it back on
        // the next request.
        SPFacebook.OnFriendsDataRequestCompleteAction -= onFacebookFriendDataRequest;
    }
    //---------------------------------------------------------------
    private void onFacebookFriendDataLoaded(List<FB_UserInfo> p_friends)
    {
    }
    //---------------------------------------------------------------
    private void onFacebookInvitableFriendDataRequest(FB_Result result)
    {
        
    }
    //---------------------------------------------------------------
    private void onFacebookInvitableFriendDataLoaded(List<FB_UserInfo> p_invitableFriends)
    {
    }
    /////////////////////////////////////////////////////////////////////////////
    // Gaia Methods
    /////////////////////////////////////////////////////////////////////////////
    /*
     * Initializes gaia. Dispatch service, create new player etc..
     */
    public void initializeGaia()
    {
        //if we have internet and we have not been ordered to initialize before.. init !
        if (Globals.hasInternet() && !PluginManager.instance.isGaiaInitialized)
        {
            // Reached only when online and while isGaiaInitialized is false. The flag is set right
            // after, so the repeated calls from the sync, score and leaderboard methods do nothing
            // until something sets it false again. A new listener is stored in Globals and handed
            // to Gaia, and every registerCallback in this class goes through that shared instance.
            Gaia.initializeGaiaAccount();
            PluginManager.instance.isGaiaInitialized = true;
            Singleton<Globals>.instance.gaiaListener = new GaiaServiceListener();
            Gaia.setListener(Singleton<Globals>.instance.gaiaListener);
            Gaia.setNotificationEnabled(SaveHandler.instance.appSaveData.isNotifyEnabled);
        }
    }
    /*
     * Updates available gaia items. From Gaia's servers
     * NOTE::We're not using storegold or any other currency type. we're just using gems for purchase
     */
    public void updateIapItems()
    {
        // Has its own guard flag, so the shop is set up and the item list is requested once per
        // session.
        if(m_iapItemsInitialized) { return; }
        m_iapItemsInitialized = true;
        Singleton<Globals>.instance.gaiaListener.registerCallback("80", onGaiaItemListUpdate);
        Gaia.initializeShop(AltaRex.CarrierProvider.GOOGLEPLAY);
        Gaia.updateItemList();
    }
    /*
     * link facebook user to gaia. After syncing data
     */
    public void gaiaLinkFacebook()
    {
        // Clearing the lost-session flag here means a new link is the way out of the lost-session
        // state set by the score and leaderboard handlers.
        m_didLoseGaiaSession = false;
        if (Globals.hasInternet() && m_isGaiaInitialized)
        {
            Singleton<Globals>.instance.gaiaListener.registerCallback("21", onGaiaLinkFacebook);
            // Reads the Facebook user id, name and current access token. It runs from
            // onFacebookUserDataLoaded after a successful load, and the reply keyed "21" goes to
            // onGaiaLinkFacebook.
            Gaia.linkFacebook(SPFacebook.Instance.userInfo.Id, Facebook.Unity.AccessToken.CurrentAccessToken.TokenString, SPFacebook.Instance.userInfo.Name);
        }
    }
    /*
     * request invitable friends
     */
    public void gaiaRequestInvitableFriends()
    {
    }
    /*
     * submit gaia score (leader board array)
     */
    public void gaiaSubmitScore(int p_score, string p_leaderboardId, int p_sortingPriority)
    {
        // initializeGaia runs first, so a score can still be submitted if startup setup was
        // skipped for lack of internet. When offline, nothing is sent and
        // s_onGaiaSubmitScoreComplete is not invoked.
        initializeGaia();
        if (Globals.hasInternet() && m_isGaiaInitialized)
        {
            Singleton<Globals>.instance.gaiaListener.registerCallback("39", onGaiaSubmitScore);
            Gaia.submitScore(p_score, p_leaderboardId, p_sortingPriority);
        }
    }
    /*
     * request leader board scores
     */
    public void gaiaRequestLeaderboardScores(AltaRex.LeaderboardScope p_leaderboardScope, string p_leaderboardId, int p_leaderboardCount, bool p_willIncludeUser, int p_sortingOrder)
    {
        initializeGaia();
        if (Globals.hasInternet() && m_isGaiaInitialized)
        {
            // Global and social scopes register different ids and handlers, so one request of each
            // can be pending at once, and any other scope sends nothing. The bool reaches Gaia as
            // 0 or 1.
            if (p_leaderboardScope == AltaRex.LeaderboardScope.GLOBAL)
            {
                Singleton<Globals>.instance.gaiaListener.registerCallback("42", onGaiaRequestLeaderboardComplete);
                Gaia.requestGlobalScores(p_leaderboardId, p_leaderboardCount, System.Convert.ToInt32(p_willIncludeUser), p_sortingOrder);
            }
            else if (p_leaderboardScope == AltaRex.LeaderboardScope.SOCIAL)
            {
                Singleton<Globals>.instance.gaiaListener.registerCallback("41", onGaiaRequestSocialLeaderboardComplete);
                Gaia.requestSocialScores(p_leaderboardId, p_leaderboardCount, System.Convert.ToInt32(p_willIncludeUser), p_sortingOrder);
            }
        }
    }
    /*
     * Sync data to a cloud if we're linked to facebook
     */
    public void gaiaSyncUp()
    {
        initializeGaia();
        // An upload needs a Facebook link as well as an initialized Gaia.
        if (!m_isGaiaInitialized || !Singleton<Globals>.instance.isGaiaLinkedToFacebook) { return; }

        // The whole SaveData object graph is serialized with BinaryFormatter and sent as a Base64
        // string. saveDownloadedData reverses exactly these steps, so both sides must change
        // together.
        var bFormatter = new BinaryFormatter();
        var stream = new MemoryStream();

        bFormatter.Serialize(stream, SaveHandler.instance.saveData);
        byte[] bytes = stream.ToArray();
        string result = System.Convert.ToBase64String(bytes);

        if (PluginManager.instance.isGaiaInitialized)
        {
            Singleton<Globals>.instance.gaiaListener.registerCallback("60", onGaiaSyncUpComplete);
            Gaia.uploadSaveData(result);
        }
    }
    /*
     * Sync data from cloud to local if we're linked to facebook
     */
    public void gaiaSyncDown()
    {
        initializeGaia();
        if (Globals.hasInternet() && m_isGaiaInitialized)
        {
            // Both ids are registered before the download starts. A reply keyed "61" goes to
            // onGaiaSyncDownComplete, and one keyed "500" goes to onGaiaSyncCloudMessage.
            Gaia.getGaiaKey();
            Singleton<Globals>.instance.gaiaListener.registerCallback("61", onGaiaSyncDownComplete);
            Singleton<Globals>.instance.gaiaListener.registerCallback("500", onGaiaSyncCloudMessage);
            Gaia.downloadSaveData();
        }
    }
    /*
     * Check if there are any major/minor changes to the game (without valid version)
     * also checks if we have a forced/normal update waiting us from the server
     */
    public bool checkForUpdate()
    {
        // Take a server version "12". With local 0, it stores 12 and goes on to the forced-update
        // and server checks. With local 10, it stores 12, clears any forced update, asks for news
        // and returns at once. With local 12 or higher, nothing changes and it goes on. A
        // non-numeric value skips the comparison.
        string val = Gaia.getVersionCode();
        int localVersion = SaveHandler.instance.appSaveData.version;
        int currentVersion = 0;

        // Stays false only when the server version request below is sent; every other return sets
        // it before leaving.
        m_versionCheckDone = false;
        //check if current version is parseble to int
        if (int.TryParse(val, out currentVersion))
        {
            //if local version is not defined set local version
            if (localVersion == 0)
            {
                SaveHandler.instance.appSaveData.version = currentVersion;
                SaveHandler.instance.save(SaveHandler.SAVE_APPDATA);
            }
            //set local version to right value
            else if (localVersion < currentVersion)
            {
                // Clears any stored forced update, so the dialog stops appearing once the stored
                // version has risen.
                SaveHandler.instance.appSaveData.isForceUpdateDetected = false;

                SaveHandler.instance.appSaveData.version = currentVersion;
                SaveHandler.instance.save(SaveHandler.SAVE_APPDATA);

                /*
                 * ** update have been detected we dont have to sync down. update callbacks also initialized here**
                 * 
                 * these updates are special cases and not necessarry
                 */

                getNewsUpdate();
                m_versionCheckDone = true;
                return true;
            }
        }
        // The forced-update flag is persisted. Once onVersionCheck sets it, the dialog appears on
        // every start, even offline, until a higher version clears it.
        if (SaveHandler.instance.appSaveData.isForceUpdateDetected)
        {
            showForcedUpdateDialog();
            m_versionCheckDone = true;
            return true;
        }
        //initialize ondemand update
        if (Globals.hasInternet())
        {
            // Returns true while the reply is still pending, and isVersionCheckDone turns true
            // only when onVersionCheck runs. The method returns false only when there is no forced
            // update and no internet.
            Singleton<Globals>.instance.gaiaListener.registerCallback("67", onVersionCheck);
            Gaia.versionCheck(5);
            return true;
        }
        m_versionCheckDone = true;
        return false;
    }

    private void getNewsUpdate()
    {
        // News is requested only when online with Gaia set up; the reply keyed "68" goes to
        // onNewsCheck.
        if (!Globals.hasInternet() || !PluginManager.instance.isGaiaInitialized) { return; }
        Singleton<Globals>.instance.gaiaListener.registerCallback("68", onNewsCheck);
        GaiaClass.Hesperia.getInstance().newsCheck(5);
    }
    /****************Callbacks*********************/
    private bool onVersionCheck(string p_requestId, object p_result)
    {
        m_versionCheckDone = true;
        // Like the other handlers, it removes its key first, so the next request registers afresh.
        Singleton<Globals>.instance.gaiaListener.removeCallback("67");

        AltaRex.VersionData versionData = GaiaClass.Hesperia.getInstance().versiondata;
        // An empty URL means no forced update, and the flow moves on to the news check. A URL is
        // saved together with the persisted forced-update flag that checkForUpdate reads on later
        // starts.
        if (string.IsNullOrEmpty(versionData.m_urlLink))
        {
            getNewsUpdate();
        }
        else
        {
            SaveHandler.instance.appSaveData.updateUrl = versionData.m_urlLink;
            SaveHandler.instance.appSaveData.isForceUpdateDetected = true;
            SaveHandler.instance.save(SaveHandler.SAVE_APPDATA);

            showForcedUpdateDialog();
        }
        return true;
    }

    private void showForcedUpdateDialog()
    {
        MainGameManager.getInstance().showUpdate = true;
    }
   
    private bool onNewsCheck(string p_requestId, object p_result)
    {
        Singleton<Globals>.instance.gaiaListener.removeCallback("68");
        AltaRex.NewsData newsData = GaiaClass.Hesperia.getInstance().newsdata;

        //do not re-read messages
        if (SaveHandler.instance.appSaveData.seenNews == newsData.m_message) { return true; }

        // With seenNews "A" and message "B", B is shown and stored, so the next reply carrying "B"
        // returns early above. An empty message is neither shown nor stored.
        if(!string.IsNullOrEmpty(newsData.m_message))
        {
            MainGameManager.getInstance().newsMessage = newsData.m_message;
            SaveHandler.instance.appSaveData.seenNews = newsData.m_message;
            SaveHandler.instance.save(SaveHandler.SAVE_APPDATA);
        }
        return true;
    }

    private bool onGaiaItemListUpdate(string p_requestId, object p_result)
    {
        return true;
    }
    //---------------------------------------------------------------
    private bool onGaiaLinkFacebook(string p_requestId, object p_result)
    {
        // Marks the link before syncing, because gaiaSyncUp returns early unless linked and may
        // run later in this flow.
        Singleton<Globals>.instance.isGaiaLinkedToFacebook = true;
        Singleton<Globals>.instance.gaiaListener.removeCallback("21");

        // The download starts 0.3 seconds later through a coroutine rather than inside this
        // handler.
        StartCoroutine(delayedSyncDown());

        return true;
    }
    //---------------------------------------------------------------
    private IEnumerator delayedSyncDown()
    {  
        // Both delayed helpers run as coroutines on this MonoBehaviour, so they stop if it is
        // destroyed or its GameObject is deactivated before the wait ends.
        yield return new WaitForSeconds(0.3f);
        gaiaSyncDown();
    }
    //---------------------------------------------------------------
    private IEnumerator delayedSyncUp()
    {
        yield return new WaitForSeconds(0.3f);
        gaiaSyncUp();
    }
    //---------------------------------------------------------------
    private bool onGaiaInvitableFriendsLoaded(string p_requestId, object p_result)
    {
        return true;
    }
    //---------------------------------------------------------------
    private bool onGaiaSubmitScore(string p_requestId, object p_result)
    {
        Singleton<Globals>.instance.gaiaListener.removeCallback("39");

        /*
         *  This will check if our session is lost.
         *  We'll mark a variable to tell PlayPhaseManager to switch to a dialog state
         */
        if(string.CompareOrdinal(p_result.ToString(), "-300") == 0)
        {
            m_didLoseGaiaSession = true;
            return true;
        }

        // On a lost session, the result callback is not invoked and stays assigned for a later
        // request.
        if (s_onGaiaSubmitScoreComplete != null)
        {
            s_onGaiaSubmitScoreComplete.Invoke(true);
            s_onGaiaSubmitScoreComplete = null;
        }
        return true;
    }
    //---------------------------------------------------------------
    private bool onGaiaRequestLeaderboardComplete(string p_requestId, object p_result)
    {
        Singleton<Globals>.instance.gaiaListener.removeCallback("42");

        /*
         *  This will check if our session is lost.
         *  We'll mark a variable to tell PlayPhaseManager to switch to a dialog state
         */
        if (string.CompareOrdinal(p_result.ToString(), "-300") == 0)
        {
            m_didLoseGaiaSession = true;
            return true;
        }

        // Unlike the sync and auth callbacks, this one is not cleared after use. It receives
        // Gaia's stored global list rather than anything parsed from p_result.
        if (s_onGaiaRequestLeaderboardComplete != null)
        {
            s_onGaiaRequestLeaderboardComplete.Invoke(Gaia.getLeaderboardList(AltaRex.LeaderboardScope.GLOBAL));
        }
        return true;
    }
    //---------------------------------------------------------------
    private bool onGaiaRequestSocialLeaderboardComplete(string p_requestId, object p_result)
    {
        Singleton<Globals>.instance.gaiaListener.removeCallback("41");
        /*
         *  This will check if our session is lost.
         *  We'll mark a variable to tell PlayPhaseManager to switch to a dialog state
         */
        if (string.CompareOrdinal(p_result.ToString(), "-300") == 0)
        {
            m_didLoseGaiaSession = true;
            return true;
        }

        if (s_onGaiaRequestSocialLeaderboardComplete != null)
        {
            // Works like the global handler, but reads the social list and answers only the social
            // callback.
            s_onGaiaRequestSocialLeaderboardComplete.Invoke(Gaia.getLeaderboardList(AltaRex.LeaderboardScope.SOCIAL));
        }
        return true;
    }
    //---------------------------------------------------------------
    private bool onGaiaSyncUpComplete(string p_requestId, object p_result)
    {
        Singleton<Globals>.instance.gaiaListener.removeCallback("60");

        // The key is removed before the id check. A reply with a different id still ends this
        // registration and returns false, without clearing the linking flag.
        if (string.CompareOrdinal(p_requestId, "60") != 0) { return false; }

        m_isLinkingToGaia = false;
        if(s_onGaiaSyncUpComplete != null)
        {
            s_onGaiaSyncUpComplete.Invoke(true);
            s_onGaiaSyncUpComplete = null;
        }
        return true;
    }
    //---------------------------------------------------------------
    private bool onGaiaSyncDownComplete(string p_requestId, object p_result)
    {
        Singleton<Globals>.instance.gaiaListener.removeCallback("61");

        // Cases are checked in order. "-2000" reports failure and ends linking. "a" uploads the
        // local data without invoking the callback. 88 or more comma-separated fields are parsed
        // as old data and then uploaded. Any other non-empty string is restored by
        // saveDownloadedData, and an empty string goes straight to the success callback.
        string resultStr = p_result.ToString();
        //error -2000 - no state key
        if (string.CompareOrdinal(resultStr, "-2000") == 0)
        {
            if (s_onGaiaSyncDownComplete != null)
            {
                s_onGaiaSyncDownComplete.Invoke(false);
                s_onGaiaSyncDownComplete = null;
            }
            m_isLinkingToGaia = false;
            return true;
        }

        /*
         * No cloud data for this user. We're uploading local data to cloud
         */
        if (string.CompareOrdinal(resultStr, "a") == 0)
        {
            StartCoroutine(delayedSyncUp());
            return true;
        }

        //all comma ',' format is deprecated now
        if (!string.IsNullOrEmpty(resultStr))
        {
            string[] separatedData = resultStr.Split(',');
            if (separatedData.Length >= 88)
            {
                SaveHandler.instance.appSaveData.isTutorialEnabled = false;
                //parse for backwards compatibility
                SaveHandler.instance.parseOldCloudData(separatedData);
                // After parsing, it sends the local save back up in the Base64 form that
                // gaiaSyncUp produces.
                StartCoroutine(delayedSyncUp());
            }
            //live data
            else
            {
                saveDownloadedData(resultStr);
            }
        }

        if (s_onGaiaSyncDownComplete != null)
        {
            s_onGaiaSyncDownComplete.Invoke(true);
            s_onGaiaSyncDownComplete = null;
        }
        return true;
    }
    //---------------------------------------------------------------
    private bool onGaiaSyncCloudMessage(string p_requestId, object p_result)
    {
        string additionalData = p_result.ToString();
        Singleton<Globals>.instance.gaiaListener.removeCallback("500");

        //local is already used. no need to do another sync
        if(additionalData == "local") { return true; }

        // Any reply other than "local" is treated as a Base64 save and restored, and then the
        // sync-down callback reports success. "local" leaves both the save and the callback
        // untouched.
        saveDownloadedData(additionalData);

        if (s_onGaiaSyncDownComplete != null)
        {
            s_onGaiaSyncDownComplete.Invoke(true);
            s_onGaiaSyncDownComplete = null;
        }
        return true;
    }
    //---------------------------------------------------------------
    private void saveDownloadedData(string p_data)
    {
        // An invalid Base64 string, or a type refused by SaveDataBinder, throws before the copy,
        // so the local save data is left unchanged.
        var bytes = System.Convert.FromBase64String(p_data);
        var stream = new MemoryStream(bytes);
        var bFormatter = new BinaryFormatter();
        bFormatter.Binder = new SaveDataBinder();

        SaveHandler.SaveData saveData = (SaveHandler.SaveData)bFormatter.Deserialize(stream);
        SaveHandler.instance.saveData.copy(saveData);
        SaveHandler.instance.save(SaveHandler.SAVE_SAVEDATA);
        stream.Close();

        SessionData.instance.briefingSession.reset();
    }
    //---------------------------------------------------------------
    void onGaiaInvitableFriendsProfileImageLoaded(int type, int iterator, string facebookId, Texture2D texture)
    {
    }
    //---------------------------------------------------------------
    // A cloud save may hold only the types a SaveData is made of; any other type is refused before it is made
    private class SaveDataBinder : System.Runtime.Serialization.SerializationBinder
    {
        /// <summary>
        /// Every type reachable from a serialized SaveData, including the generic list and tuple
        /// types, must appear here. A field of any other type added to SaveData makes restore throw
        /// until that type is listed.
        /// </summary>
        static readonly System.Type[] s_saveTypes = { typeof(SaveHandler.SaveData), typeof(SaveHandler.SnoopyCostume), typeof(List<SaveHandler.SnoopyCostume>),
            typeof(Tuple<CostumeFragment, bool>), typeof(List<Tuple<CostumeFragment, bool>>), typeof(CostumeFragment), typeof(SnoopyCostumeType),
            typeof(Constants.TrophyTypeIds), typeof(Constants.MissionDifficultyIds) };

        public override System.Type BindToType(string p_assemblyName, string p_typeName)
        {
            // Type.GetType returns null for a name it cannot resolve, and null is not in the list,
            // so unknown types end in the same exception.
            System.Type type = System.Type.GetType(p_typeName + ", " + p_assemblyName);
            if (!s_saveTypes.Contains(type)) { throw new System.Runtime.Serialization.SerializationException("Not a save type: " + p_typeName); }
            return type;
        }
    }
}
