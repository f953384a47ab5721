/*
 * Tracks a player's progress on one daily mission and reports completion through a caller-supplied
 * callback. The constructor reads the mission's type and binds exactly one private handler to the
 * matching delegate field and to the cheat callback. The game reports events through the public
 * on*ValueChanged methods, and the methods whose delegate is unbound do nothing. Each handler adds
 * to m_progress, compares it with the mission's objectiveCount, and fires the callback once the
 * target is met. Run-into-friend missions also keep per-character counts in
 * m_rideAllCharacterList, some of which are mirrored into SaveHandler's save data.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Daily mission event.
/// </summary>

public class DailyMissionEvent
{
	/// <summary>
	/// Source of objectiveCount, type, costumeType and chracterEquipped for every handler.
	/// </summary>
	private DailyMission			m_dailyMission;
	/// <summary>
	/// Set by the constructor when the initial progress already meets the target, or by a handler;
	/// only resetProgress clears it.
	/// </summary>
	private bool					m_missionCompleted;
	/// <summary>
	/// Called by a handler each time it finds the target met, so every event after completion fires
	/// it again; it is not called by the constructor.
	/// </summary>
	private Action					m_callback;
	private float					m_progress;
	/// <summary>
	/// When true, every handler takes its completion branch regardless of progress; resetProgress
	/// does not clear it.
	/// </summary>
	private bool					m_cheat;
	/// <summary>
	/// Bound to the same handler as the active on* delegate, so cheatComplete can drive completion
	/// without knowing the mission type.
	/// </summary>
	private Action<SnoopyCostumeType, Constants.CharacterIds, float, int> m_cheatActionCallback;
	private List< Tuple<Constants.CharacterIds,float> > m_rideAllCharacterList; // store both character & count
	/// <summary>
	/// Of these nine delegates, initEvent assigns at most one, chosen by the mission type; the rest
	/// stay null.
	/// </summary>
	private OnDailyMissionValueChanged	m_onTravelValueChanged;
	private OnDailyMissionValueChanged	m_onSpendMinutesValueChanged;
	private OnDailyMissionValueChanged	m_onPlayTimesValueChanged;
	private OnDailyMissionValueChanged	m_onUsePowerupValueChanged;
	private OnDailyMissionValueChanged	m_onStartFriendValueChanged;
	private OnDailyMissionValueChanged	m_onFinishMissionValueChanged;
	private OnDailyMissionValueChanged	m_onUsedContinueValueChanged;
	private OnDailyMissionValueChanged	m_onRunIntoValueChanged;
	private OnDailyMissionValueChanged	m_onGiftValueChanged;

	/// <summary>
	/// p_progress restores earlier progress, e.g. 3 against an objectiveCount of 3 marks the
	/// mission completed straight away without invoking p_callback.
	/// </summary>
	public DailyMissionEvent(DailyMission p_mission, Action p_callback, float p_progress)
	{
		m_dailyMission = p_mission;
		m_callback = p_callback;
		m_progress = p_progress;

		if(m_progress >= p_mission.objectiveCount)
		{
			m_missionCompleted = true;
		}

		// Runs last so the handlers bound here see the fields already assigned above.
		initEvent();
	}
	//--------------------------------------------------------
	public void resetProgress()
	{
		// Clears the per-character counts too, so a run-into mission restarts from zero in every
		// slot.
		this.m_progress = 0;
		this.m_missionCompleted = false;
		// reset inner progression
		this.resetCharactersProgression();
	}
	//--------------------------------------------------------
	public float progress
	{
		get
		{
			return this.m_progress;
		}
	}
	//--------------------------------------------------------
	#region allow mission emulator
	public void cheatComplete()
	{
		// The flag must be set before the handler runs, because the handler only completes the
		// mission through its m_cheat check; with an unknown mission type no handler is bound and
		// only the flag changes.
		this.m_cheat = true;
		if(null != m_cheatActionCallback)
		{
			// default costume, woodstock, progress = 0f, woodstockEquipped = 0
			m_cheatActionCallback(SnoopyCostumeType.DEFAULT, Constants.CharacterIds.CHARID_WOODSTOCK, 0f, 0);
		}
	}
	#endregion
	//--------------------------------------------------------
	public void onTravelValueChanged(SnoopyCostumeType p_newCostume, Constants.CharacterIds p_newFriend, float p_newValue)
	{
		if(null != m_onTravelValueChanged)
		{			
			// The trailing 0 is the woodstock-equipped count, which only runIntoFriendMissionEvent
			// reads.
			m_onTravelValueChanged(p_newCostume, p_newFriend, p_newValue, 0);
		}
	}
	//--------------------------------------------------------
	public void onSpendMinutesValueChanged(SnoopyCostumeType p_newCostume, Constants.CharacterIds p_newFriend, float p_newValue)
	{
		if(null != m_onSpendMinutesValueChanged)
		{
			m_onSpendMinutesValueChanged(p_newCostume, p_newFriend, p_newValue, 0);
		}
	}
	//--------------------------------------------------------
	public void onPlayTimesValueChanged(SnoopyCostumeType p_newCostume, Constants.CharacterIds p_newFriend, float p_newValue)
	{
		if(null != m_onPlayTimesValueChanged)
		{
			m_onPlayTimesValueChanged(p_newCostume, p_newFriend, p_newValue, 0);
		}
	}
	//--------------------------------------------------------
	public void onUsePowerupValueChanged(SnoopyCostumeType p_newCostume, Constants.CharacterIds p_newFriend, float p_newValue)
	{
		if(null != m_onUsePowerupValueChanged)
		{
			m_onUsePowerupValueChanged(p_newCostume, p_newFriend, p_newValue, 0);
		}
	}
	//--------------------------------------------------------
	public void onStartFriendValueChanged(SnoopyCostumeType p_newCostume, Constants.CharacterIds p_newFriend, float p_newValue)
	{
		if(null != m_onStartFriendValueChanged)
		{
			m_onStartFriendValueChanged(p_newCostume, p_newFriend, p_newValue, 0);
		}
	}
	//--------------------------------------------------------
	public void onFinishMissionValueChanged(SnoopyCostumeType p_newCostume, Constants.CharacterIds p_newFriend, float p_newValue)
	{
		if(null != m_onFinishMissionValueChanged)
		{
			m_onFinishMissionValueChanged(p_newCostume, p_newFriend, p_newValue, 0);
		}
	}	
	//--------------------------------------------------------
	public void onUsedContinueValueChanged(SnoopyCostumeType p_newCostume, Constants.CharacterIds p_newFriend, float p_newValue)
	{
		if(null != m_onUsedContinueValueChanged)
		{
			m_onUsedContinueValueChanged(p_newCostume, p_newFriend, p_newValue, 0);
		}
	}
	//--------------------------------------------------------
	public void onRunIntoValueChanged(SnoopyCostumeType p_newCostume, Constants.CharacterIds p_newFriend, float p_newValue)
	{
		if(null != m_onRunIntoValueChanged)
		{
			m_onRunIntoValueChanged(p_newCostume, p_newFriend, p_newValue, 0);
		}
	}
	//--------------------------------------------------------
	public void onGiftChanged(SnoopyCostumeType p_newCostume, Constants.CharacterIds p_newFriend, float p_newValue)
	{
		if(null != m_onGiftValueChanged)
		{
			m_onGiftValueChanged(p_newCostume, p_newFriend, p_newValue, 0);
		}
	}
	//--------------------------------------------------------
	public void onWoodstockEquippedChanged(SnoopyCostumeType p_newCostume, Constants.CharacterIds p_newFriend, float p_newValue)
	{
		// Forwards to the run-into handler, not a separate delegate, ignoring all three arguments
		// and passing a woodstock count of 1 so only the woodstock branches react.
		if (null != m_onRunIntoValueChanged)
		{
			m_onRunIntoValueChanged(SnoopyCostumeType.DEFAULT, Constants.CharacterIds.CHARID_NONE, 0f, 1);
		}
	}
	//--------------------------------------------------------
	public void initRideAllFriendsProgress(int p_friendIdx, int p_progress)
	{
		// Precondition: the list exists only for RUN_INTO_FRIEND missions, and p_friendIdx must be
		// 0 to 7. Writing Second directly restores saved counts without touching m_progress.
		this.m_rideAllCharacterList[p_friendIdx].Second = p_progress;
	}
	//--------------------------------------------------------
	public DailyMission mission
	{
		get
		{
			return this.m_dailyMission;
		}
	}
	//--------------------------------------------------------
	public bool isMissionCompleted
	{
		get
		{
			return this.m_missionCompleted;
		}
	}
	//--------------------------------------------------------
	public float getProgress()
	{
		return this.m_progress;
	}
	//--------------------------------------------------------
	#region Private
	private void initEvent()
	{
		// A mission type not listed here binds nothing, so every public event method and
		// cheatComplete becomes a no-op for that mission.
		switch(m_dailyMission.type)
		{
		// TRAVEL 
		case Constants.DailyMissionTypeIds.TRAVEL:
			m_onTravelValueChanged     = new OnDailyMissionValueChanged(travelMissionEvent);
			m_cheatActionCallback      = new Action<SnoopyCostumeType, Constants.CharacterIds, float, int>(travelMissionEvent);
			break;

		// SPEND MINUTE
		case Constants.DailyMissionTypeIds.SPEND_MINUTES:
			m_onSpendMinutesValueChanged = new OnDailyMissionValueChanged(spendMinutesMissionEvent);
			m_cheatActionCallback        = new Action<SnoopyCostumeType, Constants.CharacterIds, float, int>(spendMinutesMissionEvent);
			break;

		// PLAY X TIMES
		case Constants.DailyMissionTypeIds.PLAY_X_TIMES:
			m_onPlayTimesValueChanged = new OnDailyMissionValueChanged(playSeveralTimesMissionEvent);
			m_cheatActionCallback     = new Action<SnoopyCostumeType, Constants.CharacterIds, float, int>(playSeveralTimesMissionEvent);
			break;

		// USE POWERUPS
		case Constants.DailyMissionTypeIds.USE_POWERUP:
			m_onUsePowerupValueChanged = new OnDailyMissionValueChanged(usePowerupsMissionEvent);
			m_cheatActionCallback      = new Action<SnoopyCostumeType, Constants.CharacterIds, float, int>(usePowerupsMissionEvent);
			break;

		// START A GAME WITH A FRIEND
		case Constants.DailyMissionTypeIds.START_WITH_A_FRIEND:
			m_onStartFriendValueChanged = new OnDailyMissionValueChanged(startWithAFriendMissionEvent);
			m_cheatActionCallback       = new Action<SnoopyCostumeType, Constants.CharacterIds, float, int>(startWithAFriendMissionEvent);
			break;

		// FINISH MISSION MISSION
		case Constants.DailyMissionTypeIds.FINISH_MAIN_MISSION:
			m_onFinishMissionValueChanged = new OnDailyMissionValueChanged(finishMissionMissionEvent);
			m_cheatActionCallback         = new Action<SnoopyCostumeType, Constants.CharacterIds, float, int>(finishMissionMissionEvent);
			break;

		// USE CONTINUE
		case Constants.DailyMissionTypeIds.USE_CONTINUE:
			m_onUsedContinueValueChanged = new OnDailyMissionValueChanged(useContinueMissionEvent);
			m_cheatActionCallback        = new Action<SnoopyCostumeType, Constants.CharacterIds, float, int>(useContinueMissionEvent);
			break;

		// RUN INTO CHARACTER(S)
		case Constants.DailyMissionTypeIds.RUN_INTO_FRIEND:
			// The list must exist before any run-into event arrives, since the handler indexes it
			// without a null check.
			this.initRideAllCharactersMission(false);
			m_onRunIntoValueChanged = new OnDailyMissionValueChanged(runIntoFriendMissionEvent);
			m_cheatActionCallback   = new Action<SnoopyCostumeType, Constants.CharacterIds, float, int>(runIntoFriendMissionEvent);
			break;
		// GIFTS
		case Constants.DailyMissionTypeIds.GET_MYSTERY_GIFTS:
			m_onGiftValueChanged = new OnDailyMissionValueChanged(getGiftMissionEvent);
			m_cheatActionCallback   = new Action<SnoopyCostumeType, Constants.CharacterIds, float, int>(getGiftMissionEvent);
			break;
		}
	}
	//--------------------------------------------------------
	private void initRideAllCharactersMission(bool p_includeNone)
	{
		this.m_rideAllCharacterList = new List<Tuple<Constants.CharacterIds, float>>();
		// With p_includeNone false, as initEvent passes, the list holds casts of 0 through 7 in
		// order, so each slot's index equals its character value.
		int start = ( true == p_includeNone ) ? -1 : 0;

		for(int i = start; i <= 7; ++i)
		{
			this.m_rideAllCharacterList.Add(new Tuple<Constants.CharacterIds, float>((Constants.CharacterIds)i, 0f));
		}
	}
	//--------------------------------------------------------
	private void resetCharactersProgression()
	{
		// Mission types other than RUN_INTO_FRIEND never build the list, so resetting them has
		// nothing to clear.
		if(null == this.m_rideAllCharacterList)
		{
			return ;
		}
		for(int i = 0; i < this.m_rideAllCharacterList.Count; ++i)
		{
			this.m_rideAllCharacterList[i].Second = 0;
		}
	}
	//--------------------------------------------------------
	#endregion
	//--------------------------------------------------------
	private void travelMissionEvent(SnoopyCostumeType p_costume, Constants.CharacterIds p_friend, float p_params, int p_woodstockEquipped)
	{
		float objectiveCount = m_dailyMission.objectiveCount;
		SnoopyCostumeType missionCostumeType = m_dailyMission.costumeType;

		// A mismatched costume adds nothing, but the completion check below still runs, so a cheat
		// can complete the mission anyway.
		if(missionCostumeType == p_costume)
		{
			m_progress += p_params;
		}

		if(m_progress >= objectiveCount || m_cheat)
		{
			m_missionCompleted = true;
			
			if(null != m_callback)
			{
				m_callback();
			}
		}
	}
	//--------------------------------------------------------
	private void spendMinutesMissionEvent(SnoopyCostumeType p_costume, Constants.CharacterIds p_friend, float p_params, int p_woodstockEquipped)
	{
		float objectiveCount = m_dailyMission.objectiveCount;

		// The raw value is divided by 60 before it is added, e.g. 90 becomes 1.5 toward the
		// target.
		float progress = p_params / 60f;
		m_progress += progress;

		if(m_progress >= objectiveCount || m_cheat)
		{
			m_missionCompleted = true;
			
			if(null != m_callback)
			{
				m_callback();
			}
		}
	}
	//--------------------------------------------------------
	private void playSeveralTimesMissionEvent(SnoopyCostumeType p_costume, Constants.CharacterIds p_friend, float p_params, int p_woodstockEquipped)
	{
		float objectiveCount = m_dailyMission.objectiveCount;

		m_progress += p_params;

		if(m_progress >= objectiveCount || m_cheat)
		{
			m_missionCompleted = true;
			
			if(null != m_callback)
			{
				m_callback();
			}
		}
	}
	//--------------------------------------------------------
	private void usePowerupsMissionEvent(SnoopyCostumeType p_costume, Constants.CharacterIds p_friend, float p_params, int p_woodstockEquipped)
	{
		float objectiveCount = m_dailyMission.objectiveCount;

		m_progress += p_params;

		if(m_progress >= objectiveCount || m_cheat)
		{
			m_missionCompleted = true;
			
			if(null != m_callback)
			{
				m_callback();
			}
		}
	}
	//--------------------------------------------------------
	private void startWithAFriendMissionEvent(SnoopyCostumeType p_costume, Constants.CharacterIds p_friend, float p_params, int p_woodstockEquipped)
	{
		float objectiveCount = m_dailyMission.objectiveCount;

		m_progress += p_params;

		if(m_progress >= objectiveCount || m_cheat)
		{
			m_missionCompleted = true;
			
			if(null != m_callback)
			{
				m_callback();
			}
		}
	}
	//--------------------------------------------------------
	private void finishMissionMissionEvent(SnoopyCostumeType p_costume, Constants.CharacterIds p_friend, float p_params, int p_woodstockEquipped)
	{
		float objectiveCount = m_dailyMission.objectiveCount;

		m_progress += p_params;

		if(m_progress >= objectiveCount || m_cheat)
		{
			m_missionCompleted = true;
			
			if(null != m_callback)
			{
				m_callback();
			}
		}
	}
	//--------------------------------------------------------
	private void useContinueMissionEvent(SnoopyCostumeType p_costume, Constants.CharacterIds p_friend, float p_params, int p_woodstockEquipped)
	{
		float objectiveCount = m_dailyMission.objectiveCount;

		m_progress += p_params;

		if(m_progress >= objectiveCount || m_cheat)
		{
			m_missionCompleted = true;
			
			if(null != m_callback)
			{
				m_callback();
			}
		}
	}
	//--------------------------------------------------------
	private void runIntoFriendMissionEvent(SnoopyCostumeType p_costume, Constants.CharacterIds p_friend, float p_params, int p_woodstockEquipped)
	{
		float objectiveCount = m_dailyMission.objectiveCount;
		// Selects one of three counting modes: Woodstock only, any character, or one named
		// character.
		Constants.CharacterIds missionCharacter = m_dailyMission.chracterEquipped;
		int missionCharacterID = (int)missionCharacter;

		if ( Constants.CharacterIds.CHARID_WOODSTOCK == missionCharacter )
		{
			// only Woodstock
			if( p_woodstockEquipped > 0 )
			{
				// Woodstock always counts in slot 7, and progress is then read back from the slot
				// of the mission's own character.
				this.m_rideAllCharacterList[7].Second += p_woodstockEquipped;
				this.m_progress = this.m_rideAllCharacterList[missionCharacterID].Second;
			}
		}
		// randomly run into characters 
		else if ( Constants.CharacterIds.CHARID_ANY == missionCharacter )
		{
			// Progress here is a 0 or 1 flag: it starts at 1 and drops to 0 if any of the eight
			// slots is still below objectiveCount.
			this.m_progress = 1;
			for(int i=0; i<= 7; ++i)
			{
				// save all character progress to save data
				if(this.m_rideAllCharacterList[i].First == p_friend)
				{
					// The save-data array and the in-memory list are kept in step by incrementing
					// both for the matching slot.
					SaveHandler.instance.saveData.m_rideAllCharactersProgress[i]++;
					this.m_rideAllCharacterList[i].Second++;
				}
				// A woodstock flag adds 1 to the woodstock counter (slot 7), both saved and in
				// memory, before that slot's progress is counted.
				if (i == 7 && p_woodstockEquipped > 0)
				{
					SaveHandler.instance.saveData.m_rideAllCharactersProgress[7]++;
					this.m_rideAllCharacterList[7].Second++;
				}
				// count base progress of all characters
				if(this.m_rideAllCharacterList[i].Second < objectiveCount)
				{
					// One lagging character is enough to hold progress at 0 for this event, even
					// when every other slot has reached the target.
					this.m_progress = 0;
				}
			}
		}
		else
		{
			// The slot is found by the mission character's numeric value, and it counts only when
			// that slot's character is the friend who was hit.
			if (this.m_rideAllCharacterList[missionCharacterID].First == p_friend)
			{
				// each time increasing a count of friend
				this.m_rideAllCharacterList[missionCharacterID].Second += p_params;
				this.m_progress = this.m_rideAllCharacterList[missionCharacterID].Second;
			}
		}

		// Shared by all three modes, so a cheat completes the mission even when no count changed.
		if(m_progress >= objectiveCount || m_cheat)
		{
			m_missionCompleted = true;
			
			if(null != m_callback)
			{
				m_callback();
			}
		}
	}
	//--------------------------------------------------------
	private void getGiftMissionEvent(SnoopyCostumeType p_costume, Constants.CharacterIds p_friend, float p_params, int p_woodstockEquipped)
	{
		float objectiveCount = m_dailyMission.objectiveCount;

		m_progress += p_params;

		if(m_progress >= objectiveCount || m_cheat)
		{
			m_missionCompleted = true;

			if(null != m_callback)
			{
				m_callback();
			}
		}
	}
}
