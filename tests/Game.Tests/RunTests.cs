using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class RunTests
{
	// Boots to the main menu on a fresh save folder and presses Play, with or without the tutorial;
	// p_equip stands for the Equip tab's choice.
	static void play(bool p_tutorial, Action<SessionData.BriefingData> p_equip = null, float p_seconds = 2f)
	{
		MainMenu menu = boot();
		if (p_equip != null) p_equip(SessionData.instance.briefingSession);
		if (p_tutorial) menu.confirmTutorials();
		else { menu.disableTutorials(); menu.play(); }
		Engine.run(p_seconds);
		Assert.NotNull(GameHandler.instance);
	}

	// The block templates are kept in statics, which outlive the reset of the engine's world.
	static MainMenu boot()
	{
		return MenuTests.boot(() => new GameObject().AddComponent<TerrainHandler>().unloadBlocks());
	}

	// Runs frames until the popup of type T is up, at most p_seconds of game time.
	static T until<T>(float p_seconds) where T : Component
	{
		for (int i = 0; i < p_seconds * 60; i++)
		{
			T popup = PopupManager.getInstance().getPopup<T>();
			if (popup.gameObject.activeSelf) return popup;
			Engine.step();
		}
		throw new Exception(typeof(T).Name + " did not come up");
	}

	// The analytics buffered so far, as the native library gets them when the app loses focus.
	static List<string> flushedEvents()
	{
		com.ixrovan.gaia.GaiaPlugin native = new com.ixrovan.gaia.GaiaPlugin();
		Engine.registerJavaClass(GaiaService.GAIA_JAVA_CLASS, native);
		Engine.sendApplicationFocus(false);
		return native.events;
	}

	static int figure(DebriefingPopup p_results, string p_name)
	{
		return int.Parse(p_results.transform.Find(p_name).GetComponent<Text>().text);
	}

	// The hero runs and collects coins until the landslide catches it; a rewarded ad continues the
	// run; the second catch shows the results, whose total adds up its parts; Home banks the coins once.
	[Fact]
	public void runContinuesOnceThenShowsResultsAndBanksCoins()
	{
		play(false);
		MainCharacterController hero = Object.FindObjectOfType<MainCharacterController>();

		ContinuePopup offer = until<ContinuePopup>(300f);
		Assert.True(hero.hasStumbled);
		float caughtAt = hero.distanceTravelled;
		offer.use();
		for (int i = 0; i < 600 && offer.gameObject.activeSelf; i++) Engine.step();
		// The ad has run to its end: the hero is up and running again.
		Assert.False(offer.gameObject.activeSelf);
		Assert.False(hero.hasStumbled);
		Engine.run(1f);
		Assert.True(hero.distanceTravelled > caughtAt);

		DebriefingPopup results = until<DebriefingPopup>(300f);
		Assert.False(PopupManager.getInstance().getPopup<ContinuePopup>().gameObject.activeSelf);
		// A tap shows the final figures at once.
		Engine.run(1f);
		Engine.setMouseButton(0, true);
		Engine.step();
		Engine.setMouseButton(0, false);
		Engine.step();
		SessionData.APSession session = SessionData.instance.apSession;
		Assert.True(session.coins > 0);
		Assert.Equal(session.coins, figure(results, "Coins"));
		Assert.Equal((session.distance * Constants.UNIT_TO_KM).ToString("F"), results.transform.Find("Distance").GetComponent<Text>().text);
		Assert.Equal(session.score, figure(results, "Total"));
		Assert.Equal(session.score, (int)session.distance + figure(results, "Spins") + figure(results, "Friends") + figure(results, "Missions"));
		Assert.Equal(session.score, SaveHandler.instance.saveData.currentHighScore);
		// The run's analytics: its briefing, the continue by ad, and the results' distance and coins.
		List<string> events = flushedEvents();
		Assert.Contains(events, e => e.StartsWith("001|EventName|EquipBriefing|"));
		Assert.Contains(events, e => e.StartsWith("001|EventName|EnterActionPhase|"));
		Assert.Contains("001|EventName|UseContinue|Continue|AD_VIEW", events);
		Assert.Contains(events, e => e.StartsWith("001|EventName|GameOver|") && e.Contains("|CurrentDistance|" + (session.distance * Constants.UNIT_TO_KM).ToString("0.000") + "|") && e.Contains("|TotalCoins|" + session.coins + "|"));

		// A second tap on Home while the menu loads banks the coins only once.
		int coins = SaveHandler.instance.saveData.inventoryCoins;
		results.homeButton();
		Engine.step();
		results.homeButton();
		Engine.run(3f);
		Assert.Equal(coins + session.coins, SaveHandler.instance.saveData.inventoryCoins);
		Assert.NotNull(Object.FindObjectOfType<MainMenu>());
	}

	// With Facebook linked, each run's results send the score and fill both boards; the second run
	// in a session does so like the first, after the first results and their boards are gone.
	[Fact]
	public void secondResultsInASessionFillTheirLeaderboards()
	{
		MainMenu menu = boot();
		menu.disableTutorials();
		menu.facebookButtonLogin();
		for (int i = 0; i < 600 && !Singleton<Globals>.instance.isGaiaLinkedToFacebook; i++) Engine.step();
		TextWriter stderr = Console.Error;
		StringWriter errors = new StringWriter();
		for (int run = 0; run < 2; run++)
		{
			MainGameManager.getInstance().leaderboardSocialInfo.Clear();
			Object.FindObjectOfType<MainMenu>().play();
			Engine.run(2f);
			until<ContinuePopup>(300f).skip();
			DebriefingPopup results = until<DebriefingPopup>(5f);
			Console.SetError(errors);
			try
			{
				for (int i = 0; i < 600 && MainGameManager.getInstance().leaderboardSocialInfo.Count == 0; i++) Engine.step();
				Assert.NotEqual("--", results.transform.Find("Leaderboards/Fb/Score0").GetComponent<Text>().text);
				results.transform.Find("Leaderboards/GlobalTab").GetComponent<Button>().onClick.Invoke();
				Engine.run(1f);
				Assert.NotEqual("--", results.transform.Find("Leaderboards/Global/Score0").GetComponent<Text>().text);
			}
			finally { Console.SetError(stderr); }
			Assert.Equal("", errors.ToString());
			results.homeButton();
			Engine.run(3f);
		}
	}

	// The tutorial is a looping chain of blocks with its triggers; it ends in the results like a
	// run, and is not offered again.
	[Fact]
	public void tutorialRunEndsInResultsAndTurnsTheTutorialOff()
	{
		play(true);
		Assert.Equal(SCENE.TUTORIAL, MainGameManager.getInstance().scene);
		Assert.NotEmpty(Object.FindObjectsOfType<TutorialFriendSpawner>());

		until<ContinuePopup>(300f).skip();
		until<DebriefingPopup>(5f);
		Assert.True(SessionData.instance.apSession.distance > 0f);
		List<string> events = flushedEvents();
		Assert.Contains("001|EventName|UseContinue|Continue|SKIP", events);
		Assert.Contains(events, e => e.StartsWith("001|EventName|InteractiveTutorial|TimeSpent|") && int.Parse(e.Split('|').Last()) > 0);
		Assert.False(SaveHandler.instance.appSaveData.isTutorialEnabled);
	}

	// Best Friends Forever and Flying Ace, bought in the briefing, get the run's first two buttons:
	// the first keeps the companions on for its time, the second brings the flying vehicle to the
	// hero, who rides it.
	[Fact]
	public void boughtFriendsForeverAndFlyingAceAreButtonsThatProtectAndFly()
	{
		play(false, p_briefing => p_briefing.equippedPowerups.AddRange(new[] { Constants.PowerupIds.PWRUP_BFF, Constants.PowerupIds.PWRUP_FLYINGACE }));
		MainCharacterController hero = Object.FindObjectOfType<MainCharacterController>();
		PickupCharacterHolder companions = hero.GetComponent<PickupCharacterHolder>();
		Button friends = GameObject.Find("Button0").GetComponent<Button>(), ace = GameObject.Find("Button1").GetComponent<Button>();
		Assert.True(friends.interactable && ace.interactable);
		Assert.False(companions.protectPassengers);

		friends.onClick.Invoke();
		Assert.True(companions.protectPassengers);
		ace.onClick.Invoke();
		Engine.run(0.5f);
		Assert.True(hero.isMfa);
		Engine.run(10f);
		Assert.False(companions.protectPassengers);
	}

	// Safe Landing, bought and turned on, bounces the hero off a landing too steep to run on (as
	// the hero's collision calls it); the second bounce ends it.
	[Fact]
	public void safeLandingBouncesTheHeroTwiceThenEnds()
	{
		play(false, p_briefing => p_briefing.equippedPowerups.Add(Constants.PowerupIds.PWRUP_SAFELANDING));
		MainCharacterController hero = Object.FindObjectOfType<MainCharacterController>();
		Rigidbody2D body = hero.GetComponent<Rigidbody2D>();
		SafeLanding safeLanding = Object.FindObjectOfType<SafeLanding>();
		GameObject.Find("Button0").GetComponent<Button>().onClick.Invoke();
		for (int landing = 0; landing < 2; landing++)
		{
			Assert.True(PowerupHandler.instance.isActive(Constants.PowerupIds.PWRUP_SAFELANDING));
			float fall = body.velocity.y;
			safeLanding.triggerSafeLanding(hero, Vector3.up);
			Assert.True(body.velocity.y > fall + 4f);
			Engine.run(1f);
		}
		Assert.False(PowerupHandler.instance.isActive(Constants.PowerupIds.PWRUP_SAFELANDING));
	}

	// The friend paid for in the Equip tab stands where the run starts, and the hero rides it.
	[Fact]
	public void runStartsOnTheEquippedFriend()
	{
		// A mound further on may knock the hero off his ride, so look while he is still on it.
		play(false, p_briefing => p_briefing.equippedFriend = CharacterFriendsIds.PEPPERMINT_PATTY, 1f);
		DriverCharacter ride = Object.FindObjectOfType<MainCharacterController>().GetComponent<PassengerCharacter>().driver;
		Assert.Equal(Constants.CharacterIds.CHARID_PATTY, ride.id);
	}

	// With a forced difficulty that no template has, a block is still added, from the list its roll
	// asks for, even when that list lacks the previous block.
	[Fact]
	public void terrainAddsABlockWhenNoTemplateFitsTheDifficulty()
	{
		play(false);
		TerrainHandler terrain = Object.FindObjectOfType<TerrainHandler>();
		terrain.forceDifficulty(true, 9);
		int[] always = Enumerable.Repeat(100, 50).ToArray(), never = new int[50];
		for (int i = 0; i < 5; i++)
		{
			terrain.setGiftRates(always);
			terrain.setSpeedBoostRates(never);
			Assert.True(terrain.spawnBlock(false).hasPickup(Constants.PickupsId.MYSTERY_GIFT));
			terrain.setGiftRates(never);
			terrain.setSpeedBoostRates(always);
			Assert.True(terrain.spawnBlock(false).hasPickup(Constants.PickupsId.SPEED_BOOST));
		}
	}

	// Once every fragment is owned, a gift is a powerup refresh, coins or a spin at 12.5%, 75% and
	// 12.5%.
	[Fact]
	public void mysteryGiftOddsFollowTheTable()
	{
		// The gift cheat's forced reward is a static that outlives a test.
		MysteryGiftManager.forcedReward = MysteryGiftType.NONE;
		play(false);
		SaveHandler.SaveData save = SaveHandler.instance.saveData;
		for (int costume = 0; costume < 4; costume++)
			for (int fragment = 0; fragment < 5; fragment++)
				save.unlockCostumeFragment((SnoopyCostumeType)costume, (CostumeFragment)fragment);

		const int DRAWS = 4000;
		int coinGifts = 0, spinGifts = 0;
		for (int i = 0; i < DRAWS; i++)
		{
			int coins = CoinManager.getInstance().coins;
			save.inventorySpin = 0;
			MysteryGiftManager.getInstance().awardGift();
			if (CoinManager.getInstance().coins > coins) coinGifts++;
			else if (save.inventorySpin == 1) spinGifts++;
		}
		int refreshGifts = DRAWS - coinGifts - spinGifts;
		Assert.InRange(coinGifts * 100.0 / DRAWS, 72.0, 78.0);
		Assert.InRange(refreshGifts * 100.0 / DRAWS, 10.5, 14.5);
		Assert.InRange(spinGifts * 100.0 / DRAWS, 10.5, 14.5);
	}

	// A block takes its width from its sprite's own region of a sheet; in a block that allows one
	// object, a spawned pickup hides an obstacle left from before.
	[Fact]
	public void blocksSpaceBySpriteRegionAndKeepOneObjectWhenExclusive()
	{
		play(false);
		TerrainBlock[] plain = new TerrainBlock[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject block = new GameObject();
			block.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(512, 512), new Rect(0f, 0f, 128f, 512f), new Vector2(0.5f, 0.5f), 100f);
			plain[i] = block.AddComponent<TerrainBlock>();
		}
		Engine.step();
		plain[1].setPreviousBlock(plain[0]);
		plain[1].moveAfterPreviousBlock();
		Assert.Equal(1.28f, plain[1].transform.position.x - plain[0].transform.position.x, 3);

		TerrainBlock exclusive = Object.Instantiate(Resources.Load<GameObject>("Game/Blocks/block4a")).GetComponent<TerrainBlock>();
		System.Reflection.FieldInfo exclusivity = typeof(TerrainBlock).GetField("m_exclusivity", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		exclusivity.SetValue(exclusive, Enum.ToObject(exclusivity.FieldType, 2));
		GameObject mound = exclusive.transform.Find("Obstacle0/Mound").gameObject;
		mound.SetActive(true);
		exclusive.spawnObjects();
		Assert.True(exclusive.transform.Find("Coin0/Pickup").gameObject.activeSelf);
		Assert.False(mound.activeSelf);
	}

	// A second load asked for while the templates are loading starts no second loader, so each
	// gift roll still gets a block with a gift slot.
	[Fact]
	public void blocksLoadOnceWhenAskedTwiceWhileLoading()
	{
		play(false);
		TerrainHandler terrain = Object.FindObjectOfType<TerrainHandler>();
		terrain.unloadBlocks();
		terrain.loadBlocks();
		terrain.loadBlocks();
		Engine.run(1f);
		terrain.setGiftRates(Enumerable.Repeat(100, 50).ToArray());
		terrain.setSpeedBoostRates(new int[50]);
		for (int i = 0; i < 20; i++) Assert.True(terrain.spawnBlock(false).hasPickup(Constants.PickupsId.MYSTERY_GIFT));
	}

	// Past the run's buttons, a passive power-up still starts, and a missing one is dropped, so a
	// refresh or a continue passes it by.
	[Fact]
	public void powerupsPastTheButtonsStartWhenPassiveAndDropWhenMissing()
	{
		play(false);
		PowerupHandler handler = PowerupHandler.instance;
		const System.Reflection.BindingFlags FIELD = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
		List<Powerup> powerups = (List<Powerup>)typeof(PowerupHandler).GetField("m_powerups", FIELD).GetValue(handler);
		Powerup landing = powerups[(int)Constants.PowerupIds.PWRUP_SAFELANDING];
		typeof(Powerup).GetField("m_isPassivePowerup", FIELD).SetValue(landing, true);
		powerups[(int)Constants.PowerupIds.PWRUP_TREASURE] = null;
		handler.setPowerups(new[] { Constants.PowerupIds.PWRUP_BFF, Constants.PowerupIds.PWRUP_SAFETYBLANKET, Constants.PowerupIds.PWRUP_MAGNET, Constants.PowerupIds.PWRUP_TREASURE, Constants.PowerupIds.PWRUP_SAFELANDING });
		Assert.True(landing.isActive);
		handler.refresh();
		handler.onContinue();
	}

	// A theme transition sends the middleground at its own default speed and swaps the two far
	// backgrounds: pausing then stops the one in view. A speed reset gives the one in view its
	// default back, and a recycled middleground segment meets its left neighbour's edge.
	[Fact]
	public void backgroundLayersJoinResetAndPauseTheOneInView()
	{
		play(false);
		for (int fragment = 0; fragment < 5; fragment++)
			SaveHandler.instance.saveData.unlockCostumeFragment(SnoopyCostumeType.SNOOPY_SCOUT, (CostumeFragment)fragment);
		BackgroundManager background = BackgroundManager.getInstance();
		background.refreshAvailableThemes();
		BackgroundSettings settings = SingletonAsset<BackgroundSettings>.instance;
		ScrollingBackground first = GameObject.Find("Bg1").GetComponent<ScrollingBackground>(), second = GameObject.Find("Bg2").GetComponent<ScrollingBackground>();
		background.resetDefaultSpeed();
		Assert.Equal(settings.getDefaultBgScrollSpeed(), first.scrollSpeed);

		// Every segment's right edge is raised by 1, so each recycled one sits 1 above its neighbour.
		ScrollingMiddleground middle = Object.FindObjectOfType<ScrollingMiddleground>();
		for (int i = 0; i < 4; i++)
		{
			Mesh mesh = middle.transform.GetChild(i).GetComponent<MeshFilter>().mesh;
			Vector3[] vertices = mesh.vertices;
			vertices[vertices.Length - 2].y += 1f;
			mesh.vertices = vertices;
		}
		int left = middle.getCurrentMiddlegroundIdx();
		middle.scrollSpeed = 200f;
		for (int i = 0; i < 300 && middle.getCurrentMiddlegroundIdx() == left; i++) Engine.step();
		Assert.Equal(middle.transform.GetChild((left + 3) % 4).localPosition.y + 1f, middle.transform.GetChild(left).localPosition.y, 3);

		GameHandler.instance.triggerChangeTheme();
		Assert.Equal(settings.getDefaultMgScrollSpeed(), middle.scrollSpeed);
		for (int i = 0; i < 600 && second.transform.position.x != 0f; i++) Engine.step();
		Assert.Equal(0f, second.transform.position.x);
		background.stop(true);
		Assert.True(second.pause);
	}

	// The background, the middleground and the particles take a theme in the frame they are made,
	// before their own Start and before the background knows its themes.
	[Fact]
	public void backgroundAndParticlesTakeAThemeBeforeTheirFirstFrame()
	{
		World.reset();
		Object.Instantiate(Resources.Load<GameObject>("Game/Background"));
		Object.Instantiate(Resources.Load<GameObject>("Game/Particles"));
		BackgroundManager.getInstance().forceChangeTheme(Constants.Themes.THEME_SCOUT);
		ParticleEffectManager.getInstance().load();
		Engine.step();
		Assert.Equal("mg_scout", GameObject.Find("Seg1").GetComponent<MeshRenderer>().sharedMaterial.name);
	}

	// On ground that drops 5 units at x = 5, a decor on the high ground keeps its left end and one
	// more vertex clear of the drop: at x 7 or beyond (the rock's left end is 0.8, the tree's 1).
	[Fact]
	public void decorsKeepTheirLeftEndClearOfADrop()
	{
		World.reset();
		DecorManager decors = new GameObject().AddComponent<DecorManager>();
		decors.setDecors(Resources.Load<DecorAsset>("Game/Decors/autumn"));
		TerrainBlock block = new GameObject().AddComponent<TerrainBlock>();
		Vector3[] vertices = new Vector3[82];
		for (int i = 0; i < 41; i++)
		{
			vertices[2 * i] = new Vector3(i * 0.5f, i <= 10 ? -5f : 0f, 0f);
			vertices[2 * i + 1] = new Vector3(i * 0.5f, -8f, 0f);
		}
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		decors.attachDecors(block, mesh);
		List<float> high = block.GetComponentsInChildren<DecorSpawner>().Select(d => d.transform.localPosition.x).Where(x => x > 5f).ToList();
		Assert.NotEmpty(high);
		Assert.All(high, x => Assert.True(x >= 7f, "decor at " + x));
	}

	// Friends are drawn by their weights, which each spawn changes: after several spawns a draw
	// still gives a friend.
	[Fact]
	public void friendDrawsGiveAFriendAfterSeveralSpawns()
	{
		play(false);
		FriendManager friends = Object.FindObjectOfType<FriendManager>();
		Vector3 start = Object.FindObjectOfType<MainCharacterController>().transform.position;
		for (int i = 0; i < 4; i++) friends.spawnFriend((Constants.CharacterIds)i, start + new Vector3(10f * i, 0f, 0f));
		for (int i = 0; i < 300; i++) Assert.NotEqual(Constants.CharacterIds.CHARID_NONE, friends.selectFriend());
	}

	// In the air the hero turns to face his motion, and meets it once it is within one step's turn.
	[Fact]
	public void heroInTheAirTurnsToFaceHisMotion()
	{
		play(false);
		MainCharacterController hero = Object.FindObjectOfType<MainCharacterController>();
		Rigidbody2D body = hero.GetComponent<Rigidbody2D>();
		body.gravityScale = 0f;
		hero.transform.position += new Vector3(0f, 40f, 0f);
		hero.transform.rotation = Quaternion.Euler(0f, 0f, 0.3f);
		body.velocity = new Vector2(10f, 0f);
		Engine.run(0.2f);
		Assert.False(hero.isGrounded);
		Assert.True(body.rotation < 0.05f || body.rotation > 359.95f, "facing " + body.rotation);
	}
}
