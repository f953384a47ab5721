using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using com.ixrovan.gaia;
using Tools.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The Gaia jobs as the game runs them, against the server stand-in that Host starts.
public class GaiaTests : IDisposable
{
	static readonly string s_serverUrl = Environment.GetEnvironmentVariable(GaiaServer.Server.URL_VAR);
	GaiaPlugin m_native;

	// Restarts Host's server on a free port of its own (other programs may hold the default one),
	// with p_serverData (the server's back-office data as JSON) if given.
	static void serve(string p_serverData = null)
	{
		Host.stop();
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Environment.SetEnvironmentVariable(GaiaServer.Server.URL_VAR, "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/");
		probe.Stop();
		string file = null;
		if (p_serverData != null)
		{
			file = Path.GetTempFileName();
			File.WriteAllText(file, p_serverData);
		}
		Environment.SetEnvironmentVariable(GaiaServer.Server.DATA_VAR, file);
		ServerState.fresh();
		Host.setup();
		Environment.SetEnvironmentVariable(GaiaServer.Server.DATA_VAR, null);
	}

	// The next test class's Host.setup starts a server with the default settings.
	public void Dispose()
	{
		Host.stop();
		Environment.SetEnvironmentVariable(GaiaServer.Server.URL_VAR, s_serverUrl);
		ServerState.fresh();
	}

	static string newDataDir() { return Path.Combine(Path.GetTempPath(), "gaia-" + Guid.NewGuid().ToString("N")); }

	static void until(Func<bool> p_done)
	{
		DateTime end = DateTime.UtcNow.AddSeconds(8);
		while (!p_done() && DateTime.UtcNow < end) Engine.step();
		Assert.True(p_done());
	}

	// Launches the game on the save folder p_dataDir, on device p_device, up to the main menu.
	void launch(string p_dataDir, string p_device = "phone-a")
	{
		World.reset();
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", p_dataDir);
		Host.setup();
		m_native = new GaiaPlugin(p_device);
		Engine.registerJavaClass(GaiaService.GAIA_JAVA_CLASS, m_native);
		Host.start();
		until(() => Object.FindObjectOfType<MainMenu>() != null);
		Engine.run(1f);
	}

	// The menu's Facebook button: log in, link the account to Gaia, then the cloud sync that follows.
	static void linkFacebook()
	{
		bool synced = false;
		PluginManager.s_onGaiaSyncUpComplete = p_ok => synced = p_ok;
		MainGameManager.getInstance().onSyncComplete = () => synced = true;
		Object.FindObjectOfType<MainMenu>().facebookButtonLogin();
		until(() => synced);
	}

	static bool popupShown<T>() where T : Component { return PopupManager.getInstance().getPopup<T>().gameObject.activeSelf; }

	[Fact]
	public void bootLogsInGetsAppKeysAndGrantsADailySpinFromServerDays()
	{
		serve("{\"flurryKey\":\"flurry-1\",\"appKeys\":{\"admob_video_key\":\"video-1\",\"fb_app_id\":\"fb-1\"}}");
		string dir = newDataDir();
		launch(dir);
		Assert.Matches("^[0-9a-f]{32}$", Gaia.sessionKey);
		Assert.Equal(Gaia.sessionKey, m_native.vars["0"]);
		Assert.Equal("video-1", Gaia.getAppKey(Gaia.AppKeyType.ADMOB_VIDEO_AD));
		Assert.Equal("fb-1", Gaia.getAppKey(Gaia.AppKeyType.FB_APP_ID));
		Assert.Equal("flurry-1", m_native.flurryKey);
		Assert.Equal(1, Gaia.getConsecutiveLogins());

		// The player comes back two server days after the first play, the first spin used.
		long serverSeconds = long.Parse(MainGameManager.getInstance().getServerTimeStamp()) / 10000;
		DateTime serverDay = ToolsUtils.convertFromUnixTimeStamp(serverSeconds).Date;
		SaveHandler.instance.appSaveData.firstPlayTimeStamp = serverDay.AddDays(-2).ToString();
		SaveHandler.instance.appSaveData.forcedSpinReward = false;
		SaveHandler.instance.saveData.inventorySpin = 0;
		SaveHandler.instance.save(SaveHandler.SAVE_BOTH);
		launch(dir);

		Assert.Equal(1, SaveHandler.instance.saveData.inventorySpin);
		Assert.Equal(2, SaveHandler.instance.appSaveData.spinCountDaysPassed);
		Assert.Equal(0, SaveHandler.instance.appSaveData.consecutiveDaysCount);
		Assert.True(popupShown<RewardPopup>());

		// A server with no app keys answers their list in three fields; the game still logs in.
		serve("{\"appKeys\":{}}");
		launch(newDataDir());
		Assert.Equal(Gaia.sessionKey, m_native.vars["0"]);
		Assert.Equal(string.Empty, Gaia.getAppKey(Gaia.AppKeyType.FB_APP_ID));
	}

	[Fact]
	public void menuShowsTheServersNewsOnceAfterTheVersionCheck()
	{
		serve("{\"newsMessage\":\"Night run & rally is live\"}");
		string dir = newDataDir();
		launch(dir);
		Assert.True(Singleton<PluginManager>.instance.isVersionCheckDone);
		Assert.False(MainGameManager.getInstance().showUpdate);
		Assert.True(popupShown<NewsPopup>());
		Assert.Equal("Night run & rally is live", PopupManager.getInstance().getPopup<NewsPopup>().setPopupMessage);

		launch(dir);
		Assert.True(Singleton<PluginManager>.instance.isVersionCheckDone);
		Assert.False(popupShown<NewsPopup>());
		Assert.Equal(string.Empty, MainGameManager.getInstance().newsMessage);
	}

	// Replies whose elements close with a tag of their own, or carry no attributes, are read once each.
	[Fact]
	public void repliesWithClosingTagsOrNoAttributesAreRead()
	{
		serve();
		launch(newDataDir());
		GaiaClass.Hesperia hesperia = GaiaClass.Hesperia.getInstance();
		hesperia.ProcessAsyncResult("68", "<news_detail message=\"Night run\"></news_detail>");
		Assert.Equal("Night run", hesperia.newsdata.m_message);
		hesperia.ProcessAsyncResult("68", "<news_detail/>");
		Assert.Equal("", hesperia.newsdata.m_message);
		hesperia.ProcessAsyncResult("67", "<update_details desc=\"New\" link=\"http://store.example/app\"></update_details>");
		Assert.Equal("http://store.example/app", hesperia.versiondata.m_urlLink);
		hesperia.ProcessAsyncResult("67", "<update_details/>");
		Assert.Equal("", hesperia.versiondata.m_urlLink);
		GaiaClass.Hephaestus.getInstance().ProcessAsyncResult(GaiaCalls.GaiaCall.FACEBOOK_GET_INVITABLES, "<invitables><invitable name=\"Ann\" token=\"t\" pic_square=\"\" id=\"1\"></invitable></invitables>");
		Assert.Single(Gaia.getInvitablesList());
	}

	// A run's results send its score; connecting Facebook there links the account to Gaia, and both
	// boards then show the run's score, the only one on a new server.
	[Fact]
	public void resultsConnectFacebookAndShowTheRunsScoreOnBothBoards()
	{
		serve();
		launch(newDataDir());
		MainMenu menu = Object.FindObjectOfType<MainMenu>();
		menu.disableTutorials();
		menu.play();
		ContinuePopup offer = null;
		for (int i = 0; i < 60 * 300 && (offer = Object.FindObjectOfType<ContinuePopup>()) == null; i++) Engine.step();
		offer.skip();
		Engine.step();
		Transform boards = Object.FindObjectOfType<DebriefingLeaderboards>().transform;
		Assert.True(GameObject.Find("FbLogin") != null);

		Singleton<PluginManager>.instance.facebookLogin();
		until(() => Singleton<Globals>.instance.isGaiaLinkedToFacebook && MainGameManager.getInstance().leaderboardSocialInfo.Count > 0);
		Engine.step();
		Assert.True(GameObject.Find("FbLogin") == null);
		string score = SessionData.instance.apSession.score.ToString();
		Assert.Equal(score, boards.Find("Fb/Score0").GetComponent<Text>().text);
		boards.Find("GlobalTab").GetComponent<Button>().onClick.Invoke();
		until(() => MainGameManager.getInstance().leaderboardGlobalInfo.Count > 0);
		Engine.step();
		Assert.Equal(1, Gaia.getRank(AltaRex.LeaderboardScope.GLOBAL));
		Assert.Equal(score, boards.Find("Global/Score0").GetComponent<Text>().text);
		Assert.Equal("--", boards.Find("Global/Score1").GetComponent<Text>().text);
		bool notified = false;
		boards.GetComponent<DebriefingLeaderboards>().requestLeaderboards(() => notified = true);
		until(() => notified);

		// Offline, requests wait on no reply; leaving the results leaves no handler on the gone boards.
		Environment.SetEnvironmentVariable("GAME_OFFLINE", "1");
		boards.GetComponent<DebriefingLeaderboards>().requestLeaderboards();
		boards.GetComponent<DebriefingLeaderboards>().requestLeaderboards();
		boards.Find("GlobalTab").GetComponent<Button>().onClick.Invoke();
		boards.Find("GlobalTab").GetComponent<Button>().onClick.Invoke();
		Environment.SetEnvironmentVariable("GAME_OFFLINE", null);
		Object.FindObjectOfType<DebriefingPopup>().homeButton();
		Engine.run(3f);
		Assert.Null(PluginManager.s_onGaiaRequestSocialLeaderboardComplete);
		Assert.Null(PluginManager.s_onGaiaRequestLeaderboardComplete);
	}

	[Fact]
	public void cloudSaveRestoresAnotherDevicesCoins()
	{
		serve();
		launch(newDataDir(), "phone-a");
		SaveHandler.instance.saveData.inventoryCoins = 4321;
		// A link answered with an error keeps the session, so the link that follows goes through.
		string session = Gaia.sessionKey;
		Assert.False(Gaia.linkFacebook("", "token", "name"));
		Assert.Equal(session, m_native.vars["0"]);
		linkFacebook();

		launch(newDataDir(), "phone-b");
		Assert.NotEqual(4321, SaveHandler.instance.saveData.inventoryCoins);
		linkFacebook();
		Assert.Equal(4321, SaveHandler.instance.saveData.inventoryCoins);
		SaveHandler.instance.load();
		Assert.Equal(4321, SaveHandler.instance.saveData.inventoryCoins);
	}

	[Fact]
	public void analyticsReachTheNativeLibraryAndThePlayAgainNotificationFollowsFocus()
	{
		serve();
		launch(newDataDir());
		Assert.Empty(m_native.events);
		Engine.sendApplicationFocus(false);
		Assert.Contains("002|EventName|AppStart|AppStart|1", m_native.events);
		Assert.Contains(m_native.events, e => e.StartsWith("002|EventName|AppInterrupt|"));
		string message = LocalizationManager.getInstance().getStringValue("notifycontent_001");
		Assert.NotEmpty(message);
		Assert.Equal((message, 2880), m_native.notifications[0]);

		Engine.sendApplicationFocus(true);
		Assert.False(m_native.notifications.ContainsKey(0));
		Assert.Contains(0, m_native.cancelledNotifications);

		Application.Quit();
		Assert.Contains("002|EventName|AppResume|AppResume|1", m_native.events);
		Assert.Contains("002|EventName|AppExit|AppExit|1", m_native.events);
		Assert.Equal((message, 2880), m_native.notifications[0]);
	}
}
