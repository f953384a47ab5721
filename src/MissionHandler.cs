/*
 * Keeps three rotating missions and one daily mission, and persists their state through
 * SaveHandler. On Start, a coroutine reads the mission catalog and groups its indices by type. It
 * then restores the saved slots or rolls new ones, and wraps each slot in a MissionEvent whose
 * completion calls back here. Gameplay code reports progress through the on...Changed methods,
 * which pass values to every unfinished event and to the daily event. updateMissionCompleted
 * replaces finished slots. The daily mission is reloaded when server time shows a day has passed,
 * and Update ticks the countdown toward that moment.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tools.Utils;

public class MissionHandler : MonoBehaviour
{
	/// <summary>
	/// Singleton reference set in Awake; it stays null until the first instance wakes, so
	/// getInstance returns null before then.
	/// </summary>
	public static MissionHandler s_instance = null;
	
	/// <summary>
	/// Every value of the mission type enum, including NONE, filled once in Start;
	/// getAvailableMissionType copies it and removes entries, so this array itself never changes.
	/// </summary>
	private Constants.MissionTypeIds[] m_missionTypeEnums;
	
	private List<Mission> m_missionList;
	
	/// <summary>
	/// Each per-type list holds indices into m_missionList, not mission objects; randomMissionId
	/// picks one of them after choosing a type.
	/// </summary>
	private List<int> m_distanceMissionIdList;
	private List<int> m_riderMissionIdList;
	private List<int> m_journeyMissionIdList;
	private List<int> m_partnerMissionIdList;
	private List<int> m_dizzyMissionIdList;
	private List<int> m_flierMissionIdList;
	private List<int> m_richMissionIdList;
	private List<int> m_treasurerMissionIdList;
	private List<int> m_santaMissionIdList;
	private List<int> m_partyMissionIdList;

	/// <summary>
	/// m_currentMissions, m_currentIds and m_currentMDifficulty are parallel lists: slot i of each
	/// describes the same mission, so every insert or removal must touch all three at the same
	/// index.
	/// </summary>
	private List<Mission> m_currentMissions;

	private List<int> m_currentIds;
	/// <summary>
	/// Filled by updateMissionEvents with slot indices of completed events; entries are appended
	/// and never removed here.
	/// </summary>
	private List<int> m_missionCompletedIds;
	private List<Constants.MissionDifficultyIds> m_currentMDifficulty;
	private MissionDifficultyHandler m_diffHandler;

	private MissionEvent[] m_missionEvent;
	
	private Sprite m_dailyMissionRewardIcon;
	private DailyMission m_currentDailyMission;
	private DailyMissionEvent m_dailyMissionEvent;
	/// <summary>
	/// Remaining time until the next daily rollover, recomputed once per second by
	/// updateDailyMissionCountdownTimer.
	/// </summary>
	private TimeSpan m_dailyMissionTimer = TimeSpan.Zero;
	/// <summary>
	/// Holds the saved rollover base time as a string; it stays empty until
	/// checkDailyMissionTimestamp runs online, and the countdown is skipped while it is empty.
	/// </summary>
	private string lastPlayedTimestamp = string.Empty;
	private bool m_dailyMissionAvailable;
	private bool m_dailyMissionCompleted;
	private bool m_dailyMissionInitialized;
	/// <summary>
	/// Type of the mission most recently replaced; excluded from the next roll, and also used as
	/// the divisor in randomSeed.
	/// </summary>
	private Constants.MissionTypeIds m_previousMissionType = Constants.MissionTypeIds.NONE;

	private long m_serverTimeInLong;
	private DateTime m_currentDateTime = DateTime.MinValue;
	private DateTime m_lastPlayedDateTime = DateTime.MinValue;
	private Action m_newDailyMissionLoaded;
	private Action m_dailyMissionCompletedCallback;

	private MissionStringsHandler m_stringHandler;

	/// <summary>
	/// Accumulates frame time so the countdown advances in whole one-second steps.
	/// </summary>
	private float m_tick = 0f;

	private int m_randomSeed;


	/// <summary>
	/// Bonus tiers used by bonusMissionReward: three of one difficulty, two of one difficulty,
	/// three consecutive difficulties, and a fallback.
	/// </summary>
	private const int ALL_EASY_REWARD = 150;
	private const int ALL_NORMAL_REWARD = 300;
	private const int ALL_CHALLENGING_REWARD = 450;
	private const int ALL_HARD_REWARD = 600;
	private const int ALL_EXTREME_REWARD = 750;

	private const int TWO_EASY_REWARD = 100;
	private const int TWO_NORMAL_REWARD = 200;
	private const int TWO_CHALLENGING_REWARD = 300;
	private const int TWO_HARD_REWARD = 400;
	private const int TWO_EXTREME_REWARD = 500;

	private const int EASY_NORMAL_CHALLENGE = 200;
	private const int NORMAL_CHALLENGE_HARD = 300;
	private const int CHALLENGE_HARD_EXTREME = 400;

	private const int GENERIC_REWARD = 150;

	/// <summary>
	/// Used both as the hour threshold in checkDailyMissionTimestamp and, multiplied by 60, as the
	/// minute length of the countdown.
	/// </summary>
	private const int HOURS_TO_DAYS = 24;

	/// <summary>
	/// Shown by getDailyMissionTimerInString when no valid countdown exists yet.
	/// </summary>
	private const string NULL_DAILYMISSION_TIMER = "??:??:??";

	private enum DMcallbackIds
	{
		LOAD_NEW_MISSION = 0,
		LOAD_CURRENT_MISSION,
		NO_INTERNET
	}

	public static MissionHandler getInstance()
	{
		return(s_instance);
	}

	/// <summary>
	/// Picks a numeric format for objective values: "N2" gives two decimals with group separators,
	/// so 1234.5 shows as 1,234.50 under an invariant-style culture, and "g" gives the shortest
	/// general form, so 12 stays 12.
	/// </summary>
	public string missionStringFormat(Constants.MissionTypeIds p_type)
	{
		string fString = string.Empty;

		switch(p_type)
		{
		case Constants.MissionTypeIds.DISTANCE:
		case Constants.MissionTypeIds.JOURNEY:
		case Constants.MissionTypeIds.PARTNER:
		case Constants.MissionTypeIds.FLIER:
			fString = "N2";
			break;
		default:
			fString = "g";
			break;
		}
		
		
		return(fString);
	}	

	/// <summary>
	/// Same choice as the overload above, but keyed by daily mission type, where travel and
	/// minutes-played values use two decimals.
	/// </summary>
	public string missionStringFormat(Constants.DailyMissionTypeIds p_type)
	{
		string fString = string.Empty;

		switch(p_type)
		{
			// 0 Decimal 2 PLaces 
			case Constants.DailyMissionTypeIds.TRAVEL:
			case Constants.DailyMissionTypeIds.SPEND_MINUTES:
				fString = "N2";
				break;
			default:
				fString = "g";
				break;
		}
		
		
		return(fString);
	}

	/// <summary>
	/// Single listener slot: assigning replaces any earlier callback, unlike
	/// newDailyMissionLoadedCallback, which accumulates them.
	/// </summary>
	public System.Action dailyMissionCompleteCallback
	{
		get
		{
			return (m_dailyMissionCompletedCallback);
		}
		set
		{
			m_dailyMissionCompletedCallback = value;
		}
	}

	/// <summary>
	/// A second instance removes only its own component and returns, so the first instance keeps
	/// all mission state across scene loads.
	/// </summary>
	private void Awake()
	{
		if(s_instance != null)
		{
			Destroy(this);
			return;
		}
		
		s_instance = this;
		DontDestroyOnLoad(this);
	}

	// Use this for initialization
	private void Start()
	{
		// All lists must exist before the loadMissions coroutine runs, because
		// initializedMissionIds and reset append to them.
		m_diffHandler = new MissionDifficultyHandler();

		m_distanceMissionIdList = new List<int>();
		m_riderMissionIdList = new List<int>();
		m_journeyMissionIdList = new List<int>();
		m_partnerMissionIdList = new List<int>();
		m_dizzyMissionIdList = new List<int>();
		m_flierMissionIdList = new List<int>();
		m_richMissionIdList = new List<int>();
		m_treasurerMissionIdList = new List<int>();
		m_santaMissionIdList = new List<int>();
		m_partyMissionIdList = new List<int>();

		m_currentMissions = new List<Mission>();
		m_currentMDifficulty = new List<Constants.MissionDifficultyIds>();
		
		m_missionTypeEnums = (Constants.MissionTypeIds[]) Enum.GetValues(typeof(Constants.MissionTypeIds));
	
		m_currentIds = new List<int>();
		m_missionCompletedIds = new List<int>();

		StartCoroutine(loadMissions());
		
		// sync callback when syncing is done
		MainGameManager.getInstance().onSyncComplete += syncDailyMission;
	}

	void Update()
	{
		// The countdown is frozen while the AP scene is active and resumes from the last simulated
		// time afterwards.
		if (MainGameManager.getInstance().scene != SCENE.AP)
		{
			updateDailyMissionCountdownTimer();
		}
	}
	
	private void OnApplicationQuit()
	{
		if(null != SaveHandler.instance)
		{
			// Quitting writes the three slots and the daily progress to disk; this is skipped when
			// no SaveHandler exists.
			saveMissions();
		}
	}

	/// <summary>
	/// Waits one fixed update before building the string handler; getMissionDescription and
	/// getDailyMissionDescription need it, so completion popups depend on this having run.
	/// </summary>
	private IEnumerator loadMissionStrings()
	{
		yield return new WaitForFixedUpdate();
		
		m_stringHandler = new MissionStringsHandler();
		m_stringHandler.loadStrings();
	}

	/// <summary>
	/// Order matters: the catalog must be read before initializedMissionIds indexes it, and reset
	/// needs those index lists to roll missions. The icon coroutine reads the daily mission chosen
	/// by loadDailyMission.
	/// </summary>
	private IEnumerator loadMissions()
	{
		yield return new WaitForEndOfFrame();
		m_missionList = new List<Mission>();
		m_missionList = SingletonAsset<MissionSettings>.instance.getMissionList();
	
		yield return new WaitForEndOfFrame();
		initializedMissionIds();
		reset();
		
		loadDailyMission();

		StartCoroutine(loadDailyMissionRewardIcon());
		
		StartCoroutine(loadMissionStrings());
	}

	/// <summary>
	/// Restores the saved daily mission first, so it still shows offline. When online, it replaces
	/// that mission if a day has passed or if none was saved. The event is then built with saved
	/// progress and dailyMissionCompleted as its completion callback.
	/// </summary>
	private void loadDailyMission()
	{
		int previousDailyMissionId = SaveHandler.instance.saveData.m_previousDailyMissionId;
		float currentProgress = 0;
		m_dailyMissionAvailable = false;

		// A saved id of -1 means no daily mission has been stored yet.
		if (previousDailyMissionId != -1)
		{
			m_currentDailyMission = SingletonAsset<MissionSettings>.instance.getDailyMission(previousDailyMissionId);
			m_dailyMissionAvailable = true;
		}
		
		if (Globals.hasInternet())
		{
			bool timestampAllowUpdate = checkDailyMissionTimestamp();

			// checkDailyMissionTimestamp must run even when a mission was saved, since it also
			// sets lastPlayedTimestamp, which the countdown needs.
			if (timestampAllowUpdate || previousDailyMissionId == -1)
			{
				// Obtain next random daily mission
				m_currentDailyMission = SingletonAsset<MissionSettings>.instance.getDailyMission(-1); 

				// reset progress 
				SaveHandler.instance.saveData.resetDailyMissionProgress();
                
				m_dailyMissionAvailable = true;
			}
		}
		
		// Read after any reset above, so a new day takes whatever completion flag the save holds
		// after resetDailyMissionProgress.
		m_dailyMissionCompleted = SaveHandler.instance.saveData.m_dailyMissionCompleted;

		if (null != m_currentDailyMission)
		{
			// load progress
			currentProgress = SaveHandler.instance.saveData.m_dailyMissionProgress;
			
			// load data
			m_dailyMissionEvent = new DailyMissionEvent(m_currentDailyMission,
                                                        dailyMissionCompleted,currentProgress);

			// load all character progress map
			if (m_currentDailyMission.chracterEquipped == Constants.CharacterIds.CHARID_ANY)
			{
				// Restores ride progress for every character id from CHARID_LINUS to CHARID_MARCIE
				// inclusive, so the saved array must have an entry for each of those ids.
				for (int i = (int)Constants.CharacterIds.CHARID_LINUS; 
					i <= (int)Constants.CharacterIds.CHARID_MARCIE; i++)
				{
					// The saved array is indexed directly by character id value, so its length
					// must exceed the CHARID_MARCIE value.
					m_dailyMissionEvent.initRideAllFriendsProgress(i, SaveHandler.instance.saveData.m_rideAllCharactersProgress[i]);
				}
			}
			
			m_dailyMissionInitialized = true;
		}
		else if (m_dailyMissionAvailable)
		{
			// Reached only when m_dailyMissionAvailable is set but the lookup left
			// m_currentDailyMission null; progress starts at zero and m_dailyMissionInitialized
			// stays false, so the countdown does not run.
			m_dailyMissionEvent = new DailyMissionEvent(m_currentDailyMission,
                                                        dailyMissionCompleted, 0);
		}
	}
	
	/// <summary>
	/// Refreshes m_currentDateTime from the server timestamp without touching the saved daily
	/// timestamp or skips.
	/// </summary>
	private void checkServerTime()
	{
		m_serverTimeInLong = long.Parse(MainGameManager.getInstance().getServerTimeStamp()) / 10000L;
		m_currentDateTime = ToolsUtils.convertFromUnixTimeStamp(Convert.ToDouble(m_serverTimeInLong));
	}

	/// <summary>
	/// Returns true when at least 24 hours separate server time from the saved base time, or when
	/// none is saved. In that case it stores the start of the current server day as the new base,
	/// grants three skips and clears daily progress.
	/// </summary>
	private bool checkDailyMissionTimestamp()
	{
		m_serverTimeInLong = long.Parse(MainGameManager.getInstance().getServerTimeStamp()) / 10000L;
		
        lastPlayedTimestamp = SaveHandler.instance.saveData.m_dailyMissionTimeStamp;
		m_currentDateTime = ToolsUtils.convertFromUnixTimeStamp(Convert.ToDouble(m_serverTimeInLong)); 

		double timestampDiff = 0;
		
		if (string.Empty != lastPlayedTimestamp)
		{   
			// The stored string is written by DateTime.ToString below, so parsing depends on both
			// using the same culture format.
			m_lastPlayedDateTime = DateTime.Parse(lastPlayedTimestamp);
			timestampDiff = (m_currentDateTime.Subtract(m_lastPlayedDateTime)).TotalHours;
			
		}
		
		// if exceed 24 hours or first time loading game
		if (timestampDiff >= HOURS_TO_DAYS || lastPlayedTimestamp == string.Empty)
		{
			// Subtracting TimeOfDay gives midnight of the server day: 15:30 becomes 00:00 of the
			// same date, so the next rollover is measured from midnight rather than from the
			// moment of play.
			lastPlayedTimestamp = (m_currentDateTime.Subtract( m_currentDateTime.TimeOfDay)).ToString();
			SaveHandler.instance.saveData.m_dailyMissionTimeStamp = lastPlayedTimestamp;
			SaveHandler.instance.saveData.m_availableMissionSkip = 3;
			SaveHandler.instance.saveData.resetDailyMissionProgress();
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Ticks the daily countdown once per second while the daily mission is set up, its timestamp
	/// has been read online and the device is online, and loads a new daily mission when the
	/// countdown hits zero.
	/// </summary>
	private void updateDailyMissionCountdownTimer()
	{
		if (!m_dailyMissionInitialized || !Globals.hasInternet() || string.Empty == lastPlayedTimestamp)
		{
			return;
		}
		
		// Example: frame times of 0.4, 0.4 and 0.3 seconds reach 1.1 on the third frame, which
		// advances one second and resets the sum to zero, dropping the extra 0.1.
		m_tick += Time.deltaTime;
		if (m_tick < 1f) return;
		m_tick = 0f;
				
		// Server time is fetched once and then advanced locally by one second per tick instead of
		// being requested again.
		m_currentDateTime = m_currentDateTime.AddSeconds(1);

		m_lastPlayedDateTime = DateTime.Parse(lastPlayedTimestamp);
		// Target is base plus 1440 minutes. With base 00:00 and simulated time 23:59:58, the timer
		// is 00:00:02, and two ticks later it equals zero, which triggers the reload below.
		m_lastPlayedDateTime = m_lastPlayedDateTime.AddMinutes(HOURS_TO_DAYS*60); 
		
		m_dailyMissionTimer = m_lastPlayedDateTime.Subtract(m_currentDateTime);
		
		// if countdown is 0
		if (m_dailyMissionTimer == TimeSpan.Zero)
		{
            loadDailyMission();
            // Invoked without a null check, so at least one listener must be registered through
            // newDailyMissionLoadedCallback before a rollover occurs here.
            m_newDailyMissionLoaded();
			resetAvailableSkips();
		}
	}
	
	private void resetAvailableSkips()
	{
		SaveHandler.instance.saveData.m_availableMissionSkip = 3;
	}
	
	/// <summary>
	/// Copies exactly three slots into saveData, so m_currentIds and m_currentMDifficulty must hold
	/// three entries. The daily progress is then copied and everything is written to disk in one
	/// save call.
	/// </summary>
	private void saveMissions()
	{
		for (int i = 0; i < 3; i ++ )
		{
			SaveHandler.instance.saveData.m_currentMissionIdList[i] = m_currentIds[i];
			SaveHandler.instance.saveData.m_currentMissionDiffList[i] = m_currentMDifficulty[i];
		}
		
        // Save daily mission
        saveDailyMission();
        

		SaveHandler.instance.save(SaveHandler.SAVE_SAVEDATA);
	}
	
	/// <summary>
	/// Builds a fresh array of three events from the current slots. Whatever state the previous
	/// events held is not carried over, so callers rebuild only after changing slots.
	/// </summary>
	private void initializedMissionEvents()
	{
		m_missionEvent = new MissionEvent[3];

		if(m_missionEvent.Length > 0)
		{
			m_missionEvent.ToList().Clear();
		}

		for (int i = 0; i < 3; i++)
		{
            // A slot whose mission is null keeps a null event, and the on...Changed methods index
            // every entry without checking.
            if (null != m_currentMissions[i])
            {  
                m_missionEvent[i] = new MissionEvent(i,
                                                 m_currentMissions[i],
                                                 m_currentMDifficulty[i],
                                                 missionCompleted);
            }
        }
	}
	
	/// <summary>
	/// Appends the index of every completed event; calling it twice records the same slots twice.
	/// </summary>
	private void updateMissionEvents()
	{
		for (int i = 0; i < m_missionEvent.Length; i++)
		{
            
			if (m_missionEvent[i].isMissionCompleted)
			{
				m_missionCompletedIds.Add(i);
			}
		}
	}

	/// <summary>
	/// Stores each catalog position in the list for its type; a mission of any other type, such as
	/// NONE, is left out of every list and so can never be rolled.
	/// </summary>
	private void initializedMissionIds()
	{
		for(int i = 0; i < m_missionList.Count; i++ ) 
		{
			if(m_missionList[i].type == Constants.MissionTypeIds.DISTANCE) 
			{
				m_distanceMissionIdList.Add(i);
			}
			else if(m_missionList[i].type == Constants.MissionTypeIds.RIDER) 
			{
				m_riderMissionIdList.Add(i);
			}
			else if(m_missionList[i].type == Constants.MissionTypeIds.JOURNEY) 
			{
				m_journeyMissionIdList.Add(i);
			}
			else if(m_missionList[i].type == Constants.MissionTypeIds.PARTNER) 
			{
				m_partnerMissionIdList.Add(i);
			}
			else if(m_missionList[i].type == Constants.MissionTypeIds.DIZZY) 
			{
				m_dizzyMissionIdList.Add(i);
			}
			else if(m_missionList[i].type == Constants.MissionTypeIds.FLIER) 
			{
				m_flierMissionIdList.Add(i);
			}
			else if(m_missionList[i].type == Constants.MissionTypeIds.RICH) 
			{
				m_richMissionIdList.Add(i);
			}
			else if(m_missionList[i].type == Constants.MissionTypeIds.TREASURER) 
			{
				m_treasurerMissionIdList.Add(i);
			}
			else if(m_missionList[i].type == Constants.MissionTypeIds.SANTA) 
			{
				m_santaMissionIdList.Add(i);
			}
			else if(m_missionList[i].type == Constants.MissionTypeIds.PARTY) 
			{
				m_partyMissionIdList.Add(i);
			}
		}
	}
	
	/// <summary>
	/// Saved id -1 marks an empty slot and is skipped, so later slots move down; for example saved
	/// ids 4, -1, 9 become current ids 4, 9. Entries are appended, so the lists must start empty.
	/// </summary>
	private void loadCurrentMissions()
	{
		for (int i = 0; i < 3; i ++)
		{
			int missionId = SaveHandler.instance.saveData.m_currentMissionIdList[i];
			Constants.MissionDifficultyIds missionDifficulty = SaveHandler.instance.saveData.m_currentMissionDiffList[i];
			
			if(missionId != -1)
			{
				m_currentIds.Add(missionId);
				m_currentMDifficulty.Add(missionDifficulty);				
				m_currentMissions.Add(m_missionList[missionId]);
			}
		}
	}
	
	/// <summary>
	/// Fills the lists up to three with random missions and difficulties, and saves only when
	/// something was added.
	/// </summary>
	private void updateCurrentMissions()
	{
		if (m_currentIds.Count < 3)
		{
			while(m_currentIds.Count < 3)
			{
				int randMissionId = randomMissionId();
				Constants.MissionDifficultyIds missionDifficulty = m_diffHandler.getMissionDifficulty();
				
				m_currentIds.Add(randMissionId);
				m_currentMDifficulty.Add(missionDifficulty);
				m_currentMissions.Add(m_missionList[randMissionId]);
			}
			
			saveMissions();
		} 
	}

	/// <summary>
	/// Ignores missions not among the current slots. Otherwise it replaces that slot in place and
	/// rebuilds the events, which restarts progress held by the other slots' events.
	/// </summary>
	public void skipMission(Mission p_currMission)
	{
		
		if (!m_currentMissions.Contains(p_currMission)) 
		{
			return;
		}

		int missionIdx = m_currentMissions.IndexOf(p_currMission);
		
		changeCurrentMission(missionIdx);
		
		// Refresh mission and difficulty list
		refreshCurrentMissions();

		// Re-init mission events
		initializedMissionEvents();

	}
	
	/// <summary>
	/// The old mission is removed before rolling, so its type is excluded only through
	/// m_previousMissionType, while the two remaining missions exclude their own types through
	/// getAvailableMissionType.
	/// </summary>
	private void changeCurrentMission(int p_idx)
	{
		m_previousMissionType = m_currentMissions[p_idx].type;
		
		m_currentMissions.RemoveAt(p_idx);
		m_currentIds.RemoveAt(p_idx);
		m_currentMDifficulty.RemoveAt(p_idx);
		
		int randomId = randomMissionId();
		
		// Reinserting at p_idx keeps all three parallel lists aligned and keeps the replaced slot
		// in the same position.
		m_currentIds.Insert(p_idx, randomId);
		m_currentMissions.Insert(p_idx, m_missionList[randomId]);
		m_currentMDifficulty.Insert(p_idx, m_diffHandler.getMissionDifficulty());
	}

	/// <summary>
	/// Rebuilds the mission objects from the ids so that m_currentMissions always reflects
	/// m_currentIds.
	/// </summary>
	private void refreshCurrentMissions()
	{
		m_currentMissions.Clear();
		
		for (int i = 0; i < m_currentIds.Count; i ++)
		{
			m_currentMissions.Add(m_missionList[m_currentIds[i]]);
		}
	}
	
	/// <summary>
	/// Picks a random type from the available ones, then a random mission index of that type.
	/// UnityEngine.Random.Range with ints excludes its upper bound, so Range(0, Count) always
	/// yields a valid index when Count is above zero. The chosen type's list, and the available
	/// list, must not be empty.
	/// </summary>
	private int randomMissionId()
	{
		if (SaveHandler.instance.m_chronologicalSkip)
		{
			// With the chronological flag set, missions come in catalog order from cheatMissionId
			// instead of randomly.
			return (cheatMissionId());
		}
		
		randomSeed();

        int missionId = -1;
		
		List<Constants.MissionTypeIds> availableMissionTypes = new List<Constants.MissionTypeIds>(getAvailableMissionType()); 
		Constants.MissionTypeIds randType = availableMissionTypes[UnityEngine.Random.Range(0,availableMissionTypes.Count)];
		
		for (int i = 0; i < m_currentMissions.Count; i++)
		{
			// If the pick matches a current slot's type, that type is dropped and another is drawn
			// from what remains.
			if (randType == m_currentMissions[i].type)
			{
				// reroll mission to prevent duplicate
				availableMissionTypes.Remove(randType);
				randType = availableMissionTypes[UnityEngine.Random.Range(0,availableMissionTypes.Count)];
			}
		}

		if(randType == Constants.MissionTypeIds.DISTANCE) 
		{
			missionId = m_distanceMissionIdList[UnityEngine.Random.Range(0,
			                                                                m_distanceMissionIdList.Count)];
		}
		else if(randType == Constants.MissionTypeIds.RIDER) 
		{
			missionId = m_riderMissionIdList[UnityEngine.Random.Range(0,
			                                                                 m_riderMissionIdList.Count)];
		}
		else if(randType == Constants.MissionTypeIds.JOURNEY) 
		{
			missionId = m_journeyMissionIdList[UnityEngine.Random.Range(0,
			                                                                  m_journeyMissionIdList.Count)];
		}
		else if(randType == Constants.MissionTypeIds.PARTNER) 
		{
			missionId = m_partnerMissionIdList[UnityEngine.Random.Range(0,
			                                                                  m_partnerMissionIdList.Count)];
		}
		else if(randType == Constants.MissionTypeIds.DIZZY) 
		{
			missionId = m_dizzyMissionIdList[UnityEngine.Random.Range(0,
			                                                                m_dizzyMissionIdList.Count)];
		}
		else if(randType == Constants.MissionTypeIds.FLIER) 
		{
			missionId = m_flierMissionIdList[UnityEngine.Random.Range(0,
			                                                                m_flierMissionIdList.Count)];
		}
		else if(randType == Constants.MissionTypeIds.RICH) 
		{
			missionId = m_richMissionIdList[UnityEngine.Random.Range(0,
			                                                               m_richMissionIdList.Count)];
		}
		else if(randType == Constants.MissionTypeIds.TREASURER) 
		{
			missionId = m_treasurerMissionIdList[UnityEngine.Random.Range(0,
			                                                                    m_treasurerMissionIdList.Count)];
		}
		else if(randType == Constants.MissionTypeIds.SANTA) 
		{
			missionId = m_santaMissionIdList[UnityEngine.Random.Range(0,
			                                                                m_santaMissionIdList.Count)];
		}
		else if(randType == Constants.MissionTypeIds.PARTY) 
		{
			missionId = m_partyMissionIdList[UnityEngine.Random.Range(0,
			                                                                m_partyMissionIdList.Count)];
		}

		return missionId;
	}

	private int m_cheatMissionId;
	/// <summary>
	/// Steps through catalog indices in order and wraps: with 30 missions it returns 1, 2 up to 29,
	/// then 0. The field starts at zero, so the first call returns 1.
	/// </summary>
	private int cheatMissionId()
	{
		m_cheatMissionId++;
		if (m_cheatMissionId >= m_missionList.Count)
		{
			m_cheatMissionId = 0;
		}
		
		return (m_cheatMissionId);
	}

	/// <summary>
	/// Returns every mission type but NONE, minus those of the three current missions and the last
	/// replaced type, so a skipped or finished type does not come straight back.
	/// </summary>
	private List<Constants.MissionTypeIds> getAvailableMissionType()
	{
		List<Constants.MissionTypeIds> tempMissionTypeEnums = new List<Constants.MissionTypeIds>();
		tempMissionTypeEnums.AddRange(m_missionTypeEnums.ToList());
		
		for (int i = 0; i < m_currentMissions.Count; i++)
		{
			Constants.MissionTypeIds missionType = m_currentMissions[i].type;
			
			if (tempMissionTypeEnums.Contains(missionType))
			{
				tempMissionTypeEnums.Remove(missionType);
			}
		}
		
		if (tempMissionTypeEnums.Contains(m_previousMissionType))
		{
			tempMissionTypeEnums.Remove(m_previousMissionType);
		}
		tempMissionTypeEnums.Remove(Constants.MissionTypeIds.NONE);
		
		return (tempMissionTypeEnums);
	}

	/// <summary>
	/// Returns the saved base time string, or an empty string until an online timestamp check has
	/// run.
	/// </summary>
	public string dailyMissionTimeStamp()
	{
		return (lastPlayedTimestamp);
	}
	/// <summary>
	/// Write-only: each assignment adds a listener with +=, so several screens can subscribe, and
	/// none can be removed through this property.
	/// </summary>
	public System.Action newDailyMissionLoadedCallback
	{
		set 
		{
			m_newDailyMissionLoaded += value;
		}
	}

	/// <summary>
	/// foreach reads the m_missionEvent reference once, so it keeps walking the original array even
	/// though initializedMissionEvents replaces the field. That way every slot completed before the
	/// call is still replaced, with i tracking the slot index.
	/// </summary>
	public void updateMissionCompleted()
	{
		int i = 0;
		foreach(MissionEvent missionEvent in m_missionEvent)
		{
			if (missionEvent.isMissionCompleted)
			{
				changeCurrentMission(i);
				
				// Refresh mission and difficulty list
				refreshCurrentMissions();
				
				// Re-init mission events
				initializedMissionEvents();
			}
			i++;
		}
		
		saveMissions();
	}

	/// <summary>
	/// Adds catalog entry 27 at EASY difficulty as an extra slot; this requires a catalog of at
	/// least 28 missions.
	/// </summary>
	private void cheatLoadMission()
	{
		Constants.MissionDifficultyIds missionDifficulty = Constants.MissionDifficultyIds.EASY;
		
		m_currentIds.Add(27);
		m_currentMDifficulty.Add(missionDifficulty);				
		m_currentMissions.Add(m_missionList[27]);
	}
	
	/// <summary>
	/// Out-of-range indices log a warning and count as not completed instead of throwing.
	/// </summary>
	public bool isMissionCompleted(int p_missionIdx)
	{
        if(p_missionIdx < 0 || p_missionIdx >= m_missionEvent.Length)
        {
            Log.warning("p_missionIdx " + p_missionIdx +
                " does not exist! returning false");
			return false;
        }

		return (m_missionEvent[p_missionIdx].isMissionCompleted);
	}

	/// <summary>
	/// Returns the live list, not a copy, so changes made by callers affect the slots directly.
	/// </summary>
	public List<Mission> getCurrentMissionList()
	{
		return (m_currentMissions);
	}
	
	public List<Constants.MissionDifficultyIds> getCurrenDifficulty()
	{
		return (m_currentMDifficulty);
	}

	public List<Mission> getAllMissionList()
	{
		return (m_missionList);
	}
	
	public int currentMissionCount()
	{
		return (m_currentMissions.Count);
	}

	public MissionEvent[] getMissionEvent()
	{
		return (m_missionEvent);
	}

	//returns number of mission completed
	public int getAllMissionsComepleted()
	{
		int total = 0;
		
		foreach(MissionEvent e in m_missionEvent)
		{
			if(e.isMissionCompleted)
			{
				total++;
			}
		}
		
		return(total);
	}
	
	/// <summary>
	/// Adds each completed slot's objective reward at that slot's difficulty; i keeps events
	/// aligned with the current missions.
	/// </summary>
	public int getTotalRewards()
	{
		int reward = 0;
		int i = 0;
		
		foreach(MissionEvent e in m_missionEvent)
		{ 
			if(e.isMissionCompleted)
			{
				reward += (m_currentMissions[i].getObjectiveReward(m_currentMDifficulty[i]));
			}
			i++;
		}

		return (reward);
	}
	
	/// <summary>
	/// No bonus unless all three events are complete; otherwise counts how many slots have each
	/// difficulty and passes the counts to bonusMissionReward.
	/// </summary>
	public int bonusCoins()
	{
		//returns 0 if mission amount is less than 3
		if(getAllMissionsComepleted() < 3) 
		{
			return(0);
		}
		
		int totalEasy 		= 0;
		int totalNormal 	= 0;
		int totalChallenging	= 0;
		int totalHard 		= 0;
		int totalExtreme 	= 0;

		for(int i = 0; i < m_currentMDifficulty.Count; i++) 
		{
			if(m_currentMDifficulty[i] == Constants.MissionDifficultyIds.EASY) 
			{
				totalEasy ++;
			}

			else if(m_currentMDifficulty[i] == Constants.MissionDifficultyIds.NORMAL) 
			{
				totalNormal ++;
			}

			else if(m_currentMDifficulty[i] == Constants.MissionDifficultyIds.CHALLENGING) 
			{
				totalChallenging ++;
			}

			else if(m_currentMDifficulty[i] == Constants.MissionDifficultyIds.HARD) 
			{
				totalHard++;
			}

			else if(m_currentMDifficulty[i] == Constants.MissionDifficultyIds.EXTREME) 
			{
				totalExtreme++;
			}
		}
		
		return(bonusMissionReward(totalEasy, totalNormal, totalChallenging, totalHard,totalExtreme));
	}

	public DailyMission getCurrentDailyMission()
	{
		return(m_currentDailyMission);
	}
	
	public bool isDailyMissionCompleted()
	{
		return(m_dailyMissionCompleted);
	}
	
	public bool isDailyMissionAvailable()
	{
		return(m_dailyMissionAvailable);
	}

	/// <summary>
	/// Negative once the simulated time passes the target without landing exactly on zero.
	/// </summary>
	public TimeSpan getDailyMissionTimer()
	{
		return (m_dailyMissionTimer);
	}

	/// <summary>
	/// TimeSpan.ToString gives "hh:mm:ss", such as 05:03:09, and adds a day part or a minus sign
	/// when needed.
	/// </summary>
	public string getDailyMissionTimerInString()
	{
		if(!m_dailyMissionInitialized || !Globals.hasInternet())
		{
			return NULL_DAILYMISSION_TIMER;
		}
		
		return (m_dailyMissionTimer.ToString()); 
	}
	
	public Sprite getDailyMissionRewardIcon()
	{
		return (m_dailyMissionRewardIcon);
	}

	/// <summary>
	/// The rollover flag is discarded here, so a new day resets the saved base, skips and daily
	/// progress, but does not pick a new daily mission.
	/// </summary>
	public void refreshTimestamp()
	{
		// check for timestamp when called
		if (Globals.hasInternet())
		{
			checkDailyMissionTimestamp();
		}
	}

	/// <summary>
	/// Indexes m_missionEvent by slot count, so events must already exist for every current id.
	/// </summary>
	public void resetMissionProgress()
	{
		for (int i = 0; i < m_currentIds.Count; i ++)
		{
			m_missionEvent[i].resetProgress();
		}
	}
	
	/// <summary>
	/// Restore saved slots, top up to three, build events, then clear their progress; this order is
	/// required because each step reads what the previous one produced.
	/// </summary>
	public void reset()
	{
		loadCurrentMissions();
		
		updateCurrentMissions();
		
		initializedMissionEvents();
		
		resetMissionProgress();
	}
	
	public void refreshDailyMissionTime()
	{
		updateDailyMissionCountdownTimer();
	}
	
	/// <summary>
	/// Retries the daily load only when nothing was available, such as after an offline start with
	/// no saved mission, and reloads the icon to match.
	/// </summary>
	public void checkDailyMission()
	{
		if (!m_dailyMissionAvailable)
		{
			loadDailyMission();
			StartCoroutine(loadDailyMissionRewardIcon());
		}
	}
	
	/// <summary>
	/// Throws when no daily event exists, so callers should check isDailyMissionAvailable first.
	/// </summary>
	public float dailymissionProgress { get { return (m_dailyMissionEvent.getProgress()); } }
	
	/// <summary>
	/// Copies progress into saveData only; the write to disk happens in saveMissions.
	/// </summary>
	public void saveDailyMission()
	{
		if (m_dailyMissionEvent != null)
		{
            SaveHandler.instance.saveData.m_dailyMissionProgress = m_dailyMissionEvent.getProgress();
		}
	}

    /// <summary>
    /// Passed to each MissionEvent as its completion callback with the slot index. It first counts
    /// one finished mission toward the daily mission, then shows the description filled with that
    /// slot's objective count for its difficulty, and adds one experience point.
    /// </summary>
    private void missionCompleted(int p_missionIdx)
    {

		onFinishedMissionValueChanged(SnoopyCostumeType.DEFAULT, Constants.CharacterIds.CHARID_NONE, 1);



        // Display popup success notification 
        Constants.MissionDifficultyIds m_diff = m_currentMDifficulty[p_missionIdx];
        string message_template = getInstance().getMissionDescription(m_currentMissions[p_missionIdx]);
        string message = string.Format(message_template, m_currentMissions[p_missionIdx].getObjectiveCount(m_diff));
        SaveHandler.instance.saveData.playerExp++;

		PopupManager.getInstance().showSlidingPopup(message, true);

    }

    /// <summary>
    /// Passed to DailyMissionEvent as its completion callback. It notifies the external listener
    /// first, then shows the popup and adds the coin, double-coin and present rewards to the
    /// inventory. The completion flag is set in both saveData and memory, but saving to disk waits
    /// for the next save.
    /// </summary>
    private void dailyMissionCompleted() 
    {




		if (null != m_dailyMissionCompletedCallback)
		{
			m_dailyMissionCompletedCallback();
		}


        // Display popup Message
        string message_template = getInstance().getDailyMissionDescription(m_currentDailyMission);
        string message = string.Format(message_template,
                                        m_currentDailyMission.objectiveCount);
        PopupManager.getInstance().showSlidingPopup(message, true);

        // Reward player
        SaveHandler.instance.saveData.inventoryCoins += m_currentDailyMission.coinReward;
        SaveHandler.instance.saveData.inventoryDoubleCoinEffect += m_currentDailyMission.doubleCoinReward;
        SaveHandler.instance.saveData.inventoryPresentGalloreEffect += m_currentDailyMission.presentGalloreReward;

        // save daily mission to mark as complete
        SaveHandler.instance.saveData.m_dailyMissionCompleted = true;
        m_dailyMissionCompleted = true;
	}

	// loads appropriate daily reward icon
	private IEnumerator loadDailyMissionRewardIcon()
	{
		yield return new WaitForEndOfFrame();
		
		if(!m_dailyMissionAvailable || (null == m_currentDailyMission))
		{
			yield break;
		}
		
		SpriteConstants.SpriteAssetsIds icon = SpriteConstants.SpriteAssetsIds.NONE;
		
		// if double coin reward
		if(m_currentDailyMission.coinReward == TWO_EXTREME_REWARD)
		{
			icon = SpriteConstants.SpriteAssetsIds.DM_REWARD_1;
		}
		
		// if present galore reward
		if(m_currentDailyMission.coinReward == 1000)
		{
			icon = SpriteConstants.SpriteAssetsIds.DM_REWARD_2;
		}
		
		// if producer reward
		if((m_currentDailyMission.coinReward == 0) && (m_currentDailyMission.doubleCoinReward >= 1))
		{
			icon = SpriteConstants.SpriteAssetsIds.DM_REWARD_3;
		}
		
		m_dailyMissionRewardIcon = SpriteConstants.SpriteAssetLoader.loadSpriteAsset(icon, false);
	}
	
	private void printCurrentMissions()
	{
		for (int i = 0; i < m_currentMissions.Count; i ++)
		{
			if (m_currentMissions[i].type != Constants.MissionTypeIds.NONE)
			{
				Log.debug("mission " + m_currentMissions[i].type.ToString() + 
				          " diff: " + m_currentMDifficulty[i].ToString());
			}
		}
	}

	/// <summary>
	/// Moves the global random seed by an amount taken from a fresh random int divided by the
	/// previous type's value and scaled by unscaled time, so rolls made at different moments
	/// diverge.
	/// </summary>
	public void randomSeed()
	{
		int previousMissionType = (int) m_previousMissionType;
		int rand32 = UnityEngine.Random.Range(int.MinValue,int.MaxValue);
		
		// DISTANCE is bumped to the next enum value before it is used as the divisor.
		if (previousMissionType == (int)Constants.MissionTypeIds.DISTANCE)
		{
			previousMissionType ++;
		}

		int diff = rand32 / previousMissionType;
		m_randomSeed = (int)((float)diff * Time.unscaledTime);
		
		UnityEngine.Random.seed -= m_randomSeed;
	}

	// Change this for bonus rewards
	private int bonusMissionReward(int p_totalEasy, int p_totalNormal, int p_totalChallenging, int p_totalHard, int p_totalExtreme)
	{
		int bonusCoins = 0;

		//if all 3 missions are at same difficulty
		if(p_totalEasy >= 3)
		{
			bonusCoins = ALL_EASY_REWARD;
		}
		
		else if(p_totalNormal >= 3)
		{
			bonusCoins = ALL_NORMAL_REWARD;
		}
		
		else if(p_totalChallenging >= 3)
		{
			bonusCoins = ALL_CHALLENGING_REWARD;
		}
		
		else if(p_totalHard >= 3)
		{
			bonusCoins = ALL_HARD_REWARD;
		}
		
		else if(p_totalExtreme >= 3)
		{
			bonusCoins = ALL_EXTREME_REWARD;
		}
		
		//COMBINATION of 2 difficulties
		else if(p_totalEasy >= 2) //2 Easy 1 X
		{
			bonusCoins = TWO_EASY_REWARD;
		}
		
		else if(p_totalNormal >= 2) //2 Normal
		{
			bonusCoins = TWO_NORMAL_REWARD;
		}
		
		else if(p_totalChallenging >= 2) //2 Challenging
		{
			bonusCoins = TWO_CHALLENGING_REWARD;
		}
		
		else if(p_totalHard >= 2) //2 Hard
		{
			bonusCoins = TWO_HARD_REWARD;
		}
		
		else if(p_totalExtreme >= 2) //2 Extreme
		{
			bonusCoins = TWO_EXTREME_REWARD;
		}

		//COMBINATION of 3 DIFFERENT
		else if((p_totalEasy > 0 && p_totalNormal > 0 && p_totalChallenging > 0)) 
		{
			bonusCoins = EASY_NORMAL_CHALLENGE;
		}
		
		else if(p_totalNormal > 0 && p_totalChallenging > 0 && p_totalHard > 0) 
		{
			bonusCoins = NORMAL_CHALLENGE_HARD;
		}
		
		else if(p_totalChallenging > 0 && p_totalHard > 0 && p_totalExtreme > 0) 
		{
			bonusCoins = CHALLENGE_HARD_EXTREME;
		}
		
		else //if all else wasn't gotten, then give them 150
		{
			bonusCoins = GENERIC_REWARD;
		}
		
		return(bonusCoins);
	}

	public void autoCompleteDailyMission()
	{
		m_dailyMissionEvent.cheatComplete();
	}

	/// <summary>
	/// Only slots 0 to 2 are accepted. Outside the AP scene the slot is replaced at once; inside
	/// it, replacement waits for a later updateMissionCompleted call.
	/// </summary>
	public void autocompleteMission(int p_missionIdx)
	{
		if (p_missionIdx >= 0 && p_missionIdx < 3)
		{
			m_missionEvent[p_missionIdx].cheatComplete();
			
			// Do not call this in AP Scene to prevent bug
			if (MainGameManager.getInstance().scene != SCENE.AP)
			{
				updateMissionCompleted();
			}
		}
		else 
		{
			return;
		}
	}

	/// <summary>
	/// One distance value feeds the distance, journey and partner handlers of each unfinished
	/// event, and also feeds the daily travel handler.
	/// </summary>
	public void onDistanceChanged(SnoopyCostumeType p_newCostume, Constants.CharacterIds p_charEquipped, float p_curDistance, int p_woodstockEquipped)
	{
		for (int i = 0; i < m_missionEvent.Length; i++)
		{
			if (!m_missionEvent[i].isMissionCompleted)
			{
				m_missionEvent[i].onDistanceValueChanged(p_charEquipped, p_curDistance);
				m_missionEvent[i].onJourneyValueChanged(p_charEquipped, p_curDistance,p_woodstockEquipped);
				m_missionEvent[i].onPartnerValueChanged(p_charEquipped, p_curDistance,p_woodstockEquipped);
			}
		}
		
		if (m_dailyMissionEvent != null && !m_dailyMissionEvent.isMissionCompleted)
		{
			m_dailyMissionEvent.onTravelValueChanged(p_newCostume, p_charEquipped, p_curDistance);
		}
	}
	
	/// <summary>
	/// New coin totals go to both the coin and the treasurer handlers of unfinished events; the
	/// daily mission does not receive coin updates.
	/// </summary>
	public void onCoinChanged(SnoopyCostumeType p_newCostume, Constants.CharacterIds p_charEquipped, int p_newCoins, int p_woodstockEquipped)
	{
		for (int i = 0; i < m_missionEvent.Length; i++)
		{
			if (!m_missionEvent[i].isMissionCompleted)
			{
				m_missionEvent[i].onCoinValueChanged(p_charEquipped, p_newCoins);
				m_missionEvent[i].onTreasurerValueChanged(p_charEquipped, p_newCoins,p_woodstockEquipped);
			}
		}
	}
	
	public void onSpinChanged(SnoopyCostumeType p_newCostume, Constants.CharacterIds p_charEquipped, float p_newSpins, int p_woodstockEquipped)
	{
		for (int i = 0; i < m_missionEvent.Length; i++)
		{
			if (!m_missionEvent[i].isMissionCompleted)
			{
				// Spin counts arrive as float and are truncated toward zero, so 3.9 is passed as
				// 3.
				m_missionEvent[i].onSpinValueChanged(p_charEquipped, (int)p_newSpins);
			}
		}
	}
	
	public void onGiftChanged(SnoopyCostumeType p_newCostume, Constants.CharacterIds p_charEquipped, int p_newGift)
	{
		for (int i = 0; i < m_missionEvent.Length; i++)
		{
			if (!m_missionEvent[i].isMissionCompleted)
			{
				m_missionEvent[i].onGiftValueChanged(p_charEquipped, p_newGift);
			}
		}
		
		if (m_dailyMissionEvent != null && !m_dailyMissionEvent.isMissionCompleted)
		{
			m_dailyMissionEvent.onGiftChanged(p_newCostume, p_charEquipped, p_newGift);		
		}	
	}
	
	public void onAirTimeChanged(SnoopyCostumeType p_newCostume, Constants.CharacterIds p_charEquipped, float p_airTimeInSeconds, int p_woodstockEquipped)
	{
		for (int i = 0; i < m_missionEvent.Length; i++)
		{
			if (!m_missionEvent[i].isMissionCompleted)
			{
				m_missionEvent[i].onAirTimeValueChanged(p_charEquipped, p_airTimeInSeconds);
			}
		}
	}

	/// <summary>
	/// p_params is truncated to int for the party and rider handlers, and each call adds one to the
	/// daily run-into counter regardless of p_params.
	/// </summary>
	public void onFriendEquippedChanged(SnoopyCostumeType p_newCostume, 
										Constants.CharacterIds p_charEquipped, 
										float p_params = 0, 
										int p_woodstockEquipped = 0)
	{
		for (int i = 0; i < m_missionEvent.Length; i++)
		{
			if (!m_missionEvent[i].isMissionCompleted)
			{
				m_missionEvent[i].onPartyValueChanged(p_charEquipped, (int)p_params);
				m_missionEvent[i].onRiderValueChanged(p_charEquipped, (int)p_params, 0);
			}
		}
		
		if (m_dailyMissionEvent != null && !m_dailyMissionEvent.isMissionCompleted)
		{
			m_dailyMissionEvent.onRunIntoValueChanged(p_newCostume, p_charEquipped, 1);		
		}
	}

	public void onScoreValueChanged(SnoopyCostumeType p_newCostume, Constants.CharacterIds p_charEquipped, float p_totalScore, int p_woodstockEquipped)
	{
		for (int i = 0; i < m_missionEvent.Length; i++)
		{
			if (!m_missionEvent[i].isMissionCompleted)
			{
					// Score is routed to the party handler, the same one friend-equipped changes
					// feed.
					m_missionEvent[i].onPartyValueChanged(p_charEquipped, (int)p_totalScore);
			}
		}
		
		// Do not need daily mission event here for score context
	}

	public void onPlaySeveralTimesValueChanged(SnoopyCostumeType p_newCostume = SnoopyCostumeType.DEFAULT, Constants.CharacterIds p_charEquipped = Constants.CharacterIds.CHARID_NONE, float p_val = 1)
	{
		// only daily missions need this context method
		if (m_dailyMissionEvent != null && !m_dailyMissionEvent.isMissionCompleted)
		{
			m_dailyMissionEvent.onPlayTimesValueChanged(p_newCostume, p_charEquipped, p_val);
		}
	}
	
	public void onUsePowerupValueChanged(SnoopyCostumeType p_newCostume = SnoopyCostumeType.DEFAULT, Constants.CharacterIds p_charEquipped = Constants.CharacterIds.CHARID_NONE, float p_val = 1)
	{
		// only daily missions need this context method
		if (m_dailyMissionEvent != null && !m_dailyMissionEvent.isMissionCompleted)
		{
			m_dailyMissionEvent.onUsePowerupValueChanged(p_newCostume, p_charEquipped, p_val);
		}
	}
	
	public void onStartWithFriendsValueChanged(SnoopyCostumeType p_newCostume, Constants.CharacterIds p_charEquipped, int p_param = 0)
	{
		// only daily missions need this context method
		if (m_dailyMissionEvent != null && !m_dailyMissionEvent.isMissionCompleted)
		{
			m_dailyMissionEvent.onStartFriendValueChanged(p_newCostume, p_charEquipped, p_param);
		}
	}
	
	public void onFinishedMissionValueChanged(SnoopyCostumeType p_newCostume, Constants.CharacterIds p_charEquipped, int p_param = 0)
	{
		// only daily missions need this context method
		if (m_dailyMissionEvent != null && !m_dailyMissionEvent.isMissionCompleted)
		{
			m_dailyMissionEvent.onFinishMissionValueChanged(p_newCostume, p_charEquipped, p_param);
		}
	}
	
	public void onUseContinueValueChanged(SnoopyCostumeType p_newCostume = SnoopyCostumeType.DEFAULT, Constants.CharacterIds p_charEquipped = Constants.CharacterIds.CHARID_NONE, float p_val = 1)
	{
		// only daily missions need this context method
		if (m_dailyMissionEvent != null && !m_dailyMissionEvent.isMissionCompleted)
		{
			m_dailyMissionEvent.onUsedContinueValueChanged(p_newCostume, p_charEquipped, p_val);
		}
	}
	
	public void onSpendMinutesPlayingValueChanged(SnoopyCostumeType p_newCostume, Constants.CharacterIds p_charEquipped, float p_val)
	{
		// only daily missions need this context method
		if (m_dailyMissionEvent != null && !m_dailyMissionEvent.isMissionCompleted)
		{
			m_dailyMissionEvent.onSpendMinutesValueChanged(p_newCostume, p_charEquipped, p_val);
		}
	}
	
	public void onWoodstockEquippedValueChanged(SnoopyCostumeType p_newCostume, Constants.CharacterIds p_charEquipped, int p_woodstockEquipped)
	{
		for (int i = 0; i < m_missionEvent.Length; i++)
		{
			if (!m_missionEvent[i].isMissionCompleted)
			{
				// Character and count are fixed at CHARID_NONE and zero, so only the third
				// argument carries the new value to the rider handler.
				m_missionEvent[i].onRiderValueChanged(Constants.CharacterIds.CHARID_NONE, 0, p_woodstockEquipped);
			}
		}
		
		if (m_dailyMissionEvent != null && !m_dailyMissionEvent.isMissionCompleted)
		{
			m_dailyMissionEvent.onWoodstockEquippedChanged(p_newCostume, p_charEquipped, p_woodstockEquipped);
		}
	}
    /// <summary>
    /// Runs after each sync completes: it reloads the daily mission against fresh server time,
    /// reloads the icon, then tells any listeners.
    /// </summary>
    public void syncDailyMission()
    {
        loadDailyMission();
        StartCoroutine(loadDailyMissionRewardIcon());
        if (null != m_newDailyMissionLoaded)
        {
            m_newDailyMissionLoaded();
        }
    }

	/// <summary>
	/// Delegates to the string handler, which exists only after loadMissionStrings has run.
	/// </summary>
	public string getMissionDescription(Mission p_mission)
	{
		return(m_stringHandler.getMissionDescription(p_mission));

	}
	
	public string getDailyMissionDescription(DailyMission p_dailyMission)
	{
		return(m_stringHandler.getDailyMissionDescription(p_dailyMission));	
	}
}
