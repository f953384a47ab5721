/*
 * Defines the string request IDs that tag each Gaia request and its matching response, plus a
 * second set of numeric keys for stored values.
 */
using UnityEngine;

namespace GaiaCalls{
public class GaiaCall
{
    public const string INITIALIZE_ACCOUNT                      = "20";				//	InitializeGaiaAccount
    public const string FACEBOOK_GAIA_LINK                      = "21";				//	LinkFacebook 
    public const string FACEBOOK_CHECK_LINK                     = "22";				//	IsFacebookLinked
    public const string GAIA_GET_LOGIN_DAYS                     = "23";				//	GetLoginDays
    public const string GAIA_GET_LAST_LOGIN                     = "24";				//	GetLastLogin
    public const string GET_SERVER_TIME                         = "25";				//	GetServerTime
    public const string GET_APP_ID                              = "26";				//	GetAppID
    public const string GET_GAIA_KEY                            = "27";				//	GetGaiaKey
    public const string SUBMIT_SCORES                           = "39";				//	SubmitScore
    public const string GET_SOCIAL_LEADERBOARDS                 = "41";				//	LoadSocialLeaderboardData
    public const string GET_GLOBAL_LEADERBOARDS                 = "42";				//	LoadGlobalLeaderboardData
    /// <summary>
    /// Hephaestus uses this ID both to tag its invitables request and to decide which response to
    /// parse as invitables XML.
    /// </summary>
    public const string FACEBOOK_GET_INVITABLES                 = "40";				//	facebook.get_invitable_friends
    public const string FACEBOOK_GET_INVITED_LIST               = "43";
    /// <summary>
    /// Gaia.uploadSaveData also reports this ID to the listener directly, right after starting the
    /// upload.
    /// </summary>
    public const string UPLOAD_DATA                             = "60";				//	UploadData
    public const string DOWNLOAD_DATA                           = "61";				//	DownloadData
    public const string UPDATE_DOWNLOAD                         = "62";				//  Download DLC File Only
    public const string UPDATE_GET_XML                          = "63";				//  Download DLC & XML
    public const string DOWNLOAD_UPDATE                         = "65";				// 	DownloadUpdate
    public const string UPDATE_CHECK                            = "66";				//	UpdateCheck
    public const string VERSION_CHECK                           = "67";				//	VersionCheck
    public const string NEWS_CHECK                              = "68";				//	NewsCheck
    public const string GET_VOUCHER_CODE_PRIZE                  = "70";				//  ClaimVoucherCode
    /// <summary>
    /// Gaia.receiveNativeMessage compares this value as a string against the first five characters
    /// of a native message with their leading zeros trimmed. For example, "00080" followed by a
    /// payload becomes "80" and goes to the shop module, while any other code goes to the listener.
    /// An all-zero prefix becomes "0".
    /// </summary>
    public const string GAIA_IAP_UPDATE_ITEMLIST                = "80";				// 	Update ItemList
    public const string GAIA_IAP_BUY_ITEM                       = "81";				// 	BuyItem
    public const string LOG_EVENT                               = "100";				//	logEvents
    public const string SEND_LOCAL_NOTIFICATION                 = "120";				//  sendNotifications
    public const string CANCEL_LOCAL_NOTIFICATION               = "121";				//	cancelNotifications
	public const string ENABLE_NOTIFICATIONS					= "122";
    public const string CLOUD_MESSAGE                           = "500";
    /// <summary>
    /// Because the native prefix is read as five characters, a code reached that way can have at
    /// most five digits. "1000" arrives as "01000".
    /// </summary>
    public const string OPEN_URL                                = "1000";
}

/// <summary>
/// These keys form their own numbering starting at "0", separate from the request IDs above.
/// </summary>
public class GaiaVars{
    public const string SESSION_KEY                             = "0";				//  sessionKey
    public const string FACEBOOK_ID                             = "1";				//	facebook_id
    public const string GAIA_KEY                                = "2";				//	gaiaKey
    public const string FLURRY_KEY                              = "3";				//	flurryKey
    public const string APP_KEYS                                = "4";				//	flags
}

}
