using UnityEngine;
using System.Collections.Generic;

//! Gaia interface
/*!
   This is the most basic form of interface to communicate with Gaia Module. <br/> 
   Gaia connects to Social Networking, Ranking, Gaming Status, and other utilities required by games. <br/>
   Please refer to documentation to understand how you can use this effectively.
 */
public class Gaia : Singleton< Gaia > {

    // Global leaderboard scores image loaded delegate
    public static event System.Action< int, int, string, Texture2D > OnGlobalLeaderboardsImageLoaded = delegate {
    };

    // Social leaderboard scores image loaded delegate
    public static event System.Action< int, int, string, Texture2D > OnSocialLeaderboardsImageLoaded = delegate {
    };
    
    // Invitable friends image loaded delegate
    public static event System.Action< int, int, string, Texture2D > OnFriendInvitablesImageLoaded = delegate {
    };
    
    // AppKeys
    public enum AppKeyType
    {
        NONE = -1,
        ADMOB_BANNER_AD,
        ADMOB_INTERST_AD,
        ADMOB_VIDEO_AD,
        ADFURI_BANNER_AD,
        ADFURI_INTERST_AD,
        ADFURI_VIDEO_AD,        
        FB_APP_ID,
        FB_SECRET,
        COUNT
    }
    /// <summary>
    /// Entry i is the key name for AppKeyType value i. Adding an enum member needs a matching
    /// string at the same position.
    /// </summary>
    private static readonly string[] AppKeyTypeString = {
        "admob_banner_key","admob_interstitial","admob_video_key",
        "adfurikun_banner","adfurikun_interstitial","adfurikun_video",
        "fb_app_id","fb_app_secret"
    };
    
    /// <summary>
    /// There is a single listener for all replies. Setting a new one replaces the old one, and with
    /// none set, replies are dropped.
    /// </summary>
    private static IGaiaServiceListener s_listener = null;												///!< the native listener for global functions
    private static   string m_sessionKey = string.Empty;												///!< SessionKey
    private static   string m_gaiaKey = string.Empty;													///!< GaiaKey
    private static   string m_flurryKey = string.Empty;													///!< Flurry Key
    private static   string m_appKeys = string.Empty;													///!< AppKeys
    private static bool m_debugMode = false;															///!< Debug Mode
    private bool m_subscribed = false;
   
    public static void setListener(IGaiaServiceListener p_listener)
    {
        s_listener = p_listener;
    }

    /// <summary>
    /// Awake runs the base setup first, and Start then runs the full override that creates and
    /// wires the modules.
    /// </summary>
    void Start()
    {
        initialize();
    }

    public void Awake()
    {
        base.initialize();
    }
    
    public void OnApplicationQuit()
    {
        base.dispose();
    }
    public static string sessionKey
    {        
        get
        {
            return m_sessionKey;
        }
        
        set
        {
            m_sessionKey = value;
        }
    }

    public static string gaiaKey
    {
        get
        {
            return m_gaiaKey;
        }
        
        set
        {
            m_gaiaKey = value;
        }
    }
    
    public static string flurryKey
    {
        get
        {
            return m_flurryKey;
        }
        
        set
        {
            m_flurryKey = value;
        }
    }
    
    public static string appKeys
    {
        get
        {
            return m_appKeys;
        }
        
        set
        {
            m_appKeys = value;
        }
    }
    
    public static bool debugMode
    {
        get
        {
            return m_debugMode;
        }

        set
        {
            m_debugMode = value;
        }
    }
    
    /*!
    This is the initializer for Gaia. It initializes all the modules of Gaia.
    It is advised you do not call this directly yourself. It is primarily used by the Gaia prefab
    or unity game object.
     */
    public override void initialize()
    {
        // Each module is added only when the prefab does not already carry one, so repeated
        // initialisation never creates duplicates.
        base.initialize();
        if (GetComponent(typeof(Agon)) == null)
        {
            gameObject.AddComponent<Agon>();
        }
        if (GetComponent(typeof(GaiaClass.Janus)) == null)
        {
            gameObject.AddComponent<GaiaClass.Janus>();
        }
        if (GetComponent(typeof(GaiaClass.Hephaestus)) == null)
        {
            gameObject.AddComponent<GaiaClass.Hephaestus>();
        }
        if (GetComponent(typeof(GaiaClass.Hesperia)) == null)
        {
            gameObject.AddComponent<GaiaClass.Hesperia>();
        }
        if (GetComponent(typeof(GaiaClass.Ichnaea)) == null)
        {
            gameObject.AddComponent<GaiaClass.Ichnaea>();
        }
        if (GetComponent(typeof(GaiaClass.Ricah)) == null)
        {
            gameObject.AddComponent<GaiaClass.Ricah>();
        }
        if (GetComponent(typeof(PushNotification)) == null)
        {
            gameObject.AddComponent<PushNotification>();
        }

        // AddComponent runs Awake at once, so the module instances exist by the time these
        // subscriptions are made. They are made once, however often initialize is called.
        if (m_subscribed)
        {
            return;
        }
        m_subscribed = true;
        Agon.getInstance().onRequestComplete += responseCallback;
        GaiaClass.Janus.getInstance().onRequestComplete += responseCallback;
        GaiaClass.Hephaestus.getInstance().onRequestComplete += responseCallback;
        GaiaClass.Hesperia.getInstance().onRequestComplete += responseCallback;
        GaiaClass.Ichnaea.getInstance().onRequestComplete += responseCallback;
        GaiaClass.Ricah.getInstance().onRequestComplete += responseCallback;
        PushNotification.getInstance().onRequestComplete += responseCallback;
    }
    //!\group GaiaClass.Janus \{
	/*!
	\brief Janus API for Gaia.

	These are the functions used for connecting to GAIA server.
	*/
    public static void initializeGaiaAccount()
    {
        GaiaClass.Janus.getInstance().initializeGaiaAccount();
    }

    public static bool linkFacebook(string p_fbId, string p_fbAccessToken, string p_fbName)
    {
        bool result = GaiaClass.Janus.getInstance().linkFacebook(p_fbId, p_fbAccessToken, p_fbName);
        return result;
    }

    public static int getConsecutiveLogins()
    {
        int result = GaiaClass.Janus.getInstance().consecutiveLogins;
        return result;
    }

    public static int getLastLoggedIn()
    {
        int result = GaiaClass.Janus.getInstance().lastLoggedIn;
        return result;
    }
    
    public static string getServerTime()
    {        
        string result = GaiaClass.Janus.getInstance().getServerTime();
        return result;
    }
    
    public static string getAppId()
    {
        string result = GaiaClass.Janus.getInstance().getAppId();
        return result;
    }
    
    public static string getGaiaKey()
    {
        string result = GaiaClass.Janus.getInstance().getGaiaKey();
        return result;
    }
    
    /// <summary>
    /// appKeys holds pipe-separated name/value pairs. For example,
    /// "fb_app_id|123|admob_video_key|abc" maps FB_APP_ID to "123". An unknown type, a missing name
    /// or an empty string gives string.Empty.
    /// </summary>
    public static string getAppKey(AppKeyType p_type)
    {
        string result = string.Empty;
        
        // NONE and COUNT are bounds, not real keys, and indexing AppKeyTypeString with them would
        // go out of range.
        if(p_type <= AppKeyType.NONE  || p_type >= AppKeyType.COUNT)
        {
            return result;
        }
        
        string[] appKeyData = appKeys.Split('|');
        Dictionary<string, string> appKeyList = new Dictionary<string, string>();
        for(int ctr=0; ctr<appKeyData.Length; ctr+=2)
        {
            // An odd trailing token has no value and is dropped. For example, "a|1|b" yields only
            // a=1.
            if( ctr >= appKeyData.Length || ctr+1 >= appKeyData.Length)
            {
                break;
            }
            // Dictionary.Add throws if the same key name appears twice in appKeys.
            appKeyList.Add(appKeyData[ctr], appKeyData[ctr+1]);
        }
        
        // AppKeyTypeString is indexed by the enum ordinal, so its entries must stay in the same
        // order as AppKeyType between NONE and COUNT.
        if(appKeyList.ContainsKey(AppKeyTypeString[(int)p_type]))
        {
            appKeyList.TryGetValue(AppKeyTypeString[(int)p_type], out result);
        }
        
        return result;
    }
    //! \}

	//!\group GaiaClass.Agon \{

	//! Agon API
	/*!
	  \brief Agon API for Gaia.

	  These are the functions used for Leaderboards.
	  */

    public static void requestGlobalScores(string p_leaderboardId, int p_leaderboardCount, int p_isUserIncluded, int p_sortingOrder)
    {
        Agon.getInstance().requestGlobalScores(p_leaderboardId, p_leaderboardCount, p_isUserIncluded, p_sortingOrder);

        // Removing before adding keeps exactly one subscription however many times scores are
        // requested.
        Agon.getInstance().OnProfileImageLoaded -= globalLeaderboardsImageLoaded;
        Agon.getInstance().OnProfileImageLoaded += globalLeaderboardsImageLoaded;
    }

    // Request to GAIA server to get social leaderboard scores
    public static void requestSocialScores(string p_leaderboardId, int p_leaderboardCount, int p_isUserIncluded, int p_sortingOrder)
    {
        Agon.getInstance().requestSocialScores(p_leaderboardId, p_leaderboardCount, p_isUserIncluded, p_sortingOrder);
        
        // Global and social forwarding both hang off the same Agon event, so each one is kept to a
        // single subscription.
        Agon.getInstance().OnProfileImageLoaded -= socialLeaderboardsImageLoaded;
        Agon.getInstance().OnProfileImageLoaded += socialLeaderboardsImageLoaded;
    }
    
    public static void submitScore(int p_score, string p_leaderboardId, int p_userHighScore)
    {
        Agon.getInstance().submitScore(p_score, p_leaderboardId, p_userHighScore);
    }

    public static int getRank(AltaRex.LeaderboardScope p_scope)
    {
        // Any scope other than SOCIAL or GLOBAL returns 0.
        int result = 0;
        if(p_scope == AltaRex.LeaderboardScope.SOCIAL)
        {
            result = Agon.getInstance().socialRank;
        }
        else if(p_scope == AltaRex.LeaderboardScope.GLOBAL)
        {
            result = Agon.getInstance().globalRank;
        }
        return result;
    }
    
    public static List<AltaRex.LeaderboardData> getLeaderboardList(AltaRex.LeaderboardScope p_scope)
    {
        List<AltaRex.LeaderboardData> result = Agon.getInstance().getLeaderboardList(p_scope);
        return result;
    }
    
    private static void globalLeaderboardsImageLoaded(int p_type, int p_iterator, string p_facebookId, Texture2D p_texture)
    {
        Gaia.OnGlobalLeaderboardsImageLoaded(p_type, p_iterator, p_facebookId, p_texture);
    }
    
    private static void socialLeaderboardsImageLoaded(int p_type, int p_iterator, string p_facebookId, Texture2D p_texture)
    {
        Gaia.OnSocialLeaderboardsImageLoaded(p_type, p_iterator, p_facebookId, p_texture);
    }
    
    public static void clearAllLeaderboards()
    {
        Agon.getInstance().clearAllLeaderboards();
    }
    //! \}

	//!\group GaiaClass.Hephaestus \{
	/*!
	  \brief Hephaestus API for Gaia.

	  These are the functions used for friend invitation social networking.
	  */
    
    // Request to GAIA server to get friends that haven't download the game yet
    public static void requestFriendInvitables(int p_count)
    {
        GaiaClass.Hephaestus.getInstance().requestFriendInvitables(p_count);
        
        // The handler is re-attached on each request without stacking, so one image load raises
        // OnFriendInvitablesImageLoaded once.
        GaiaClass.Hephaestus.getInstance().OnProfileImageLoaded -= friendInvitablesImageLoaded;
        GaiaClass.Hephaestus.getInstance().OnProfileImageLoaded += friendInvitablesImageLoaded;
    }
    
    // Get the friend invitable list
    public static List< AltaRex.FriendInvitableData > getInvitablesList()
    {
        List< AltaRex.FriendInvitableData > result = GaiaClass.Hephaestus.getInstance().getInvitableFriends();
        return result;
    }
    
    private static void friendInvitablesImageLoaded(int p_type, int p_iterator, string p_facebookId, Texture2D p_texture)
    {
        Gaia.OnFriendInvitablesImageLoaded(p_type, p_iterator, p_facebookId, p_texture);
    }
    //! \}
    
	//!\group GaiaClass.Hesperia \{
	/*! 
	\brief Hesperia API for Gaia.

	These are the functions for download and version management.
	
	*/

	/*!
	This function uploads the saved data to the Gaia servers.
	*/
    public static void uploadSaveData(string p_dataBuffer)
    {
        GaiaClass.Hesperia.getInstance().uploadSaveData(p_dataBuffer);
        
        // The listener is told about UPLOAD_DATA as soon as the upload has been started, not when
        // the server has answered.
        if(s_listener != null)
        {
            s_listener.onResponse(GaiaCalls.GaiaCall.UPLOAD_DATA, "UploadSaveData");
        }
    }


	/*!
	This function downloads the saved data from the Gaia servers.

	For cross-platform gaming one can download the saved data from the 
	Gaia servers.
	*/
    public static void downloadSaveData()
    {
        GaiaClass.Hesperia.getInstance().downloadSaveData();
    }

    public static void versionCheck(int p_carrier)
    {
        GaiaClass.Hesperia.getInstance().versionCheck(p_carrier);
    }
    public static void newsCheck(int p_carrier)
    {
        GaiaClass.Hesperia.getInstance().newsCheck(p_carrier);
    }

    public static string getVersionCode()
    {
        return GaiaClass.Hesperia.getInstance().getVersionCode();
    }

    public static void downloadDLC(int p_version, int p_useCustomPrompt)
    {
        GaiaClass.Hesperia.getInstance().downloadDLC(p_version, p_useCustomPrompt);
    }

    public static void getDlcXml()
    {
        GaiaClass.Hesperia.getInstance().getDlcXml();
    }
    
    public static string downloadUpdate(int p_ver)
    {
    	string apkPath = GaiaClass.Hesperia.getInstance().downloadUpdate(p_ver);
        return apkPath;
    }

    public static void updateCheck(int p_ver, int p_carrier)
    {
        GaiaClass.Hesperia.getInstance().updateCheck(p_ver, p_carrier);
    }

    public static AltaRex.NewsData getNewsData()
    {
        AltaRex.NewsData data = GaiaClass.Hesperia.getInstance().newsdata;
        return data;
    }

    public static string getFilesDir()
    {
        string dir = GaiaClass.Hesperia.getInstance().fileDir;
        return dir;
    }
    //! \}
    
	//!\group GaiaClass.Ricah \{

	//! Ricah API
    /*!
        \brief Ricah API for Gaia.

    These are functions for IAP. <br/>
    Every Purchase done in the game (whether premium or consumables) <br/>
    should be verified through Gaia. <br/>
    This makes sure the purchase was valid, and no hackers were involved. <br/>
     */

    /*!
    	Initializes the shop of the game by connecting with the Gaia shop technologies.
    	\param p_carrier
    	     <table>
    	     <tr>
    	       <th>Integer value</th>
    	       <th>Directory to Provider Class</th>
    	     </tr>
    	     <tr>
    	       <td>0</td>
    	       <td>com.ixrovan.gaia.provider.PlayphoneProvider</td>
    	     </tr>
    	     <tr>
    	       <td>1</td>
    	       <td>com.ixrovan.gaia.provider.DuniaProvider</td>
    	     </tr>
    	     <tr>
    	       <td>2</td>
    	       <td>com.ixrovan.gaia.provider.GooglePlayProvider</td>
    	     </tr>
    	     <tr>
    	       <td>3</td>
    	       <td>com.ixrovan.gaia.provider.AisProvider</td>
    	     </tr>
    	     </table>
    **/

    public static void initializeShop(AltaRex.CarrierProvider p_carrier)
    {
        GaiaClass.Ricah.getInstance().initializeShop(p_carrier);
    }

    // Request GAIA server to buy item
    public static void buyItem(string p_itemId)
    {
        GaiaClass.Ricah.getInstance().buyItem(p_itemId);
    }

    // Request GAIA server to get latest shop item list
    public static void updateItemList()
    {
        GaiaClass.Ricah.getInstance().updateItemList();
    }

    // get the cached item list
    public static List<AltaRex.ItemData> getItemList()
    {
        List<AltaRex.ItemData> returnData = GaiaClass.Ricah.getInstance().getItemList();

        return returnData;
    }

    public static AltaRex.PurchaseStatus getPurchaseStatus()
    {
        AltaRex.PurchaseStatus result = GaiaClass.Ricah.getInstance().getPurchaseStatus();
        return result;
    }

    public static void claimVoucherCode(string p_voucherCode)
    {
        GaiaClass.Ricah.getInstance().claimVoucherCode(p_voucherCode);
    }

    public static string getVoucherStatus()
    {
        return GaiaClass.Ricah.getInstance().voucherStatus;
    }

    public static string getVoucherType()
    {
        return GaiaClass.Ricah.getInstance().voucherType;
    }

    public static int getVoucherAmount()
    {
        return GaiaClass.Ricah.getInstance().voucherAmount;
    }
    //! \}

	//! Ichanaea API
	/*!
	\brief Ichnaea API for Gaia.

	These are the functions used for logging events and flushing to GAIA server.
	*/


	/*!

	 \param p_event
	 		This is the first character that specifies what the analytics is for. For example G means game events and M for menu events.
	 \param p_args
	 		Every analytic has its own parameters. Use the table below as a guide. Separate each value with ":" (colon). For example -> LEVEL:1 which is the LEVEL_INFO analytics.
	<table>
	  <tr>
		<th>p_event value</th>
	    <th>Analytics</th>
	    <th>Value </th>
	  </tr>
	  <tr>
	    <td>V</td>
	    <td>VERSION_INFO</td>
	    <td></td>
	  </tr>
	  <tr>
	    <td>S</td>
	    <td>START_GAME</td>
	    <td></td>
	  </tr>
	  <tr>
	    <td>R</td>
	    <td>RESUME_GAME</td>
	    <td></td>
	  </tr>
	  <tr>
	    <td>G</td>
	    <td>ABORT_GAME
	    <td></td>
	  </tr>
	  <tr>
	    <td>G</td>
	    <td>FINISH_GAME</td>
	    <td></td>
	  </tr>
	  <tr>
	    <td>G</td>
	    <td>LEVEL_INFO</td>
	    <td>LEVEL</td>
	  </tr>
	  <tr>
	    <td>G</td>
	    <td>PLANET_SELECTION</td>
	    <td>WORLD</td>
	  </tr>
	  <tr>
	    <td>G</td>
	    <td>PLAY_STAGE</td>
	    <td>WORLD : LEVEL : START / (FINISH/RETRY/ABORT/ADVENTURE)</td>
	  </tr>
	  <tr>
	    <td>G</td>
	    <td>MISSION_COMPLETE</td>
	    <td>MISSION(1,2,3)</td>
	  </tr>
	  <tr>
	    <td>G</td>
	    <td>STAGE_RESULT_KO</td>
	    <td>WORLD : LEVEL : NUMBER_OF_KO</td>
	  </tr>
	  <tr>
	    <td>M</td>
	    <td>BUY_STAR</td>
	    <td></td>
	  </tr>
	  <tr>
	    <td>M</td>
	    <td>CLICK_SHARE_GAIA</td>
	    <td></td>
	  </tr>
	  <tr>
	    <td>M</td>
	    <td>CLICK_EMBLEM</td>
	    <td></td>
	  </tr>
	  <tr>
	    <td>M</td>
	    <td>CLICK_LEADERBOARD</td>
	    <td></td>
	  </tr>
	</table>
	*/
	public static void logEvents(string p_event, string p_args)
	{
		GaiaClass.Ichnaea.getInstance().logEvent(p_event,p_args);
	}

    public static void flushEvents()
    {
        GaiaClass.Ichnaea.getInstance().flush();
    }
    //! \}

    public static void sendNotification(int p_id, string p_message, int p_minutes)
    {
        PushNotification.getInstance().sendNotification(p_id, p_message, p_minutes);
    }

    public static void cancelNotification(int p_id)
    {
        PushNotification.getInstance().cancelNotification(p_id);
    }
	
	public static void setNotificationEnabled(bool p_isEnabled) {
		PushNotification.getInstance().setNotificationEnabled(p_isEnabled);
	}

    public void receiveNativeMessage(string p_message)
    {
        // Native replies begin with a five-digit, zero-padded request code followed by the
        // payload. For example, "00080<xml>" gives the code "80" and the payload "<xml>". A
        // message shorter than five characters makes Substring throw.
        string returncode = p_message.Substring(0, 5).TrimStart('0');
        // An all-zero prefix such as "00000" trims to an empty string, so it is mapped back to "0"
        // to keep the code non-empty.
        if (string.Empty == returncode)
        {
            returncode = "0";
        }

        string result = p_message.Length > 5 ? p_message.Substring(5, p_message.Length - 5) : string.Empty;

        // Item-list replies go to Ricah first so it can process the payload. Every other code is
        // forwarded straight to the listener.
        if (GaiaCalls.GaiaCall.GAIA_IAP_UPDATE_ITEMLIST == returncode)
        {
            GaiaClass.Ricah.getInstance().ProcessAsyncResult(returncode, result);
        }
        else
        {
            responseCallback(returncode, result);
        }
    }

    /// <summary>
    /// This is the single exit point for all module replies. It is also subscribed to each module's
    /// onRequestComplete in initialize, so module results and native results reach the listener in
    /// the same form.
    /// </summary>
    private void responseCallback(string p_requestID, string p_result) 
    {
		if (s_listener != null)
		{
			s_listener.onResponse(p_requestID, p_result);
		}
    }

    /// <summary>
    /// A purchase result is dropped if no listener has been set.
    /// </summary>
    public static void iapCallback(AltaRex.PurchaseStatus p_status)
    {
        if (s_listener != null)
        {
            s_listener.onIapResult(p_status);
        }
    }
    
    public static void openNativeURL(string p_url)
    {
        GaiaClass.Hesperia.getInstance().openNativeURL(p_url);
    }
}
