/*
 * Connects the game to a native Android layer and a remote service through small components that
 * each derive from GaiaService and keep the first instance to wake in a static field. Calls go one
 * of three ways: as pipe-joined command strings through androidJavaCall, as GaiaParam requests
 * answered at once by gaiaUrlCall and getUrlResult, or as coroutines started with
 * DoHttpRequestAsync. Each coroutine is given a request id, and each ProcessAsyncResult override
 * matches that same id when the reply comes back. Janus writes the shared Gaia.sessionKey, which
 * the other requests read, so its account setup has to run before them. Hesperia and Ricah parse
 * XML or pipe-split replies into fields that callers read afterwards, and Ichnaea holds events
 * until flush sends them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Security.Cryptography;

namespace GaiaClass
{
	// Hesperia: Update service calls. This include also the DLC download
	public class Hesperia : GaiaService 
	{
		//Services
		//60 = uploadSaveData
		//61 = downloadSaveData
		//62 = downloadDLC
		//63 = getDlcXml
		//65 = downloadUpdate
		//66 = updateCheck
		//67 = versionCheck
		//68 = newsCheck
		//Request
		//3 = Get DLC
		//4 = Version Check
		//5 = News Check
    
		//News Data.
		AltaRex.NewsData 		m_newsData 		= new AltaRex.NewsData();
		/// <summary>
		/// This field and the news field above start as fresh objects, so newsdata and versiondata
		/// return an empty object, not null, until a reply is parsed or a setter assigns a new
		/// value.
		/// </summary>
		AltaRex.VersionData 	m_versionData 	= new AltaRex.VersionData();
		
		//Files Dir
		string m_fileUpdateDir = string.Empty;
		
		static Hesperia s_instance = null;
		public static Hesperia getInstance()
		{
			return s_instance;
		}

		public void Awake()
		{
			// A later Hesperia does not replace the first one. getInstance keeps returning the
			// earliest one to wake, and it returns null before any Awake has run.
			if(s_instance == null)
			{
				s_instance = this;
			}
		}
		
		//UPLOAD SAVE DATA
		public void uploadSaveData(string p_dataBuffer)
		{
			// The buffer is added as it is, so "abc" becomes "60|abc". A pipe inside the buffer
			// adds extra fields to the command.
			string arguments = "60" + "|" + p_dataBuffer;
			string result = androidJavaCall(arguments);
		}
		
		//DOWNLOAD SAVE DATA
		public void downloadSaveData()
		{
			string arguments = "61" + "|" + "GetSaveDataFromCloud";
			string result = androidJavaCall(arguments);
		}
		
		//DOWNLOAD DLC FILES
		public void downloadDLC(int p_version, int p_useCustomPrompt)
		{
			// The update download runs first and blocks, and the directory string it returns
			// becomes the second field. For example, version 3 with prompt 1 gives "62|<dir>|1".
			string fileDir = downloadUpdate(p_version);
			string arguments = "62" + "|" + fileDir + "|" + p_useCustomPrompt;
			string result = androidJavaCall(arguments);
		}
		
		//GET DLC XML DATA
		public void getDlcXml()
		{
			GaiaParam service   = new GaiaParam();
			service.service		= "hesperia";
			service.request		= "3";
			service.flags		= string.Empty;
			service.sessionKey	= Gaia.sessionKey;
			
			// ProcessAsyncResult has no branch for id "63", so the DLC XML reply reaches
			// CallResponseCallback unchanged.
			StartCoroutine(DoHttpRequestAsync(service, "63", this));
		}
		
		//VERIFY VERSION
		public void versionCheck(int p_carrier)
		{
			GaiaParam service   = new GaiaParam();
			service.service		= "hesperia";
			service.request		= "4";
			// The flags join the native version code and the carrier number with a pipe, for
			// example "12|4".
			service.flags		= getVersionCode() + "|" + p_carrier;
			service.sessionKey	= Gaia.sessionKey;
			StartCoroutine(DoHttpRequestAsync(service, "67", this));
		}

		public string getVersionCode()
		{
			// The native side is asked again on every call. parseNewsXml passes the result to
			// int.Parse, so it must be numeric there.
			return androidCallStaticReturn("getVersionCode", new string[0]);
		}

		public override void ProcessAsyncResult (string p_requestID, string p_result)
		{
			if("67" == p_requestID)
			{
				if(ErrorHandler.isResponseValid(p_result))
				{
					// A bare ampersand would make XmlReader throw, so each one is escaped before
					// parsing. The callback receives the escaped text as well.
					p_result = p_result.Replace("&", "&amp;");
					// A reply of "0" skips parsing and keeps the previous versiondata, but it is
					// still passed to the callback.
					if(p_result != "0")
					{
						parseVersionXml(p_result);
					}
					CallResponseCallback("67", p_result);
				}
				else
				{
					// Replies that fail validation are replaced by GAIA_WEB_ERROR, so listeners
					// see one fixed error value instead of the reply text.
					CallResponseCallback("67", GaiaService.GAIA_WEB_ERROR);
				}
			}
			else if("68" == p_requestID)
			{
				if(ErrorHandler.isResponseValid(p_result))
				{
					// News replies are escaped the same way as version replies.
					p_result = p_result.Replace("&", "&amp;");
					if(p_result != "0")
					{
						parseNewsXml(p_result);
					}
					CallResponseCallback("68", p_result);
				}
				else
				{
					CallResponseCallback("68", GaiaService.GAIA_WEB_ERROR);
				}
			}
			else
			{
				// Every other id, including "63", is forwarded as received.
				CallResponseCallback(p_requestID, p_result);
			}
		}
		
		//VERIFY IF THERE IS A NEW NEWS
		public void newsCheck(int p_carrier)
		{
			GaiaParam service   = new GaiaParam();
			service.service		= "hesperia";
			service.request		= "5";
			service.flags		= getVersionCode() + "|" + p_carrier;
			service.sessionKey	= Gaia.sessionKey;
			// This builds the same flags as versionCheck and differs only in request "5" and id
			// "68", which routes the reply to parseNewsXml.
			StartCoroutine(DoHttpRequestAsync(service, "68", this));
		}
		
		//RETURNS THE DIRECTORY OF THE DOWNLOADED FILE
		public string downloadUpdate(int p_ver)
		{
			// The native call blocks, and whatever it returns is used by downloadDLC as the
			// directory of the download.
			string arguments = "65" + "|" + p_ver;
			
			string debug = androidJavaCall(arguments);
			return debug;
		}
		
		//OPEN THE MESSAGE FROM GAIA (FROM .JAVA)
		public void setCloudMessage(string p_msg)
		{
			CallResponseCallback("500", p_msg);
		}
		
		//FOR CHECKING FOR VERSION UPDATES AND NEWS BULLETIN
		public void updateCheck(int p_ver, int p_carrierId)
		{
			// Unlike the version and news checks, this goes through the native bridge and blocks.
			// Its reply goes to the callback under "66" without a validity check.
			string arguments = "66" + "|" + p_ver + "|" + p_carrierId;
			string temp = androidJavaCall(arguments);
			CallResponseCallback("66", temp);
		}
		
		//STORES THE EXTRACTED DIRECTORY
		public void onFileExtracted(string p_fileDir)
		{
			// The directory is stored through the fileDir property. m_fileUpdateDir stays empty
			// until this is called, and each call overwrites the previous value.
			fileDir = p_fileDir;
		}
		
		//RETURNS THE EXTRACTED DIRECTORY
		public string fileDir
		{
			get { return m_fileUpdateDir; }
			set { m_fileUpdateDir = value; }
		}

		public AltaRex.NewsData newsdata
		{
			get{return m_newsData;}
			set{m_newsData = value;}
		}

		public AltaRex.VersionData versiondata
		{
			get{return m_versionData;}
			set{m_versionData = value;}
		}
		
		private void parseNewsXml(string p_newsXml)
		{
			using(XmlReader reader = XmlReader.Create(new System.IO.StringReader(p_newsXml)))
			{
				// Every node is visited, and each news_detail start tag replaces newsdata, so when
				// there are several the last one wins.
				bool read = reader.Read();
				while(read)
				{
					// Only the start tag is read, and the reader then moves past it, as it may have
					// no attribute to move to.
					if(reader.Name == "news_detail" && reader.IsStartElement())
					{
						reader.MoveToFirstAttribute();
						string message = reader.Value;
						AltaRex.NewsData param = new AltaRex.NewsData();
						param.m_message = message;
						// The version stored with the message comes from the native version code,
						// not from the XML. int.Parse throws if that code is not numeric.
						param.m_version = int.Parse(getVersionCode());
						newsdata = param;
						read = reader.Read();
					}
					else
					{
						read = reader.Read();
					}
				}

			}
		}
		
		private void parseVersionXml(string p_versionXml)
		{
			using(XmlReader reader = XmlReader.Create(new System.IO.StringReader(p_versionXml)))
			{
				bool read = reader.Read();
				while(read)
				{
					// Attributes are read by position, not by name: the first is the description
					// and the second is the link. For example, <update_details a="Fixes" b="x"/>
					// gives "Fixes" and "x".
					if(reader.Name == "update_details" && reader.IsStartElement())
					{
						reader.MoveToFirstAttribute();
						string updateDescription = reader.Value; 
						// With only one attribute, MoveToNextAttribute returns false and the
						// reader stays on that attribute, so urlLink repeats the description.
						reader.MoveToNextAttribute();
						string urlLink = reader.Value;
						AltaRex.VersionData param = new AltaRex.VersionData();
						param.m_updateDescription = updateDescription;
						param.m_urlLink = urlLink;
						versiondata = param;
						read = reader.Read();
					}
					else
					{
						read = reader.Read();
					}
				}
				
			}
		}

		public void openNativeURL(string p_url)
		{
			// The URL follows "1000|" as it is, so any pipe inside it adds extra fields to the
			// command.
			string arguments = "1000" + "|" + p_url;
			string result = androidJavaCall(arguments);
		}

	}

	public class Hestia : GaiaService
	{
		static Hestia s_instance = null;
		public static Hestia getInstance()
		{
			return s_instance;
		}

		private void Awake()
		{
			if(s_instance == null)
			{
				s_instance = this;
			}
		}

		//Different type of Transactions
		//70 	= VOUCHER 

		public string getPrizeFromVoucherCode(string p_voucherCode)
		{
			string result = string.Empty;
			string arguments = "70" + "|" + p_voucherCode;
			
			// The voucher code goes through the native bridge and blocks, and the reply is
			// returned as it is. Ricah.claimVoucherCode uses the same number "70" for its HTTP
			// route.
			result = androidJavaCall(arguments);
			return result;
		}
	}
	
	public class Ichnaea : GaiaService
	{
		
		//Services
		//100 = logEvent
		string 	m_logEvents		= string.Empty;
		
		static Ichnaea s_instance = null;
		public static Ichnaea getInstance()
		{
			return s_instance;
		}

		private void Awake()
		{
			if(s_instance == null)
			{
				s_instance = this;
			}
		}

		//LOG EVENT
		public void logEvent(string p_eventName, string p_eventArgs)
		{
			// Entries are "name|args" joined by semicolons, with no separator before the first.
			// For example, logEvent("a","1") then logEvent("b","2") gives "a|1;b|2".
			if(m_logEvents != string.Empty) { m_logEvents += ";"; }
			string id = p_eventName + "|" + p_eventArgs;
			m_logEvents += id;
		}
		
		//FLUSH
		public void flush()
		{
			// The whole batch is sent as one "100" command. The buffer is cleared afterwards
			// whether or not anything was sent, and events logged after the last flush stay only
			// in memory.
			if(m_logEvents != string.Empty)
			{
				string arguments = "100" + "|" + m_logEvents;
				string result = androidJavaCall(arguments);
			}
			m_logEvents = string.Empty;
		}

	}
	
	public class Janus : GaiaService
	{
		
		//Request
		// 0 = login
		// 1 = link Facebook
		// 2 = get login info
		// 6 = application keys
		// 7 = server time
		// 8 = encryption
		
		int m_lastLoggedIn;
		int m_consecutiveLogins;
		
		static Janus s_instance = null;
		public static Janus getInstance()
		{
			return s_instance;
		}
		
		private void Awake()
		{
			if(null == s_instance)
			{
				s_instance = this;
			}

			// Of the Awake methods here, only this one calls androidJavaInitialize. It runs for
			// every Janus that wakes, including ones that do not become the instance.
			androidJavaInitialize();
		}

		
		//INITIALIZE GAIA ACCOUNT ()
		public void initializeGaiaAccount()
		{
			GaiaParam service   = new GaiaParam();
			service.service		= "janus";
			service.request		= "0";
			// The login request carries the device and app ids with an empty session key, and its
			// immediate reply is stored as Gaia.sessionKey as it is.
			service.flags		= DeviceId + "|" + AppId;
			service.sessionKey	= string.Empty;
			
			gaiaUrlCall(service);
			Gaia.sessionKey = getUrlResult();
			
			var keys		= getApplicationKeyList();
			// A null key list ends setup here, after the session key is already set but before the
			// native slots, the tracking start and the login info request.
			if(keys == null) return;
			
			Gaia.gaiaKey	= keys[0];
			Gaia.flurryKey 	= keys[1];
			Gaia.appKeys	= keys[3];
			
			// The session key and the three keys go to native slots "0", "2", "3" and "4".
			// linkFacebook writes slots "0" and "1" later.
			androidCallStatic("setVarValue", new string[] { "0", Gaia.sessionKey });
			androidCallStatic("setVarValue", new string[] { "2", Gaia.gaiaKey });
			androidCallStatic("setVarValue", new string[] { "3", Gaia.flurryKey });
			androidCallStatic("setVarValue", new string[] { "4", Gaia.appKeys });
			
			// The tracking start call is made only when the second key is not empty.
			if(Gaia.flurryKey.Length > 0)
			{
				androidCallStatic("startFlurry", new string[] { Gaia.flurryKey });
			}
			
			// This comes last, so request "2" carries the session key stored above.
			retrieveLoginInfo();
		}

		public string[] getApplicationKeyList()
		{
			string value = requestApplicationKeys();
			string[] s1	 = value.Split(new string[] { "|" }, System.StringSplitOptions.None);
			
			int total = s1.Length;
			if(total < 3) return null;
			
			// The third field must equal the number of pipe-separated fields, counting itself.
			// "a|b|5|c|d" passes, "a|b|4|c|d" returns null, and a value that is not a number makes
			// int.Parse throw. Slot 2 is this count, so callers take keys only from slots 0, 1 and
			// 3.
			int keylength = int.Parse(s1[2]);
			if(total != keylength)
			{
				return null;
			}
			
			// The second split stops at four parts, so slot 3 keeps any later pipes, e.g. "c|d"; a
			// reply of three fields has no app keys, and slot 3 is then empty.
			string[] apps = value.Split(new string[] { "|" }, 4, System.StringSplitOptions.None);
			if(apps.Length < 4) apps = new string[] { apps[0], apps[1], apps[2], string.Empty };
			
			return apps;
		}
		
		
		
		public string getGaiaKey()
		{
			// This refreshes the same static keys and native slots as initializeGaiaAccount, but
			// not the session key slot or the tracking start. It returns the first key, or
			// GAIA_WEB_ERROR when the list is rejected.
			string[] apps = getApplicationKeyList();
			if(apps == null) return GaiaService.GAIA_WEB_ERROR;
			Gaia.gaiaKey = apps[0];
			Gaia.flurryKey = apps[1];
			Gaia.appKeys = apps[3];
			androidCallStatic("setVarValue", new string[] { "2", Gaia.gaiaKey });
			androidCallStatic("setVarValue", new string[] { "3", Gaia.flurryKey });
			androidCallStatic("setVarValue", new string[] { "4", Gaia.appKeys });
			return apps[0];
		}
		
		//ENCRYPT
		public string encrypt(string p_url)
		{
			GaiaParam service   = new GaiaParam();
			service.service		= "janus";
			service.request		= "8";
			// The URL is sent as the flags, and the immediate reply is returned without
			// validation.
			service.flags		= p_url;
			service.sessionKey	= Gaia.sessionKey;
			
			gaiaUrlCall(service);
			
			string result 		= getUrlResult();
			return result;
		}
		
		//FACEBOOK LINKED
		public bool linkFacebook(string p_fbId, string p_fbAccessToken, string p_fbName)
		{
			GaiaParam service   = new GaiaParam();
			service.service		= "janus";
			service.request		= "1";
			
			// need to replace name w space with the value %20, otherwise gaia will get terminated.
			p_fbName = p_fbName.Replace(" ", "%20");
			
			service.flags		= p_fbId + "|" + p_fbAccessToken + "|" + p_fbName;
			service.sessionKey	= Gaia.sessionKey;

			gaiaUrlCall(service);
			
			string result 		= getUrlResult();
			// Only a valid reply replaces the session key; an error reply leaves the current one.
			if(ErrorHandler.isResponseValid(result)) Gaia.sessionKey = result;
			
			// Slot "0" gets the current session key and slot "1" the id even when linking failed,
			// so the id is stored whatever the result.
			androidCallStatic("setVarValue", new string[] { "0", Gaia.sessionKey });
			androidCallStatic("setVarValue", new string[] { "1", p_fbId });
			
			if(ErrorHandler.isResponseValid(result)) 
			{
				// On success the login counters are reset and requested again for the new key, and
				// the new key is reported under "21".
				retrieveLoginInfo();
				CallResponseCallback("21", Gaia.sessionKey);
				return true;
			}
			
			return false;
		}
		
		//SERVER TIME
		public string getServerTime()
		{
			GaiaParam service   = new GaiaParam();
			service.service		= "janus";
			service.request		= "7";
			service.flags		= "";
			service.sessionKey	= Gaia.sessionKey;
			
			gaiaUrlCall(service);
			
			string result 		= getUrlResult();
			
			return result;
		}


		//OVERRIDE GET APP ID
		public override string getAppId()
		{
			string arguments = "26|AppId";
			string result = androidJavaCall(arguments);
			return result;
		}

		private string requestApplicationKeys()
		{
			GaiaParam service   = new GaiaParam();
			service.service		= "janus";
			service.request		= "6";
			service.flags		= "5";
			service.sessionKey	= Gaia.sessionKey;
			
			gaiaUrlCall(service);
			// The reply comes back at once and is split by getApplicationKeyList.
			string result = getUrlResult();
			return result;
		}
		
		//INTERNAL FUNCTIONS
		private void retrieveLoginInfo()
		{
			// The counters are zeroed before the request starts, so they read 0 until the
			// "RetrieveInfo" reply is parsed.
			consecutiveLogins = 0;
			lastLoggedIn = 0;
			
			GaiaParam service   = new GaiaParam();
			service.service		= "janus";
			service.request		= "2";
			service.flags		= string.Empty;
			service.sessionKey	= Gaia.sessionKey;
			
			StartCoroutine(DoHttpRequestAsync(service, "RetrieveInfo", this));
		}

		public int consecutiveLogins
		{
			get{return m_consecutiveLogins;}
			set{m_consecutiveLogins = value;}
		}
		
		public int lastLoggedIn
		{
			get{return m_lastLoggedIn;}
			set{m_lastLoggedIn = value;}
		}
		
		private void parseLoginInfo(string p_xml)
		{
			using(XmlReader reader = XmlReader.Create(new System.IO.StringReader(p_xml)))
			{
				reader.Read();
				
				// If no session element exists, ReadToFollowing leaves the reader at the end, the
				// name check fails, and both counters stay 0.
				reader.ReadToFollowing("session");
				if(reader.Name == "session")
				{
					reader.MoveToFirstAttribute();
					// Attributes are read by position: the first is skipped, the second is the
					// login count and the third the last login value. For example, x="k" y="5"
					// z="170" gives 5 and 170.
					reader.MoveToNextAttribute();
					string key1 = reader.Value;
					
					consecutiveLogins = int.Parse(key1);
					
					reader.MoveToNextAttribute();
					string key2 = reader.Value;
					
					lastLoggedIn = int.Parse(key2);
				}
				else
				{
					reader.Read();
				}
			}
		}

		public override void ProcessAsyncResult (string p_requestID, string p_result)
		{
			if("RetrieveInfo" == p_requestID)
			{
				// The login info reply is only parsed and is not forwarded to
				// CallResponseCallback; every other id is forwarded.
				parseLoginInfo(p_result);
			}
			else
			{
				CallResponseCallback(p_requestID, p_result);
			}
		}
	}


}





public class PushNotification : GaiaService
{
	static PushNotification s_instance = null;
	public static PushNotification getInstance()
	{
		return s_instance;
	}
	
	public void Awake()
	{
		if(s_instance == null)
		{
			s_instance = this;
		}
	}
	//SEND NOTIFICATION
	public void sendNotification(int p_id, string p_message, int p_minutes)
	{
		// For example, id 7, "Hi" and 30 give "120|7|Hi|30". A pipe inside the message shifts the
		// minutes field.
		string arguments = "120" + "|" + p_id + "|" + p_message+ "|" + p_minutes;
		string result = androidJavaCall(arguments);
	}
	//CANCEL NOTIFICATION
	public void cancelNotification(int p_id)
	{
		string arguments = "121" + "|" + p_id;
		string result = androidJavaCall(arguments);
	}
	//NOTIFICATION SETTINGS (0 or 1)
	public void setNotificationEnabled(bool p_isEnabled)
	{
		string arguments = "122" + "|" + (p_isEnabled ? "1" : "0");
		string result = androidJavaCall(arguments);
	}

}

namespace GaiaClass
{
	
	public class Ricah : GaiaService
	{

		//Services
		//81	= BUY_ITEM
		//80    = UPDATE_ITEMS

		private string 	m_carrierName;
		/// <summary>
		/// The carrier stays NULL and the status PURCHASE_FAILED until initializeShop and
		/// setPurchaseStatus run. m_carrierName stays null until a listed carrier is set.
		/// </summary>
		private AltaRex.CarrierProvider m_carrierId = AltaRex.CarrierProvider.NULL;
		private AltaRex.PurchaseStatus m_purchaseStatus = AltaRex.PurchaseStatus.PURCHASE_FAILED;
		private List<AltaRex.ItemData> m_listOfItems = new List<AltaRex.ItemData>();
		private string m_voucherStatus 	= string.Empty;
		private string m_voucherType 	= string.Empty;
		private int m_voucherAmount   	= 0;

		static Ricah m_instance = null;
		public static Ricah getInstance()
		{
			return m_instance;
		}

		public void Awake()
		{
			if(m_instance == null)
			{
				m_instance = this;
			}
		}

		public string voucherStatus
		{
			get{return m_voucherStatus;}
			set{m_voucherStatus = value;}
		}

		public string voucherType
		{
			get{return m_voucherType;}
			set{m_voucherType = value;}
		}

		public int voucherAmount
		{
			get{return m_voucherAmount;}
			set{m_voucherAmount = value;}
		}

		//INITIALIZE SHOP
		public void initializeShop(AltaRex.CarrierProvider p_carrier)
		{
			m_carrierId 	= p_carrier;
			switch(m_carrierId)
			{
				// Two carriers share one provider name and both Google Play values share another.
				// An unlisted carrier keeps the earlier name.
				case AltaRex.CarrierProvider.DUNIA 		: m_carrierName = "com.ixrovan.gaia.provider.DuniaProvider"; break;
				case AltaRex.CarrierProvider.TELKOMSEL	: m_carrierName = "com.ixrovan.gaia.provider.PlayphoneProvider"; break;
				case AltaRex.CarrierProvider.SINGTEL		: m_carrierName = "com.ixrovan.gaia.provider.PlayphoneProvider"; break;
				case AltaRex.CarrierProvider.GOOGLEPLAY 		:
				case AltaRex.CarrierProvider.GOOGLEPLAY_JP: m_carrierName = "com.ixrovan.gaia.provider.GooglePlayProvider"; break;
				case AltaRex.CarrierProvider.AIS			: m_carrierName = "com.ixrovan.gaia.provider.AisProvider"; break;
			}
		}

		public AltaRex.PurchaseStatus getPurchaseStatus()
		{
			return m_purchaseStatus;
		}
		
		//BUY ITEM
		public void buyItem(string p_itemId)
		{
			// A null carrier name adds nothing to the concatenation, leaving that field empty, for
			// example "81|12||0".
			string arguments = "81" + "|" + p_itemId + "|" + m_carrierName + "|" + (int)m_carrierId;
			string result = androidJavaCall(arguments);
		}
		
		//UPDATE ITEM LIST
		public void updateItemList()
		{
			GaiaParam service   = new GaiaParam();
			service.service		= "ricah";
			service.request		= "0";
			// Adding the number to an empty string turns the carrier number into the flags text.
			service.flags		= string.Empty + (int)m_carrierId;
			service.sessionKey	= Gaia.sessionKey;
			
			StartCoroutine(DoHttpRequestAsync(service, "80", this));
		}
		
		//CLAIM VOUCHER CODE
		public void claimVoucherCode(string p_voucherCode)
		{
			GaiaParam service   = new GaiaParam();
			service.service		= "ricah";
			service.request		= "3";
			service.flags		= p_voucherCode;
			service.sessionKey	= Gaia.sessionKey;
			
			StartCoroutine(DoHttpRequestAsync(service, "70", this));
		}
		
		//ON RESPONSE
		public override void ProcessAsyncResult (string p_requestID, string p_result)
		{
			if("80" == p_requestID)
			{
				parseItemList(p_result);
			}
			else if("70" == p_requestID)
			{
				// The split is limited to three parts, so later pipes stay in the amount field.
				// "ok|gem|50" sets "ok", "gem" and 50. With fewer than three parts the old voucher
				// values are kept, and an amount that is not a number makes int.Parse throw.
				var results = p_result.Split(new string[] {"|"}, 3, System.StringSplitOptions.None);
				if(results.Length == 3)
				{
					voucherStatus = results[0];
					voucherType = results[1];
					voucherAmount = int.Parse(results[2]);
				}
			}
			
			// Every reply reaches the callback after the state is updated, so listeners can
			// already read the item list or the voucher fields.
			CallResponseCallback(p_requestID, p_result);
		}
		
		public void setPurchaseStatus(string p_msg)
		{
			// The number is cast to the enum without a range check before Gaia.iapCallback
			// receives it.
			int status = int.Parse(p_msg);
			m_purchaseStatus = (AltaRex.PurchaseStatus)status;
			Gaia.iapCallback(m_purchaseStatus);
		}
		
		public List<AltaRex.ItemData> getItemList()
		{
			// This returns the live list, which parseItemList clears and refills in place, so any
			// held reference sees each new parse.
			return m_listOfItems;
		}
		
		private void parseItemList(string p_itemsXml)
		{
			// The list is cleared before parsing, so if parsing throws partway it keeps only the
			// items added so far.
			m_listOfItems.Clear();
			using(XmlReader reader = XmlReader.Create(new System.IO.StringReader(p_itemsXml)))
			{
				bool read = reader.Read();
				while(read)
				{
					// For each item, the first attribute is parsed as the numeric id, the next
					// name element gives the name and the element after it gives the price. For
					// example, <item id="5"><name>Sword</name><price>99</price></item> gives 5,
					// "Sword" and "99".
					if(reader.Name == "item" && reader.IsStartElement())
					{
						var param = new AltaRex.ItemData();
						reader.MoveToFirstAttribute();
						string id = reader.Value;
						int itemId = int.Parse(id);
						param.itemId = itemId;
						
						reader.ReadToFollowing("name");
						string itemName = reader.ReadElementContentAsString();
						param.itemName = itemName;

						// After the name is read, the reader is past it. MoveToContent skips
						// whitespace to the next element, whose text becomes the price whatever
						// its tag. The loop then checks the node after the price without calling
						// Read again.
						reader.MoveToContent();
						string itemPrice = reader.ReadElementContentAsString();
						param.itemPrice = itemPrice;
						
						m_listOfItems.Add(param);
					}
					else
					{
						// Nodes other than an item start tag are simply passed over.
						read = reader.Read();
					}
				}
			}
		}

	}

}
