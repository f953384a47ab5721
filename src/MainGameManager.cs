using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using Tools.SNS;

/// <summary>
/// Persistent manager: runs the boot (strings, audio, plugins with Gaia, version check), loads the
/// scenes by SCENE and keeps the state the scenes share.
/// </summary>
public class MainGameManager : MonoBehaviour
{
	private const string MAIN_MENU_SCENE_NAME	= "MainMenuScene";
	private const string AP_SCENE_NAME			= "APScene";
	private const string TUTORIAL_SCENE_NAME	= "TutorialScene";

	private static MainGameManager s_instance = null;
	public static MainGameManager getInstance()
	{
		return s_instance;
	}

	[SerializeField]
	private Sprite m_mainMenuTerrainSprite = null;

	private SCENE m_scene = SCENE.MAIN_MENU;
	private Action m_onLoadingComplete;
	private Action m_onSyncComplete;
	private Action<bool> m_onFacebookLogginCallback;
	private bool m_pluginSettingsLoaded = false;
	private bool m_fbLoggedIn = false;
	private bool m_showRewardPopup = false;
	private bool m_showUpdate = false;
	private string m_newsMessage = string.Empty;
	private List<LeaderboardInfo> m_leaderboardGlobalInfo = new List<LeaderboardInfo>();
	private List<LeaderboardInfo> m_leaderboardSocialInfo = new List<LeaderboardInfo>();

	public SCENE scene								{ get { return m_scene; } set { m_scene = value; } }
	public Action onLoadingComplete					{ get { return m_onLoadingComplete; } set { m_onLoadingComplete = value; } }
	public Action onSyncComplete					{ get { return m_onSyncComplete; } set { m_onSyncComplete = value; } }
	public Action<bool> onFacebookLogginCallback	{ get { return m_onFacebookLogginCallback; } set { m_onFacebookLogginCallback = value; } }
	public bool pluginSettingsLoaded				{ get { return m_pluginSettingsLoaded; } }
	public bool fbLoggedIn							{ get { return m_fbLoggedIn; } }
	public bool showRewardPopup						{ get { return m_showRewardPopup; } set { m_showRewardPopup = value; } }
	public bool showUpdate							{ get { return m_showUpdate; } set { m_showUpdate = value; } }
	public string newsMessage						{ get { return m_newsMessage; } set { m_newsMessage = value; } }
	public Sprite mainMenuTerrainSprite				{ get { return m_mainMenuTerrainSprite; } }
	public List<LeaderboardInfo> leaderboardGlobalInfo	{ get { return m_leaderboardGlobalInfo; } }
	public List<LeaderboardInfo> leaderboardSocialInfo	{ get { return m_leaderboardSocialInfo; } }

	/// <summary>
	/// Keeps the first instance across scene loads and destroys any later duplicate object.
	/// </summary>
	private void Awake()
	{
		if (null == s_instance)
		{
			s_instance = this;
			DontDestroyOnLoad(this);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	private void Start()
	{
		StartCoroutine(boot());
	}

	/// <summary>
	/// Loading is complete once the strings are read; the splash then waits for the version check.
	/// </summary>
	private IEnumerator boot()
	{
		LocalizationManager.getInstance().load();
		AudioManager.getInstance().loadAudioManager();

		SingletonAsset<PluginSettings>.instance.initializePlugins();
		m_pluginSettingsLoaded = true;

		Singleton<PluginManager>.instance.checkForUpdate();

		while (!LocalizationManager.getInstance().isLoaded)
		{
			yield return null;
		}

		Log.info("Loading complete.");
		if (null != m_onLoadingComplete)
		{
			m_onLoadingComplete();
		}
	}

	public void loadScene(SCENE p_scene, LoadSceneMode p_mode = LoadSceneMode.Single)
	{
		m_scene = p_scene;
		SceneManager.LoadScene(getSceneName(p_scene), p_mode);
	}

	public AsyncOperation loadSceneAsync(SCENE p_scene, LoadSceneMode p_mode = LoadSceneMode.Single)
	{
		m_scene = p_scene;
		return SceneManager.LoadSceneAsync(getSceneName(p_scene), p_mode);
	}

	/// <summary>
	/// Server time in 1/10000 s since the Unix epoch, or GAIA_WEB_ERROR while Gaia cannot tell it.
	/// </summary>
	public string getServerTimeStamp()
	{
		if (!Globals.hasInternet() || !Singleton<PluginManager>.instance.isGaiaInitialized)
		{
			return GaiaService.GAIA_WEB_ERROR;
		}

		string serverTime = Gaia.getServerTime();
		if (string.IsNullOrEmpty(serverTime) || !ErrorHandler.isResponseValid(serverTime))
		{
			return GaiaService.GAIA_WEB_ERROR;
		}
		return serverTime;
	}

	/// <summary>
	/// Logs in to Facebook, then tells onFacebookLogginCallback whether the login button should
	/// show (true when the login failed). The sync down that follows the link fires onSyncComplete.
	/// </summary>
	public IEnumerator facebookLogIn()
	{
		bool done = false;
		PluginManager.s_onFacebookAuthComplete = (p_loggedIn) => { m_fbLoggedIn = p_loggedIn; done = true; };
		PluginManager.s_onGaiaSyncDownComplete = onGaiaSyncDownComplete;
		Singleton<PluginManager>.instance.facebookLogin();
		SnsManager.registerCallback(SnsEventId.ON_LOGOUT_FINISHED, onFacebookLogout);

		while (!done)
		{
			yield return null;
		}

		if (null != m_onFacebookLogginCallback)
		{
			m_onFacebookLogginCallback(!m_fbLoggedIn);
		}
	}

	/// <summary>
	/// A logout (PluginManager.facebookLogout) clears the flag and shows the login button again.
	/// </summary>
	private void onFacebookLogout()
	{
		m_fbLoggedIn = false;
		if (null != m_onFacebookLogginCallback)
		{
			m_onFacebookLogginCallback(true);
		}
	}

	private void onGaiaSyncDownComplete(bool p_success)
	{
		if (p_success && null != m_onSyncComplete)
		{
			m_onSyncComplete();
		}
	}

	private static string getSceneName(SCENE p_scene)
	{
		switch (p_scene)
		{
			case SCENE.AP:
				return AP_SCENE_NAME;
			case SCENE.TUTORIAL:
				return TUTORIAL_SCENE_NAME;
			default:
				return MAIN_MENU_SCENE_NAME;
		}
	}
}
