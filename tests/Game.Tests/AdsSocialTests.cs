// Ads and social jobs from a fresh launch, through the game's popups, PluginManager and the Tools layer.
using System;
using Tools.Advertisement;
using Tools.SNS;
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


}
