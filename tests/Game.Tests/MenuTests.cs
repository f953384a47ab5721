/*
 * Drives the menu end to end through a stepped engine and checks popups, on-screen text and saved
 * data. Each test boots from the splash onto its own fresh data folder, taps buttons by object
 * name, then advances frames or game time before asserting. The helpers build on each other: boot
 * waits for the persistent managers and then the menu, tap steps a frame on each side of a click,
 * spinAndClose ends the reward phase, and openGarage slides the garage in and picks a tab. Most
 * tests first clear the reward phase and decline the tutorial prompt before touching the rest of
 * the menu.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests
{
	// Boots from the splash to the main menu on a fresh save folder; p_beforeMenu runs once the
	// persistent managers exist, before the menu's first frame.
	internal static MainMenu boot(Action p_beforeMenu = null)
	{
		// Resetting the world first means the lookups below find only objects made by this boot.
		World.reset();
		// A new GUID-named temp folder gives every boot an empty save, so flags such as
		// tutorialsSeen start at zero and no test sees another's saves.
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "menu-" + Guid.NewGuid().ToString("N")));
		Host.setup();
		Host.start();
		// This real-time deadline bounds only the wait for the menu; the wait for the manager on
		// the next line has no limit.
		DateTime end = DateTime.UtcNow.AddSeconds(20);
		while (MainGameManager.getInstance() == null) Engine.step();
		// The hook runs once the manager exists but before the menu appears, so
		// forcedUpdateYesOpensTheStoreAndQuits can set showUpdate before the menu reads it.
		if (p_beforeMenu != null) p_beforeMenu();
		while (Object.FindObjectOfType<MainMenu>() == null && DateTime.UtcNow < end) Engine.step();
		// One second of game time lets the menu's opening popups come up. If the deadline passed
		// first, the lookup below returns null.
		Engine.run(1f);
		return Object.FindObjectOfType<MainMenu>();
	}

	// As a player's tap, it comes a frame after the button shows, once the button's Start has run.
	internal static void tap(string p_name)
	{
		Engine.step();
		Button button = GameObject.Find(p_name).GetComponent<Button>();
		// onClick.Invoke fires even on a disabled button, so this check keeps tap to what a player
		// could press and names the button on failure.
		Assert.True(button.interactable, p_name + " is not interactable");
		button.onClick.Invoke();
		// The trailing step lets the click's effects show before the caller asserts.
		Engine.step();
	}

	/// <summary>
	/// Returns the manager's instance whether or not it is shown, so callers check activeSelf.
	/// </summary>
	static T popup<T>() where T : Component { return PopupManager.getInstance().getPopup<T>(); }
	internal static string text(string p_name) { return GameObject.Find(p_name).GetComponent<Text>().text; }

	// Spins the forced daily spin and closes the wheel, which ends the reward phase.
	static void spinAndClose()
	{
		tap("SpinButton");
		// Eight seconds lets the wheel stop and the reward show before it is acknowledged.
		Engine.run(8f);
		tap("RewardOk");
		tap("RewardClose");
	}

	internal static SlidingMenu openGarage(int p_tab)
	{
		SlidingMenu menu = Object.FindObjectOfType<SlidingMenu>();
		menu.toggle();
		Engine.run(0.6f);
		// Tab 0 keeps the tab the garage opens on; the tests use 2 for Equip and 3 for Extras.
		if (p_tab != 0) menu.toggleTab(p_tab);
		Engine.run(0.1f);
		return menu;
	}

	[Fact]
	public void phasesShowTheForcedSpinThenTheTutorialPrompt()
	{
		boot();
		Assert.True(popup<RewardPopup>().gameObject.activeSelf);
		// The close button stays hidden until the forced spin has been used.
		Assert.False(GameObject.Find("RewardClose") != null);

		spinAndClose();
		YesNoPopup prompt = popup<YesNoPopup>();
		Assert.Equal("Play the tutorial?", prompt.setPopupMessage);
		tap("NoButton");
		Assert.False(prompt.gameObject.activeSelf);
		Assert.False(SaveHandler.instance.appSaveData.isTutorialEnabled);
		// Bit 1 of tutorialsSeen records this prompt; the shop test checks bit 2 for the shop
		// tutorial.
		Assert.Equal(1, SaveHandler.instance.appSaveData.tutorialsSeen & 1);
	}

	[Fact]
	public void forcedUpdateYesOpensTheStoreAndQuits()
	{
		boot(() => MainGameManager.getInstance().showUpdate = true);
		SaveHandler.instance.appSaveData.updateUrl = "http://store.example/app";
		Assert.Equal("A new version is available. Update now?", popup<YesNoPopup>().setPopupMessage);
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		// The console is restored in finally so a failing tap cannot leave later output going into
		// this buffer.
		Console.SetOut(output);
		try { tap("YesButton"); }
		finally { Console.SetOut(console); }
		Assert.Contains("http://store.example/app", output.ToString());
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void hudFollowsTheSaveAndEscapeAsksToQuit()
	{
		boot();
		spinAndClose();
		tap("NoButton");
		// No frame is stepped after these writes, so the checks below expect the HUD to follow the
		// save at once.
		SaveHandler.instance.saveData.inventoryDoubleCoinEffect = 2;
		SaveHandler.instance.saveData.inventoryTrophy = Constants.TrophyTypeIds.SILVER;
		SaveHandler.instance.saveData.inventorySpin = 3;
		Assert.Equal("x2", text("DoubleCoin"));
		Assert.Equal("trophy_silver", GameObject.Find("Trophy").GetComponent<Image>().sprite.name);
		Assert.Equal("3", text("SpinBadgeCount"));

		// The Escape that opens the prompt is not its answer; the next one closes it.
		Engine.pressKey(KeyCode.Escape);
		Engine.step();
		Assert.Equal("Quit the game?", popup<YesNoPopup>().setPopupMessage);
		Engine.pressKey(KeyCode.Escape);
		Engine.step();
		Assert.False(popup<YesNoPopup>().gameObject.activeSelf);
		// After the second Escape closes the prompt, a third opens it again, and Yes then requests
		// the quit.
		Engine.pressKey(KeyCode.Escape);
		Engine.step();
		tap("YesButton");
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void garageSwitchesTabsAndBackClosesIt()
	{
		boot();
		spinAndClose();
		tap("NoButton");
		SlidingMenu menu = openGarage(3);
		Assert.True(menu.isShowing);
		Assert.True(Object.FindObjectOfType<ExtraScreen>() != null);
		Assert.True(Object.FindObjectOfType<ShopScreen>() == null);
		// The open tab's own button is disabled.
		Assert.False(GameObject.Find("ExtrasTabButton").GetComponent<Button>().interactable);

		// With the garage open, Escape starts its Hide animation and does not ask to quit.
		Engine.pressKey(KeyCode.Escape);
		Engine.step();
		Assert.True(menu.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Hide"));
		Assert.False(popup<YesNoPopup>().gameObject.activeSelf);
	}

	[Fact]
	public void shopShowsItsTutorialOnceAndCongratulatesEachNewCostume()
	{
		boot();
		spinAndClose();
		tap("NoButton");
		SaveHandler.instance.saveData.unlockCostume(SnoopyCostumeType.SNOOPY_SCOUT);
		SaveHandler.instance.saveData.unlockCostume(SnoopyCostumeType.PIRATE_CAPTAIN_SNOOPY);
		openGarage(0);
		Assert.True(Object.FindObjectOfType<MenuTutorial>().isShowing);
		Assert.Equal(2, SaveHandler.instance.appSaveData.tutorialsSeen & 2);
		tap("CostumeTabButton");
		Assert.Equal(ShopScreen.ShopMode.Costume, Object.FindObjectOfType<ShopScreen>().shopMode);

		Assert.Equal("Congratulations! You unlocked the Scout costume!", popup<OkPopup>().setPopupMessage);
		tap("OkButton");
		// The 0.6 seconds let the first popup close before the next congratulation shows. There is
		// one popup per costume, in unlock order.
		Engine.run(0.6f);
		Assert.Equal("Congratulations! You unlocked the Pirate Captain costume!", popup<OkPopup>().setPopupMessage);
		tap("OkButton");
		Engine.run(0.6f);
		Assert.False(popup<OkPopup>().gameObject.activeSelf);
	}

	[Fact]
	public void equipPicksAFriendAndThreePowerupsForTheRun()
	{
		boot();
		spinAndClose();
		tap("NoButton");
		SaveHandler.instance.saveData.inventoryCoins = 3000;
		SlidingMenu menu = openGarage(2);
		EquipHandler equip = Object.FindObjectOfType<EquipHandler>();
		equip.previous();
		Engine.step();
		Assert.Equal(CharacterFriendsIds.SHERMY, equip.selectedFriend());
		tap("PU_SPEEDBOOST");
		tap("PU_MAGNET");
		tap("PU_TREASURE");
		// Three powerups are already picked, so a fourth cannot be added.
		Assert.False(GameObject.Find("PU_SAFELANDING").GetComponent<Button>().interactable);
		Assert.Equal("300", text("FriendPrice"));
		// The friend and powerups cost 1400 in total (300 for the friend, 1100 for the three
		// powerups), and 3000 - 1400 = 1600, shown with a thousands separator.
		Assert.Equal("1,600", text("Coins"));

		// Closing the garage writes the choice into the briefing that the run reads.
		menu.toggle();
		SessionData.BriefingData briefing = SessionData.instance.briefingSession;
		Assert.Equal(CharacterFriendsIds.SHERMY, briefing.equippedFriend);
		Assert.Equal(new[] { Constants.PowerupIds.PWRUP_SPEEDBOOST, Constants.PowerupIds.PWRUP_MAGNET, Constants.PowerupIds.PWRUP_TREASURE }, briefing.equippedPowerups);
		Assert.Equal(1400, briefing.equipCost);
	}

	[Fact]
	public void settingsAreSavedAndAppliedAndCreditsPage()
	{
		boot();
		spinAndClose();
		tap("NoButton");
		openGarage(3);
		ExtraScreen extras = Object.FindObjectOfType<ExtraScreen>();
		extras.onSfxToggle(false);
		extras.onNotificationToggle(false);
		Assert.True(AudioManager.getInstance().muteSfx);
		// The value in memory is set back to true and then reloaded, so false can only come from
		// what the toggle stored.
		SaveHandler.instance.appSaveData.isSFXEnabled = true;
		SaveHandler.instance.load();
		Assert.False(SaveHandler.instance.appSaveData.isSFXEnabled);
		Assert.False(SaveHandler.instance.appSaveData.isNotifyEnabled);

		extras.onCreditsButton();
		Engine.step();
		Assert.StartsWith("CREDITS", text("CreditsText"));
		tap("CreditsNext");
		Assert.Contains("Quality Assurance", text("CreditsText"));
		// Next disappears on the last page.
		Assert.True(GameObject.Find("CreditsNext") == null);
		Engine.pressKey(KeyCode.Escape);
		Engine.step();
		Assert.True(GameObject.Find("CreditsText") == null);
		// Escape closes only the credits; the garage stays open.
		Assert.True(Object.FindObjectOfType<SlidingMenu>().isShowing);
	}

	[Fact]
	public void dailySpinAppliesTheRolledRewardAndTheAdGivesOneSpinADay()
	{
		boot();
		Assert.Matches(@"^Next free spin in \d\d:\d\d:\d\d$", text("RewardTimer"));
		int coins = SaveHandler.instance.saveData.inventoryCoins;
		tap("SpinAdButton");
		Engine.run(5f);
		// The ad adds one spin to the forced one, making two, and the ad button is then disabled
		// for the day.
		Assert.Equal(2, SaveHandler.instance.saveData.inventorySpin);
		Assert.False(GameObject.Find("SpinAdButton").GetComponent<Button>().interactable);

		tap("SpinButton");
		Engine.run(8f);
		string reward = text("RewardText");
		Assert.Equal(1, SaveHandler.instance.saveData.inventorySpin);
		// Reloading shows that the spent spin was stored and is not just in memory.
		SaveHandler.instance.load();
		SaveHandler.SaveData save = SaveHandler.instance.saveData;
		Assert.Equal(1, save.inventorySpin);
		// Each reward text is matched to its effect on the save. "A costume piece" must add
		// exactly one fragment across the four costumes, and any other text fails with the reward
		// as the message.
		Assert.True(reward == "100 coins" ? save.inventoryCoins == coins + 100 : reward == "300 coins" ? save.inventoryCoins == coins + 300
			: reward == "500 coins" ? save.inventoryCoins == coins + 500 : reward == "Double coins" ? save.inventoryDoubleCoinEffect == 1
			: reward == "Presents galore" ? save.inventoryPresentGalloreEffect == 1 : reward == "Bronze trophy" ? save.inventoryTrophy == Constants.TrophyTypeIds.BRONZE
			: reward == "A costume piece" && (save.getCostumeFragmentProgress(SnoopyCostumeType.SNOOPY_SCOUT) + save.getCostumeFragmentProgress(SnoopyCostumeType.SECRET_AGENT_SNOOPY)
				+ save.getCostumeFragmentProgress(SnoopyCostumeType.MAGICIAN_SNOOPY) + save.getCostumeFragmentProgress(SnoopyCostumeType.PIRATE_CAPTAIN_SNOOPY)) == 1, reward);
	}

	// The banner's animator slides it out a few seconds later; the next banner can then show.
	[Fact]
	public void bannerSlidesOutAndTheNextOneShows()
	{
		boot();
		PopupManager.getInstance().showSlidingPopup("Mission complete", true);
		Engine.run(1f);
		Assert.Equal("Mission complete", text("BannerText"));
		// Four more seconds let the animator slide the banner out and destroy it.
		Engine.run(4f);
		Assert.Null(Object.FindObjectOfType<SlidingPopup>());

		PopupManager.getInstance().showSlidingPopup("Daily mission complete", false);
		Engine.run(1f);
		Assert.Equal("Daily mission complete", text("BannerText"));
	}

	[Fact]
	public void cheatConsoleRunsTypedCommands()
	{
		boot();
		spinAndClose();
		tap("NoButton");
		int coins = SaveHandler.instance.saveData.inventoryCoins;
		tap("CheatButton");
		InputField input = GameObject.Find("CheatInput").GetComponent<InputField>();
		foreach (string command in new[] { "coin 250", "exp 40", "costume -2", "spin -1", "gift 2", "warp 1", "cheat_on 1", "coin 5" })
		{
			input.text = command;
			// Each command goes through onEndEdit, as if the player had finished typing it, and
			// the commands run in this order.
			input.onEndEdit.Invoke(command);
		}
		Assert.Contains("'warp' is not recognized", text("CheatLog"));
		Assert.Equal(999, SaveHandler.instance.saveData.inventorySpin);
		Assert.Equal(MysteryGiftType.POWER_UP_REFRESH, MysteryGiftManager.forcedReward);
		Assert.True(SaveHandler.instance.saveData.isCostumeFragmentsComplete(SnoopyCostumeType.SECRET_AGENT_SNOOPY));
		SaveHandler.instance.m_cheatOn = false;
		SaveHandler.instance.load();
		// The reload keeps the coins from "coin 250" and the experience, but the final "coin 5"
		// adds nothing to the saved total.
		Assert.Equal(coins + 250, SaveHandler.instance.saveData.inventoryCoins);
		Assert.Equal(40, SaveHandler.instance.saveData.playerExp);
	}
}
