using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MissionTests
{
	static string newDataDir()
	{
		return Path.Combine(Path.GetTempPath(), "missions-" + Guid.NewGuid().ToString("N"));
	}

	// Launches the game on the given save folder and runs until the menu and the missions are up.
	static MissionHandler boot(string p_dataDir)
	{
		World.reset();
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", p_dataDir);
		Host.setup();
		Host.start();
		DateTime end = DateTime.UtcNow.AddSeconds(20);
		while (Object.FindObjectOfType<MainMenu>() == null && DateTime.UtcNow < end) Engine.step();
		Engine.run(2f);
		return MissionHandler.getInstance();
	}

	// Writes the save the next launch restores, as the game itself writes it.
	static void saveSlots(int[] p_ids, Action<SaveHandler.SaveData> p_more = null)
	{
		SaveHandler.SaveData save = SaveHandler.instance.saveData;
		for (int i = 0; i < 3; i++)
		{
			save.m_currentMissionIdList[i] = p_ids[i];
			save.m_currentMissionDiffList[i] = p_ids[i] == -1 ? Constants.MissionDifficultyIds.NONE : Constants.MissionDifficultyIds.EASY;
		}
		if (p_more != null) p_more(save);
		SaveHandler.instance.save(SaveHandler.SAVE_SAVEDATA);
	}

	static MissionPopup openMissionsTab()
	{
		SlidingMenu menu = Object.FindObjectOfType<SlidingMenu>();
		menu.toggle();
		menu.toggleTab(1);
		Engine.run(1f);
		return Object.FindObjectOfType<MissionPopup>();
	}

	static string text(string p_name)
	{
		return GameObject.Find(p_name).GetComponent<Text>().text;
	}

	static string describe(MissionHandler p_handler, int p_slot)
	{
		Mission mission = p_handler.getCurrentMissionList()[p_slot];
		return string.Format(p_handler.getMissionDescription(mission), mission.getObjectiveCount(p_handler.getCurrenDifficulty()[p_slot]));
	}

	static void assertInStep(MissionHandler p_handler)
	{
		List<Mission> all = p_handler.getAllMissionList();
		List<Mission> current = p_handler.getCurrentMissionList();
		int[] ids = SaveHandler.instance.saveData.m_currentMissionIdList;
		Assert.Equal(3, current.Count);
		for (int i = 0; i < 3; i++) Assert.Same(all[ids[i]], current[i]);
		Assert.Equal(3, current.Select(m => m.type).Distinct().Count());
	}

	// A new player gets three easy missions of different types; a save with one slot keeps that
	// mission and draws the other two beside it; the tab shows the localized texts.
	[Fact]
	public void threeMissionsDrawnRestoredAndShown()
	{
		string dir = newDataDir();
		MissionHandler missions = boot(dir);
		Assert.All(missions.getCurrenDifficulty(), d => Assert.Equal(Constants.MissionDifficultyIds.EASY, d));
		assertInStep(missions);

		int partyId = missions.getAllMissionList().FindIndex(m => m.type == Constants.MissionTypeIds.PARTY);
		saveSlots(new[] { partyId, -1, -1 });
		missions = boot(dir);
		Assert.Equal(Constants.MissionTypeIds.PARTY, missions.getCurrentMissionList()[0].type);
		assertInStep(missions);

		openMissionsTab();
		Assert.Equal(describe(missions, 0), text("Mission1"));
		Assert.Equal(describe(missions, 2), text("Mission3"));
		Assert.StartsWith("Get a score of ", text("Mission1"));
	}

	// A run completes the distance, air time and score missions (the pause menu shows progress):
	// banner, one experience each, their rewards in the score, the all-easy bonus in the coins,
	// three new missions saved.
	[Fact]
	public void runCompletesMissionsAndResultsPay()
	{
		string dir = newDataDir();
		MissionHandler missions = boot(dir);
		List<Mission> all = missions.getAllMissionList();
		int[] ids = { all.FindIndex(m => m.type == Constants.MissionTypeIds.DISTANCE),
			all.FindIndex(m => m.type == Constants.MissionTypeIds.FLIER),
			all.FindIndex(m => m.type == Constants.MissionTypeIds.PARTY && m.partyMissionType == PartyMissionTypeIds.GET_A_SCORE) };
		saveSlots(ids);
		SaveHandler.instance.appSaveData.isTutorialEnabled = false;
		SaveHandler.instance.save(SaveHandler.SAVE_APPDATA);
		missions = boot(dir);
		int rewards = missions.getCurrentMissionList().Sum(m => m.getObjectiveReward(Constants.MissionDifficultyIds.EASY));

		Object.FindObjectOfType<MainMenu>().play();
		Engine.run(4f);
		GameObject.Find("PauseButton").GetComponent<Button>().onClick.Invoke();
		Engine.step();
		Assert.Matches(@"^Stay in the air for 1 seconds \([0-9.]+/1\)$", text("Mission1"));
		Object.FindObjectOfType<IGMPopup>().closePopup();

		DateTime end = DateTime.UtcNow.AddSeconds(60);
		while (Object.FindObjectOfType<DebriefingPopup>() == null && DateTime.UtcNow < end)
		{
			Engine.setMouseButton(0, true);
			Engine.run(0.5f);
			Engine.setMouseButton(0, false);
			Engine.run(1f);
			ContinuePopup continuePopup = Object.FindObjectOfType<ContinuePopup>();
			if (continuePopup != null) continuePopup.skip();
		}

		Assert.Equal(3, SaveHandler.instance.saveData.playerExp);
		SessionData.APSession session = SessionData.instance.apSession;
		Assert.Equal(CoinManager.getInstance().coins + 150, session.coins);
		DebriefingPopup results = Object.FindObjectOfType<DebriefingPopup>();
		Engine.step();
		results.interrupRolling();
		Assert.Equal(rewards.ToString(), results.transform.Find("Missions").GetComponent<Text>().text);
		Assert.Equal(session.coins.ToString(), results.transform.Find("Coins").GetComponent<Text>().text);
		Assert.NotNull(Object.FindObjectOfType<SlidingPopup>());
		Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.text == "Get a score of 50");

		Assert.DoesNotContain(missions.getCurrentMissionList(), m => ids.Select(i => all[i]).Contains(m));
		SaveHandler.instance.load();
		assertInStep(missions);
	}

	// Each rewarded video skips one mission for another type, three times a day; the count is saved.
	[Fact]
	public void skipByRewardedAdThreeADay()
	{
		string dir = newDataDir();
		MissionHandler missions = boot(dir);
		MissionPopup tab = openMissionsTab();
		for (int i = 0; i < 3; i++)
		{
			Mission before = missions.getCurrentMissionList()[1];
			tab.skipMissionMission2();
			Engine.run(3f);
			Assert.NotEqual(before.type, missions.getCurrentMissionList()[1].type);
			Assert.Equal(describe(missions, 1), text("Mission2"));
		}
		Mission kept = missions.getCurrentMissionList()[1];
		tab.skipMissionMission2();
		Engine.run(3f);
		Assert.Same(kept, missions.getCurrentMissionList()[1]);
		Assert.False(GameObject.Find("Skip2").GetComponent<Button>().interactable);

		SaveHandler.instance.load();
		Assert.Equal(0, SaveHandler.instance.saveData.m_availableMissionSkip);
	}

	// A new server day draws another daily mission, clears yesterday's completion and restores the
	// skips; the tab counts down to the next day; completing it pays its reward.
	[Fact]
	public void dailyMissionByServerDay()
	{
		string dir = newDataDir();
		boot(dir);
		saveSlots(new[] { -1, -1, -1 }, s =>
		{
			s.m_previousDailyMissionId = 1;
			s.m_dailyMissionTimeStamp = DateTime.UtcNow.Date.AddDays(-2).ToString();
			s.m_dailyMissionCompleted = true;
			s.m_availableMissionSkip = 0;
		});
		MissionHandler missions = boot(dir);
		SaveHandler.SaveData save = SaveHandler.instance.saveData;
		DailyMission daily = missions.getCurrentDailyMission();
		Assert.NotEqual(1, save.m_previousDailyMissionId);
		Assert.Same(SingletonAsset<MissionSettings>.instance.getDailyMission(save.m_previousDailyMissionId), daily);
		Assert.False(missions.isDailyMissionCompleted());
		Assert.Equal(3, save.m_availableMissionSkip);
		Assert.Equal(DateTime.UtcNow.Date, DateTime.Parse(save.m_dailyMissionTimeStamp));

		openMissionsTab();
		TimeSpan left = TimeSpan.Parse(text("DailyMissionTimer"));
		Assert.InRange(left, TimeSpan.Zero, TimeSpan.FromHours(24));
		Assert.Equal(string.Format(missions.getDailyMissionDescription(daily), "(" + 0f.ToString(missions.missionStringFormat(daily.type)) + "/" + daily.objectiveCount + ")"), text("DailyMissionText"));

		int coins = save.inventoryCoins;
		int doubleCoins = save.inventoryDoubleCoinEffect;
		// Drawn at random among every type; the console's cheat completes any of them.
		missions.autoCompleteDailyMission();
		Assert.True(missions.isDailyMissionCompleted());
		Assert.Equal(coins + daily.coinReward, save.inventoryCoins);
		Assert.Equal(doubleCoins + daily.doubleCoinReward, save.inventoryDoubleCoinEffect);
	}

	// The console's mission cheats: complete a slot (replaced at once), complete the daily mission,
	// skip without ads, and draw missions in list order.
	[Fact]
	public void missionCheats()
	{
		MissionHandler missions = boot(newDataDir());
		MissionPopup tab = openMissionsTab();
		CheatGameManager cheats = CheatGameManager.getInstance();

		// A party mission has no cheat action, so the slot taken is the first of another type.
		int slot = missions.getCurrentMissionList().FindIndex(m => m.type != Constants.MissionTypeIds.PARTY);
		Mission done = missions.getCurrentMissionList()[slot];
		Assert.True(cheats.sendCommand("mission", slot + 1));
		Assert.NotSame(done, missions.getCurrentMissionList()[slot]);
		Assert.Equal(1, SaveHandler.instance.saveData.playerExp);
		SlidingPopup banner = Object.FindObjectOfType<SlidingPopup>();
		Assert.Equal(describeOf(done), banner.GetComponentInChildren<Text>().text);
		Assert.NotNull(banner.GetComponentInChildren<Image>());

		cheats.sendCommand("mission", -2);
		Assert.True(missions.isDailyMissionCompleted());

		cheats.sendCommand("cheat_on", 1);
		cheats.sendCommand("mission", -1);
		cheats.sendCommand("mission", -3);
		tab.skipMissionMission3();
		Assert.Same(missions.getAllMissionList()[1], missions.getCurrentMissionList()[2]);
		Assert.Equal(3, SaveHandler.instance.saveData.m_availableMissionSkip);

		string describeOf(Mission p_mission) => string.Format(missions.getMissionDescription(p_mission), p_mission.getObjectiveCount(Constants.MissionDifficultyIds.EASY));
	}

	// A woodstock flag adds one to the run-into-any daily count; a partner run on another friend
	// clears Woodstock's distance, so a Woodstock partner mission counts the new stretch only.
	[Fact]
	public void woodstockCountsOnceAndPartnerStretchRestarts()
	{
		boot(newDataDir());
		DailyMission anyFriend = ScriptableObject.CreateInstance<DailyMission>();
		anyFriend.type = Constants.DailyMissionTypeIds.RUN_INTO_FRIEND;
		anyFriend.chracterEquipped = Constants.CharacterIds.CHARID_ANY;
		anyFriend.objectiveCount = 2;
		new DailyMissionEvent(anyFriend, null, 0).onWoodstockEquippedChanged(SnoopyCostumeType.DEFAULT, Constants.CharacterIds.CHARID_NONE, 1);
		Assert.Equal(1, SaveHandler.instance.saveData.m_rideAllCharactersProgress[7]);

		Mission partner = ScriptableObject.CreateInstance<Mission>();
		partner.type = Constants.MissionTypeIds.PARTNER;
		partner.chracterEquipped = Constants.CharacterIds.CHARID_WOODSTOCK;
		partner.setObjectiveCount(Constants.MissionDifficultyIds.EASY, 10);
		bool done = false;
		MissionEvent ride = new MissionEvent(0, partner, Constants.MissionDifficultyIds.EASY, i => done = true);
		ride.onPartnerValueChanged(Constants.CharacterIds.CHARID_WOODSTOCK, 6f, 1);
		ride.onPartnerValueChanged(Constants.CharacterIds.CHARID_LINUS, 1f, 0);
		ride.onPartnerValueChanged(Constants.CharacterIds.CHARID_WOODSTOCK, 6f, 1);
		Assert.False(done);
		Assert.Equal(6f, ride.progress);
	}

	// A saved daily mission past the end of the list (a shorter list after an update) gives way to
	// another; after a launch offline with a daily mission saved, coming online raises no error.
	[Fact]
	public void dailyMissionAfterShorterListAndOfflineLaunch()
	{
		string dir = newDataDir();
		boot(dir);
		int count = SingletonAsset<MissionSettings>.instance.getDailyMissionList().Count;
		saveSlots(new[] { -1, -1, -1 }, s =>
		{
			s.m_previousDailyMissionId = count + 3;
			s.m_dailyMissionTimeStamp = DateTime.UtcNow.Date.AddDays(-2).ToString();
		});
		Assert.NotNull(boot(dir).getCurrentDailyMission());
		Assert.InRange(SaveHandler.instance.saveData.m_previousDailyMissionId, 0, count - 1);
		SaveHandler.instance.save(SaveHandler.SAVE_SAVEDATA);

		TextWriter stderr = Console.Error;
		StringWriter errors = new StringWriter();
		try
		{
			Environment.SetEnvironmentVariable("GAME_OFFLINE", "1");
			boot(dir);
			Environment.SetEnvironmentVariable("GAME_OFFLINE", null);
			Console.SetError(errors);
			Engine.run(3f);
		}
		finally { Environment.SetEnvironmentVariable("GAME_OFFLINE", null); Console.SetError(stderr); }
		Assert.DoesNotContain("FormatException", errors.ToString());
	}

	// A save file that reads back as no save data (the settings file in its place) starts a new
	// game and is written again.
	[Fact]
	public void unreadableSaveStartsNewGame()
	{
		string dir = newDataDir();
		boot(dir);
		File.Copy(Path.Combine(dir, "app_save.dat"), Path.Combine(dir, "save.dat"), true);
		assertInStep(boot(dir));
		SaveHandler.instance.load();
		Assert.Equal(1000, SaveHandler.instance.saveData.inventoryCoins);
	}

	// A text taller than its box grows the box; a short one turns the scrolling off.
	[Fact]
	public void contentFitsItsText()
	{
		World.reset();
		foreach (int lines in new[] { 30, 1 })
		{
			GameObject content = new GameObject("Content");
			ScrollRect scroll = content.AddComponent<ScrollRect>();
			GameObject text = new GameObject("Text");
			text.transform.SetParent(content.transform);
			text.AddComponent<Text>().text = string.Join("\n", new string[lines]);
			content.AddComponent<ContentFitter>();
			Engine.step();
			Assert.Equal(lines == 30 ? 435f : 100f, content.GetComponent<RectTransform>().sizeDelta.y, 3);
			Assert.Equal(lines == 30, scroll.vertical);
		}
	}
}
