using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Owns one run: the root script of the AP and tutorial scenes. It builds the run from its prefab,
/// starts the hero, terrain, themes and helpers, feeds them while the hero runs, offers one
/// continue after the landslide catches the hero and then shows the results.
/// </summary>
public class GameHandler : MonoBehaviour
{
	private const string RUN_PREFAB = "Game/Run";
	private const string TUTORIAL_PREFAB = "Game/TutorialRun";
	private const string BACKGROUND_PREFAB = "Game/Background";
	private const string PARTICLES_PREFAB = "Game/Particles";
	private const string POPUPS_PREFAB = "Game/Popups";

	// The world is shifted back to the origin once the hero is this far from it, so the hero
	// stays within the comic strip's sweep (x 30 to -60).
	private const float TELEPORT_DISTANCE = 20.0f;
	private const float DIFFICULTY_DISTANCE = 500.0f;
	private const float THEME_DISTANCE = 1000.0f;
	private const float STAND_CHANCE = 25.0f;
	private const float DEATH_DELAY = 1.0f;

	private const int SPIN_SCORE = 100;
	private const int RIDE_SCORE = 250;

	// The run's character for each friend of the Equip tab, in CharacterFriendsIds order: the
	// hero alone, Peppermint Patty, and Shermy, who has no character in the run.
	private static readonly Constants.CharacterIds[] EQUIPPED_FRIENDS = { Constants.CharacterIds.CHARID_NONE, Constants.CharacterIds.CHARID_PATTY, Constants.CharacterIds.CHARID_NONE };

	private static GameHandler s_instance = null;

	private bool m_isTutorial;
	private MainCharacterController m_hero;
	private TerrainHandler m_terrain;
	private ThemeHandler m_themeHandler;
	private DecorManager m_decorManager;
	private FriendManager m_friendManager;
	private FlyingVehicle m_flyingVehicle;
	private PickupCharacterManager m_standManager;
	private Landslide m_landslide;
	private ContinuePopup m_continuePopup;

	private bool m_isRunning = false;
	private bool m_hasContinued = false;
	private bool m_isTransitioning = false;
	private bool m_doubleCoins = false;
	private Constants.Themes m_theme = Constants.Themes.THEME_AUTUMN;

	private int m_spinScore = 0;
	private int m_rides = 0;
	private int m_blocksSeen = 0;
	private float m_startTime = 0.0f;
	// What the missions were last told: the friend ridden, distance, coins and Woodstocks.
	private Constants.CharacterIds m_ride = Constants.CharacterIds.CHARID_NONE;
	private float m_missionDistance = 0.0f;
	private int m_missionCoins = 0;
	private int m_missionWoodstocks = 0;
	// The speed-boost extra the background was last given.
	private float m_backgroundBoost = 0.0f;
	private float m_nextDifficultyDistance = DIFFICULTY_DISTANCE;
	private float m_nextThemeDistance = THEME_DISTANCE;

	public static GameHandler instance
	{
		get { return s_instance; }
	}

	/// <summary>
	/// The hero reached a TransitionTrigger (on the cliff after a jump block): the next unlocked
	/// theme's background sweeps in behind the comic strip.
	/// </summary>
	public void triggerChangeTheme()
	{
		if (m_isTransitioning)
		{
			return;
		}

		BackgroundManager background = BackgroundManager.getInstance();
		int next = (background.getThemes().IndexOf(m_theme) + 1) % background.totalAvailableThemes();
		m_theme = background.getThemes()[next];
		m_isTransitioning = true;

		background.changeTheme(m_theme);
		m_themeHandler.setTheme(m_theme);
		background.showTransition(m_themeHandler.bgm);
	}

	/// <summary>
	/// The comic strip passed the hero: the terrain, its decors and the landslide take the new
	/// theme.
	/// </summary>
	public void finalizeTransition()
	{
		if (!m_isTransitioning)
		{
			return;
		}

		m_isTransitioning = false;
		applyTheme(true);
	}

	private void applyTheme(bool p_applyToCurrentBlocks)
	{
		m_terrain.setTexturesAndMaterials(m_themeHandler.terrainTexture, m_themeHandler.terrainMaterial, m_themeHandler.capTexture, m_themeHandler.capMaterial, p_applyToCurrentBlocks);
		m_decorManager.setDecors(m_themeHandler.terrainDecors);
		m_landslide.setTheme(m_themeHandler.landslideSprite, m_themeHandler.landslideSfx);
	}

	private void Awake()
	{
		s_instance = this;
	}

	private void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}

	private IEnumerator Start()
	{
		m_isTutorial = MainGameManager.getInstance().scene == SCENE.TUTORIAL;

		if (null == BackgroundManager.getInstance())
		{
			Instantiate(Resources.Load<GameObject>(BACKGROUND_PREFAB));
		}
		if (null == ParticleEffectManager.getInstance())
		{
			Instantiate(Resources.Load<GameObject>(PARTICLES_PREFAB));
		}

		GameObject run = Instantiate(Resources.Load<GameObject>(m_isTutorial ? TUTORIAL_PREFAB : RUN_PREFAB));
		m_hero = run.GetComponentInChildren<MainCharacterController>();
		// The hero is a root object: its collisions test the root's "Player" tag.
		m_hero.transform.parent = null;
		m_terrain = run.GetComponentInChildren<TerrainHandler>();
		m_themeHandler = run.GetComponentInChildren<ThemeHandler>();
		m_decorManager = run.GetComponentInChildren<DecorManager>();
		m_friendManager = run.GetComponentInChildren<FriendManager>();
		m_flyingVehicle = run.GetComponentInChildren<FlyingVehicle>();
		m_standManager = run.GetComponentInChildren<PickupCharacterManager>();
		m_landslide = run.GetComponentInChildren<Landslide>();
		// The run's popups join the scene's popup manager, which shows them.
		Instantiate(Resources.Load<GameObject>(POPUPS_PREFAB)).transform.SetParent(PopupManager.getInstance().transform);
		m_continuePopup = PopupManager.getInstance().getPopup<ContinuePopup>();
		run.transform.Find("PauseButton").GetComponent<Button>().onClick.AddListener(pause);

		foreach (TutorialFriendSpawner spawner in run.GetComponentsInChildren<TutorialFriendSpawner>())
		{
			spawner.onTriggerFriendSpawn = spawnFriend;
		}
		foreach (TutorialWoodstockSpawner spawner in run.GetComponentsInChildren<TutorialWoodstockSpawner>())
		{
			spawner.onTriggerWoodstockSpawn = m_standManager.spawnPickupStand;
		}

		// The components' own Start (rigidbodies, lists) runs before the run is set up.
		yield return null;

		SessionData.instance.apSession.reset();
		SessionData.BriefingData briefing = SessionData.instance.briefingSession;
		PowerupHandler.instance.setPowerups(briefing.equippedPowerups.ToArray());
		Constants.CharacterIds friend = EQUIPPED_FRIENDS[(int)briefing.equippedFriend];
		// Logged while the briefing still holds the choice and the passive effects are not yet used up.
		Globals.getTracking().sendLogEquipBriefing();
		Globals.getTracking().sendLogEnterActionPhase();
		briefing.finalize();

		SaveHandler.SaveData save = SaveHandler.instance.saveData;
		bool presentsGalore = save.inventoryPresentGalloreEffect > 0;
		m_doubleCoins = save.inventoryDoubleCoinEffect > 0;
		if (presentsGalore)
		{
			save.inventoryPresentGalloreEffect--;
		}
		if (m_doubleCoins)
		{
			save.inventoryDoubleCoinEffect--;
		}

		m_hero.loadCostume(save.currentCostume);
		m_hero.onEquippedFriendChanged = onRideChanged;
		MysteryGiftManager.getInstance().addGiftReceivedEvent(onGiftReceived);

		m_terrain.setGiftRates(presentsGalore ? Constants.MYSTERYGIFT_SPAWN_RATE_GALORE : Constants.MYSTERYGIFT_SPAWN_RATE_NORMAL);
		m_terrain.setSpeedBoostRates(Constants.SPEEDBOOST_SPAWN_RATE_NORMAL);
		m_terrain.setTrophiesActive(save.inventoryTrophy != Constants.TrophyTypeIds.GOLD);
		m_themeHandler.setTheme(m_theme);
		applyTheme(false);
		m_terrain.startGenerating();

		BackgroundManager.getInstance().load();
		BackgroundManager.getInstance().forceChangeTheme(m_theme);
		// The background outlives a run: a boost left from the last one is cleared.
		BackgroundManager.getInstance().speed(m_hero.defaultMaxSpeed);
		BackgroundManager.getInstance().additionalSpeed(m_backgroundBoost);
		ParticleEffectManager.getInstance().load();

		m_friendManager.setReferencePoint(m_hero.transform);
		m_flyingVehicle.setReferenceCharacter(m_hero);

		// The hero stays kinematic until the first block is under it.
		while (null == m_terrain.firstBlock)
		{
			yield return null;
		}

		putHeroOnGround();
		m_hero.resetCharacter();
		m_hero.resetDistanceCounter();
		m_hero.enableSFX();
		m_hero.startRunning();
		m_landslide.startMoving();
		m_landslide.onTouchTarget = onDeath;

		// The friend paid for in the Equip tab stands where the hero starts, so the hero rides it.
		if (friend != Constants.CharacterIds.CHARID_NONE)
		{
			spawnFriend(m_terrain.getPointAtX(m_hero.transform.position.x), friend, false);
			MissionHandler.getInstance().onStartWithFriendsValueChanged(save.currentCostume, friend, 1);
		}

		AudioManager.getInstance().playBgm(m_themeHandler.bgm);
		m_startTime = Time.time;
		m_isRunning = true;
	}

	private void Update()
	{
		if (!m_isRunning)
		{
			return;
		}

		float distance = m_hero.distanceTravelled;
		updateMissions(distance);

		if (m_friendManager.canSpawn)
		{
			// Off the generated ground the spawn waits for a later frame.
			Vector2 ground = m_terrain.getPointAtX(m_friendManager.preferredSpawnPoint.x);
			if (ground != Vector2.zero)
			{
				spawnFriend(ground, Constants.CharacterIds.CHARID_ANY, false);
			}
		}

		if (!m_flyingVehicle.isActive)
		{
			m_flyingVehicle.checkSpawn();
		}

		if (m_terrain.blocksSpawned > m_blocksSeen)
		{
			m_blocksSeen = m_terrain.blocksSpawned;
			if (m_blocksSeen > 1 && Random.Range(0.0f, 100.0f) < STAND_CHANCE)
			{
				TerrainBlock block = m_terrain.lastBlock;
				m_standManager.spawnPickupStand(block.transform, block.getRandomPoint());
			}
		}

		if (distance >= m_nextDifficultyDistance)
		{
			m_nextDifficultyDistance += DIFFICULTY_DISTANCE;
			m_terrain.increaseDifficulty();
		}

		if (distance >= m_nextThemeDistance)
		{
			m_nextThemeDistance += THEME_DISTANCE;
			if (BackgroundManager.getInstance().totalAvailableThemes() > 1 && !m_isTransitioning)
			{
				m_terrain.readyTransition();
			}
		}

		m_terrain.setSpeedBoostRates(PowerupHandler.instance.isActive(Constants.PowerupIds.PWRUP_SPEEDBOOST) ? Constants.SPEEDBOOST_SPAWN_RATE_MORE : Constants.SPEEDBOOST_SPAWN_RATE_NORMAL);

		// Sent only when it changes: a theme transition speeds up the middleground the same way.
		float boost = m_hero.speedBoostOn ? m_hero.speedBoostAdditionalSpeed : 0.0f;
		if (boost != m_backgroundBoost)
		{
			m_backgroundBoost = boost;
			BackgroundManager.getInstance().additionalSpeed(boost);
		}

		// A rider moves with the friend it sits on, so only a hero on foot is shifted.
		if (Mathf.Abs(m_hero.transform.position.x) > TELEPORT_DISTANCE && null == m_hero.transform.parent)
		{
			teleport(-m_hero.transform.position);
		}
	}

	/// <summary>
	/// hasLanded holds for one physics step, so each landing is counted once; the hero's count is
	/// then cleared, since a landing without a spin leaves the previous count in place.
	/// </summary>
	private void FixedUpdate()
	{
		if (m_isRunning && m_hero.hasLanded && m_hero.spins > 0)
		{
			m_spinScore += (int)(m_hero.spins * SPIN_SCORE * m_hero.spinScoreMultiplier);
			MissionHandler.getInstance().onSpinChanged(SaveHandler.instance.saveData.currentCostume, m_ride, m_hero.spins, m_hero.numPickupCharacters);
			m_hero.resetSpins();
		}
	}

	private void teleport(Vector3 p_offset)
	{
		m_hero.teleport(p_offset);
		m_terrain.teleport(p_offset);
		m_friendManager.teleport(p_offset);
		m_flyingVehicle.teleport(p_offset);
		m_standManager.teleport(p_offset);
		m_landslide.teleport(p_offset);
	}

	/// <summary>
	/// Spawns a friend with its feet at the given point; CHARID_ANY picks one by FriendManager's
	/// weights. A moving friend starts running at once.
	/// </summary>
	private void spawnFriend(Vector3 p_position, Constants.CharacterIds p_id, bool p_moveCharacter)
	{
		if (p_id == Constants.CharacterIds.CHARID_ANY)
		{
			p_id = m_friendManager.selectFriend();
		}
		if (p_id == Constants.CharacterIds.CHARID_NONE)
		{
			return;
		}

		FriendController friend = m_friendManager.spawnFriend(p_id, p_position);
		if (null != friend && p_moveCharacter)
		{
			friend.startRunning();
		}
	}

	private void onRideChanged(Constants.CharacterIds p_id)
	{
		m_ride = p_id;
		if (p_id != Constants.CharacterIds.CHARID_NONE)
		{
			MissionHandler.getInstance().onFriendEquippedChanged(SaveHandler.instance.saveData.currentCostume, p_id);
		}
		if (p_id >= Constants.CharacterIds.CHARID_LINUS && p_id < Constants.CharacterIds.CHARID_WOODSTOCK)
		{
			++m_rides;
		}
	}

	private void pause()
	{
		if (!m_isRunning)
		{
			return;
		}

		Time.timeScale = 0.0f;
		IGMPopup popup = PopupManager.getInstance().showPopup<IGMPopup>(Constants.Popups.IGM_POPUP);
		popup.onCloseCallback = resume;
		popup.onRetryCallback = resume;
		popup.onHomeCallback = resume;
	}

	private void resume()
	{
		Time.timeScale = 1.0f;
	}

	/// <summary>
	/// The caught hero is held where it fell, so it gathers nothing more while the run ends.
	/// </summary>
	private void onDeath()
	{
		m_isRunning = false;
		m_hero.disableRigidbody(true);
		StartCoroutine(endRun());
	}

	private IEnumerator endRun()
	{
		yield return new WaitForSeconds(DEATH_DELAY);

		if (!m_hasContinued)
		{
			m_hasContinued = true;
			m_continuePopup.onAdFinished = onContinue;
			m_continuePopup.onSkip = onSkipContinue;
			m_continuePopup.show();
			m_continuePopup.startTimer(Constants.CONTINUE_COUNTDOWN, Constants.CONTINUE_DELAY);
		}
		else
		{
			showResults();
		}
	}

	private void onSkipContinue()
	{
		Globals.getTracking().sendLogUseContinueWithSkip();
		showResults();
	}

	private void onContinue()
	{
		m_continuePopup.onSkip = null;
		Globals.getTracking().sendLogUseContinueWithAdView();
		// A hero thrown off a ride is caught in the air: it starts again on the ground, as at the start.
		putHeroOnGround();
		m_hero.resetCharacter();
		m_hero.recover();
		m_hero.startRunning();
		m_landslide.startMoving();
		PowerupHandler.instance.onContinue();
		MissionHandler.getInstance().onUseContinueValueChanged(SaveHandler.instance.saveData.currentCostume, m_ride);
		m_isRunning = true;
	}

	private void putHeroOnGround()
	{
		Vector3 position = m_hero.transform.position;
		m_hero.transform.position = new Vector3(position.x, m_terrain.getPointAtX(position.x).y + 1.0f, position.z);
	}

	private void showResults()
	{
		int distanceScore = (int)m_hero.distanceTravelled;
		int rideScore = m_rides * RIDE_SCORE;
		MissionHandler.getInstance().onScoreValueChanged(SaveHandler.instance.saveData.currentCostume, m_ride, distanceScore + m_spinScore + rideScore, m_hero.numPickupCharacters);
		int missionScore = MissionHandler.getInstance().getTotalRewards();
		int total = distanceScore + m_spinScore + rideScore + missionScore;
		int coins = CoinManager.getInstance().coins * (m_doubleCoins ? Constants.DOUBLE_COIN : 1) + MissionHandler.getInstance().bonusCoins();
		float km = m_hero.distanceTravelled * Constants.UNIT_TO_KM;
		bool completed = MissionHandler.getInstance().getAllMissionsComepleted() > 0;

		SessionData.APSession session = SessionData.instance.apSession;
		session.score = total;
		session.coins = coins;
		session.scoreFromSpins = m_spinScore;
		session.distance = m_hero.distanceTravelled;

		TrackingData tracking = Globals.getTracking();
		if (m_isTutorial)
		{
			SaveHandler.instance.appSaveData.isTutorialEnabled = false;
			SaveHandler.instance.save(SaveHandler.SAVE_BOTH);
			tracking.sendLogInteractiveTutorial(Time.time - m_startTime);
		}

		tracking.sessionDistance = km;
		tracking.coinsEarnedNormally = CoinManager.getInstance().coins - CoinManager.getInstance().giftCoins;
		tracking.coinsThroughMysteryGift = CoinManager.getInstance().giftCoins;
		tracking.totalCoins = coins;
		tracking.sendLogGameOver(Time.time - m_startTime, m_terrain.currentDifficulty);
		tracking.resetGameVariables();

		DebriefingPopup results = PopupManager.getInstance().showPopup<DebriefingPopup>(Constants.Popups.DEBRIEFING_POPUP);
		results.initialized(completed, km, m_spinScore, rideScore, missionScore, total, coins);
		results.startRolling();
		// Paid above: completed missions give way to new ones, saved with the daily progress.
		MissionHandler.getInstance().updateMissionCompleted();
	}

	private void onGiftReceived(int p_gifts)
	{
		MissionHandler.getInstance().onGiftChanged(SaveHandler.instance.saveData.currentCostume, m_ride, p_gifts);
	}

	/// <summary>
	/// Tells the missions what changed since the last frame: the distance in km, the coins, the
	/// time in the air, the time played, each Woodstock picked up, with the friend being ridden.
	/// </summary>
	private void updateMissions(float p_distance)
	{
		MissionHandler missions = MissionHandler.getInstance();
		SnoopyCostumeType costume = SaveHandler.instance.saveData.currentCostume;
		int woodstocks = m_hero.numPickupCharacters;
		int coins = CoinManager.getInstance().coins;

		missions.onDistanceChanged(costume, m_ride, (p_distance - m_missionDistance) * Constants.UNIT_TO_KM, woodstocks);
		m_missionDistance = p_distance;
		if (coins > m_missionCoins)
		{
			missions.onCoinChanged(costume, m_ride, coins - m_missionCoins, woodstocks);
			m_missionCoins = coins;
		}
		if (!m_hero.isGrounded)
		{
			missions.onAirTimeChanged(costume, m_ride, Time.deltaTime, woodstocks);
		}
		missions.onSpendMinutesPlayingValueChanged(costume, m_ride, Time.deltaTime);
		if (woodstocks > m_missionWoodstocks)
		{
			missions.onWoodstockEquippedValueChanged(costume, m_ride, woodstocks);
		}
		m_missionWoodstocks = woodstocks;
	}
}
