// Ads and social jobs from a fresh launch, through the game's popups, PluginManager and the Tools layer.
using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using Tools.Advertisement;
using Tools.Advertisement.Admob;
using Tools.SNS;
using Tools.SNS.Facebook;
using Tools.Utils;
using UnityEngine.Advertisements;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class AdsSocialTests
{
	static MainMenu boot()
	{
		Environment.SetEnvironmentVariable("GAME_OFFLINE", null);
		MainMenu menu = MenuTests.boot();
		Engine.run(1f);
		return menu;
	}

	static T popup<T>() where T : Component { return PopupManager.getInstance().getPopup<T>(); }

	// Plays a run without the tutorial until the hero falls and the continue offer comes up.
	static ContinuePopup runUntilContinue(MainMenu p_menu)
	{
		p_menu.disableTutorials();
		p_menu.play();
		for (int i = 0; i < 60 * 300 && Object.FindObjectOfType<ContinuePopup>() == null; i++) Engine.step();
		Assert.True(popup<ContinuePopup>().gameObject.activeSelf);
		return popup<ContinuePopup>();
	}

	static DebriefingPopup results(MainMenu p_menu)
	{
		runUntilContinue(p_menu).skip();
		Engine.step();
		Assert.True(popup<DebriefingPopup>().gameObject.activeSelf);
		return popup<DebriefingPopup>();
	}

	static void offline(bool p_offline) { Environment.SetEnvironmentVariable("GAME_OFFLINE", p_offline ? "1" : null); }

	// Offline, no ad can show: the mission stays and no spin is given.
	[Fact]
	public void missionSkipAdSkipsNothingOffline()
	{
		boot();
		MenuTests.openGarage(1);
		MissionPopup missions = Object.FindObjectOfType<MissionPopup>();
		offline(true);
		Mission second = MissionHandler.getInstance().getCurrentMissionList()[1];
		missions.skipMissionMission2();
		Engine.run(2f);
		offline(false);
		Assert.Equal(second, MissionHandler.getInstance().getCurrentMissionList()[1]);
	}

	[Fact]
	public void extraSpinAdGivesNoSpinOffline()
	{
		boot();
		offline(true);
		GameObject.Find("SpinAdButton").GetComponent<Button>().onClick.Invoke();
		Engine.run(2f);
		offline(false);
		Assert.Equal(1, SaveHandler.instance.saveData.inventorySpin);
		Assert.True(SaveHandler.instance.appSaveData.spinAdAvailable);
	}

	[Fact]
	public void bannerHidesOnPlayAndInterstitialShowsAfterResultsHome()
	{
		MainMenu menu = boot();
		Assert.True(Singleton<PluginManager>.instance.isBannerAdReady());
		Assert.True(AdsManager.isBannerVisible());
		DebriefingPopup debriefing = results(menu);
		Assert.False(AdsManager.isBannerVisible());

		Assert.True(Singleton<PluginManager>.instance.isInterstitialAdsReady());
		debriefing.homeButton();
		Assert.False(Singleton<PluginManager>.instance.isInterstitialAdsReady());
		Engine.run(3f);
		Assert.NotNull(Object.FindObjectOfType<MainMenu>());
		Assert.True(Singleton<PluginManager>.instance.isInterstitialAdsReady());
	}

	[Fact]
	public void facebookLoginShowsProfileAndLogoutEndsTheSession()
	{
		MainMenu menu = boot();
		menu.facebookButtonLogin();
		Engine.run(2f);
		Assert.True(SnsManager.isLoggedIn());
		Assert.True(MainGameManager.getInstance().fbLoggedIn);
		Assert.Equal(SPFacebook.Instance.UserId, SaveHandler.instance.appSaveData.facebookID);
		Assert.True(Object.FindObjectOfType<FBProfilePicture>().gameObject.activeSelf);

		Singleton<PluginManager>.instance.facebookLogout();
		Assert.False(SnsManager.isLoggedIn());
		Assert.False(Singleton<PluginManager>.instance.isGaiaLinkedToFacebook());
	}

	[Fact]
	public void resultsShareTheScoreOnFacebookAndTwitter()
	{
		DebriefingPopup debriefing = results(boot());
		string fbPost = null, tweet = null;
		SPFacebook.OnPostingCompleteAction += (r) => fbPost = r.RawData;
		SPTwitter.Instance.OnPostingCompleteAction += (r) => tweet = r.data;

		debriefing.fbShare();
		Engine.run(2f);
		Assert.Null(fbPost);
		debriefing.fbShare();
		Engine.run(1f);
		Assert.Contains("postId", fbPost);

		debriefing.onTwitterShare();
		Engine.run(2f);
		Assert.Contains("km!", tweet);
	}

	// A skipped video with no skip callback leaves no showing flag behind to misroute the next
	// interstitial's result, and a skipped interstitial still ends as finished.
	[Fact]
	public void unityAdsSkipEndsTheAdItWasShowing()
	{
		boot();
		AdsManager.setAdProvider(AdProviderId.AD_PROVIDER_UNITYADS);
		bool videoFinished = false;
		int interstitials = 0;
		Advertisement.nextResult = ShowResult.Skipped;
		AdsManager.showVideo();
		Engine.run(2f);
		AdsManager.registerCallback(AdsEventIds.ON_VIDEO_FINISHED, () => videoFinished = true);
		AdsManager.registerCallback(AdsEventIds.ON_INTERSTITIAL_FINISHED, () => interstitials++);
		AdsManager.showInterstitial();
		Engine.run(2f);
		Assert.False(videoFinished);
		AdsManager.registerCallback(AdsEventIds.ON_INTERSTITIAL_FINISHED, () => interstitials++);
		Advertisement.nextResult = ShowResult.Skipped;
		AdsManager.showInterstitial();
		Engine.run(2f);
		Assert.Equal(2, interstitials);
	}

	// A banner loaded again while one is shown ends its fetch, so it can be hidden and shown again.
	[Fact]
	public void admobBannerLoadedAgainWhileShownCanBeShownAgain()
	{
		boot();
		AdsManager.setAdProvider(AdProviderId.AD_PROVIDER_ADMOB);
		AdsManager.loadBanner();
		Engine.run(1f);
		Singleton<PluginManager>.instance.hideBannerAd();
		Singleton<PluginManager>.instance.showBannerAd();
		Assert.True(AdsManager.isBannerVisible());
	}

	// With only rewarded video enabled AdMob still initializes; a shown video is used up, and
	// showing again before a new one loads fails.
	[Fact]
	public void admobVideoOnlyInitializesAndAShownVideoIsUsedUp()
	{
		World.reset();
		AdsAdmob admob = new AdsAdmob();
		admob.isBannerEnabled(false);
		admob.isInterstitialEnabled(false);
		Parameters args = new Parameters();
		args.addString("ANDROID_REWARD_BASE_ID_STR", "video-unit");
		admob.initialize(args);
		Engine.run(0.2f);
		admob.update(0f);
		Assert.True(admob.isInitialized());
		bool failed = false;
		admob.loadVideo(null);
		Engine.run(1f);
		admob.registerCallback(AdsEventIds.ON_VIDEO_FAILED, () => failed = true);
		admob.showVideo(null);
		Assert.False(failed);
		Assert.False(admob.isVideoReady(null));
		admob.showVideo(null);
		Assert.True(failed);
		admob.shutdown();
	}

	// Facebook counts as initialized only once the plugin is; an image is published once; a
	// shutdown provider initialized again has user data to fill.
	[Fact]
	public void facebookProviderWaitsForThePluginAndPostsAnImageOnce()
	{
		World.reset();
		Parameters args = new Parameters();
		SnsFacebook facebook = new SnsFacebook();
		facebook.initialize(args);
		Engine.run(0.15f);
		facebook.update(0f);
		facebook.login();
		Engine.run(1f);
		Assert.False(SPFacebook.Instance.IsLoggedIn);
		facebook.update(0f);
		facebook.login();
		Engine.run(1f);
		Assert.True(SPFacebook.Instance.IsLoggedIn);

		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try { facebook.postImage("run", new Texture2D(4, 4), false); Engine.run(1f); }
		finally { Console.SetOut(console); }
		Assert.Single(Regex.Matches(output.ToString(), @"\[Facebook\] .* posts |\[Share intent\]"));

		facebook.shutdown();
		facebook.initialize(args);
		Assert.NotNull(facebook.getUserData());
		facebook.shutdown();
	}

	// Only a download that gives an image reaches the success callback.
	[Fact]
	public void textureFromTheWebReachesOnlyTheRightCallback()
	{
		string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "web-" + Guid.NewGuid().ToString("N"))).FullName;
		File.WriteAllBytes(Path.Combine(dir, "a.png"), new Texture2D(3, 2).EncodeToPNG());
		File.WriteAllText(Path.Combine(dir, "a.txt"), "not an image");
		foreach (string name in new[] { "a.png", "a.txt", "missing.png" })
		{
			Texture2D loaded = null;
			bool failed = false;
			IEnumerator load = ToolsUtils.loadTextureFromWeb(Path.Combine(dir, name), (t) => loaded = t, () => failed = true);
			while (load.MoveNext()) { }
			Assert.Equal(name == "a.png" ? 3 : 0, loaded == null ? 0 : loaded.width);
			Assert.Equal(name != "a.png", failed);
		}
	}
}
