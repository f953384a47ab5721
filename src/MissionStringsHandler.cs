using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Handle strings stored by missions.
/// </summary>
public class MissionStringsHandler
{
	//-------------------------------------------------
	// Missions
	//-------------------------------------------------

	[Header("Main Missions")]
	// RIDER mission texts.
	private List<string> m_riderStringsArray;
	// JOURNEY mission texts.
	private List<string> m_journeyStringsArray;
	// PARTNER mission texts.
	private List<string> m_partnerStringsArray;
	// TREASURER mission texts.
	private List<string> m_treasurerStringsArray;
	// Single mission texts
	private string m_reachADistanceString = string.Empty;
	private string m_aerialSpinString = string.Empty;
	private string m_flierString = string.Empty;
	private string m_richString = string.Empty;
	private string m_giftString = string.Empty;
	// Party mission texts.
	private List<string> m_partyStringsArray;

	//-------------------------------------------------
	// Daily Missions
	//-------------------------------------------------

	[Header("Daily Missions")]
	// Run-Into mission texts.
	private List<string> m_runIntoStringsArray;
	// Activity mission texts.
	private List<string> m_travelStringsArray;
	// Single mission texts
	private string m_spendMinutesString = string.Empty;
	private string m_playXTimesString = string.Empty;
	private string m_usePowerupString = string.Empty;
	private string m_startWithAFriendString = string.Empty;
	private string m_finishMainMissionString = string.Empty;
	private string m_useContinueString = string.Empty;
	private string m_getMysteryGiftsString = string.Empty;
	private string m_partyString = string.Empty;
	
	/// <summary>
	/// Gets the description of a target mission.
	/// </summary>
	/// <returns>The mission description.</returns>
	public string getMissionDescription( Mission p_mission )
	{
		string description = string.Empty;
		// The character enum value is used directly as a list index. Each per-character list must
		// therefore be filled in Constants.CharacterIds order.
		int id = (int)p_mission.chracterEquipped;

		// Single string
		if( p_mission.type == Constants.MissionTypeIds.DISTANCE )
		{
			// Types not handled below return an empty string, not an error.
			description = m_reachADistanceString;
		}
		// RIDER
		else if( p_mission.type == Constants.MissionTypeIds.RIDER )
		{
			// These lists are null until loadStrings runs, so loadStrings must be called first.
			description = m_riderStringsArray[id];
		}
		// JOURNEY
		else if( p_mission.type == Constants.MissionTypeIds.JOURNEY )
		{
			description = m_journeyStringsArray[id];
		}
		// PARTNER
		else if( p_mission.type == Constants.MissionTypeIds.PARTNER )
		{
			// CHARID_NONE maps to the extra final entry, the "ANY" text. Only the partner list has
			// that extra entry.
			if( p_mission.chracterEquipped == Constants.CharacterIds.CHARID_NONE )
			{
				// Base on last position
				description = m_partnerStringsArray[m_partnerStringsArray.Count - 1];
			}
			else
			{
				description = m_partnerStringsArray[id];
			}
		}
		// Single string
		else if( p_mission.type == Constants.MissionTypeIds.DIZZY )
		{
			description = m_aerialSpinString;
		}
		// Single string
		else if( p_mission.type == Constants.MissionTypeIds.FLIER )
		{
			description = m_flierString;
		}
		// Single string
		else if( p_mission.type == Constants.MissionTypeIds.RICH )
		{
			description = m_richString;
		}
		//TREASURER
		else if( p_mission.type == Constants.MissionTypeIds.TREASURER )
		{
			description = m_treasurerStringsArray[id];
		}
		// Single string
		else if( p_mission.type == Constants.MissionTypeIds.SANTA )
		{
			description = m_giftString;
		}
		// PARTY_CONNECT_REPLAY
		else if( p_mission.type == Constants.MissionTypeIds.PARTY )
		{			
			// Any party type other than GET_A_SCORE uses the second entry.
			if( p_mission.partyMissionType == PartyMissionTypeIds.GET_A_SCORE )
			{
				description = m_partyStringsArray[0];
			}
			else
			{
				description = m_partyStringsArray[1];
			}
		}

		return description;
	}

	/// <summary>
	/// Gets the description of the target daily mission.
	/// </summary>
	/// <returns>The mission description.</returns>
	public string getDailyMissionDescription( DailyMission p_dailyMission )
	{

		// An unhandled daily type gives an empty string.
		string description = string.Empty;

		// Access the string as a Friend
		if( p_dailyMission.type == Constants.DailyMissionTypeIds.RUN_INTO_FRIEND )
		{
			// CHARID_ANY uses the single party text instead of indexing into the per-character
			// list.
			if( p_dailyMission.chracterEquipped == Constants.CharacterIds.CHARID_ANY )
			{
				description = m_partyString;
			}
			else
			{
				// The character enum value is used as the index, so the run-into list must follow
				// Constants.CharacterIds order.
				description = m_runIntoStringsArray[(int)p_dailyMission.chracterEquipped];
			}
		}
		// Single String
		else if( p_dailyMission.type == Constants.DailyMissionTypeIds.PLAY_X_TIMES )
		{
			description = m_playXTimesString;
		}
		// Single String
		else if( p_dailyMission.type == Constants.DailyMissionTypeIds.START_WITH_A_FRIEND )
		{
			description = m_startWithAFriendString;
		}
		// Single String
		else if( p_dailyMission.type == Constants.DailyMissionTypeIds.USE_CONTINUE )
		{
			description = m_useContinueString;
		}
		// Single String
		else if( p_dailyMission.type == Constants.DailyMissionTypeIds.SPEND_MINUTES )
		{
			description = m_spendMinutesString;
		}
		// Single String
		else if( p_dailyMission.type == Constants.DailyMissionTypeIds.USE_POWERUP )
		{
			description = m_usePowerupString;
		}
		// Single String
		else if( p_dailyMission.type == Constants.DailyMissionTypeIds.FINISH_MAIN_MISSION )
		{
			description = m_finishMainMissionString;
		}
		else if( p_dailyMission.type == Constants.DailyMissionTypeIds.GET_MYSTERY_GIFTS )
		{
			description = m_getMysteryGiftsString;
		}
		else if( p_dailyMission.type == Constants.DailyMissionTypeIds.TRAVEL )
		{
			// The costume enum value is used as the index, so the travel list must follow
			// Constants.CostumeIds order.
			description = m_travelStringsArray[(int)p_dailyMission.costumeType];
		}

		return description;
	}

	/// <summary>
	/// Loads all strings as texts.
	/// </summary>
	public void loadStrings()
	{
		// The lists are rebuilt on every call, so calling this again after a language change
		// refreshes all texts. The descriptions returned earlier are not updated.
		loadSingleStrings();
		loadRiderStrings();
		loadJourneyStrings();
		loadPartnerStrings();
		loadTreasurerStrings();
		loadPartyStrings();
		loadRunIntoStrings();
		loadTravelStrings();
	}

	/// <summary>
	/// Loads the single mission strings.
	/// </summary>
	private void loadSingleStrings()
	{
		// The values are read once here. Later lookups use these cached strings.
		m_reachADistanceString = LocalizationManager.getInstance().getStringValue( "missiontype_001" );

		m_aerialSpinString = LocalizationManager.getInstance().getStringValue( "missiontype_027" );
		m_richString = LocalizationManager.getInstance().getStringValue( "missiontype_029" );
		m_giftString = LocalizationManager.getInstance().getStringValue( "missiontype_038" );
		m_flierString = LocalizationManager.getInstance().getStringValue( "missiontype_028" );

		m_spendMinutesString = LocalizationManager.getInstance().getStringValue( "dmissiontype_005" );
		m_playXTimesString = LocalizationManager.getInstance().getStringValue( "dmissiontype_006" );
		m_usePowerupString = LocalizationManager.getInstance().getStringValue( "dmissiontype_007" );
		m_startWithAFriendString = LocalizationManager.getInstance().getStringValue( "dmissiontype_008" );
		m_finishMainMissionString = LocalizationManager.getInstance().getStringValue( "dmissiontype_009" );
		m_useContinueString = LocalizationManager.getInstance().getStringValue( "dmissiontype_010" );
		m_getMysteryGiftsString = LocalizationManager.getInstance().getStringValue( "dmissiontype_020" );
		m_partyString = LocalizationManager.getInstance().getStringValue( "dmissiontype_019" );
	}

	/// <summary>
	/// Loads the rider strings.
	/// NOTE: Make sure to load the texts following the order of Constants.CharacterIds!
	/// </summary>
	private void loadRiderStrings()
	{
		// The lookup keys are not in list order. The list position, not the key number, decides
		// which character a text belongs to.
		m_riderStringsArray = new List<string>();

		m_riderStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_003" ) );	// SNOOPY
		m_riderStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_004" ) );	// WOODSTOCK
		m_riderStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_002" ) );	// PEPPERMINTPATTY
		m_riderStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_005" ) );	// MARCIE
		m_riderStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_006" ) );	// LUCY
		m_riderStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_007" ) );	// PIGPEN
		m_riderStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_008" ) );	// RED_BARON
		m_riderStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_009" ) );	// MOTORCYCLE_GIRL
	}

	/// <summary>
	/// Loads the journey strings.
	/// NOTE: Make sure to load the texts following the order of Constants.CharacterIds!
	/// </summary>
	private void loadJourneyStrings()
	{
		m_journeyStringsArray= new List<string>();
		
		m_journeyStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_011" ) );	// SNOOPY
		m_journeyStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_012" ) );	// WOODSTOCK
		m_journeyStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_010" ) );	// PEPPERMINTPATTY
		m_journeyStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_013" ) );	// MARCIE
		m_journeyStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_014" ) );	// LUCY
		m_journeyStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_015" ) );	// PIGPEN
		m_journeyStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_016" ) );	// RED_BARON
		m_journeyStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_017" ) );	// MOTORCYCLE_GIRL
	}

	/// <summary>
	/// Loads the partner strings.
	/// NOTE: Make sure to load the texts following the order of Constants.CharacterIds!
	/// </summary>
	private void loadPartnerStrings()
	{
		// This list has nine entries, not eight. The last one is the "ANY" text, which
		// getMissionDescription reaches through Count - 1. It must stay last.
		m_partnerStringsArray = new List<string>();
		
		m_partnerStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_019" ) );	// SNOOPY
		m_partnerStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_020" ) );	// WOODSTOCK
		m_partnerStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_018" ) );	// PEPPERMINTPATTY
		m_partnerStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_021" ) );	// MARCIE
		m_partnerStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_022" ) );	// LUCY
		m_partnerStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_023" ) );	// PIGPEN
		m_partnerStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_024" ) );	// RED_BARON
		m_partnerStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_025" ) );	// MOTORCYCLE_GIRL
		m_partnerStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_026" ) );	// ANY
	}

	/// <summary>
	/// Loads the treasurer strings.
	/// NOTE: Make sure to load the texts following the order of Constants.CharacterIds!
	/// </summary>
	private void loadTreasurerStrings()
	{
		m_treasurerStringsArray = new List<string>();
		
		m_treasurerStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_031" ) );	// SNOOPY
		m_treasurerStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_032" ) );	// WOODSTOCK
		m_treasurerStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_030" ) );	// PEPPERMINTPATTY
		m_treasurerStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_033" ) );	// MARCIE
		m_treasurerStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_034" ) );	// LUCY
		m_treasurerStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_035" ) );	// PIGPEN
		m_treasurerStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_036" ) );	// RED_BARON
		m_treasurerStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_037" ) );	// MOTORCYCLE_GIRL
	}

	/// <summary>
	/// Loads the party strings.
	/// NOTE: Make sure to load the texts following the order of PartyMissionTypeIds!
	/// </summary>
	private void loadPartyStrings()
	{
		// Index 0 is read for SHARE_LEVEL, and index 1 is read for every other party type.
		m_partyStringsArray = new List<string>();
		
		m_partyStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_039" ) );	// SHARE_LEVEL
		m_partyStringsArray.Add( LocalizationManager.getInstance().getStringValue( "missiontype_040" ) );	// CHALLENGE_REPLAY
	}
	/// <summary>
	/// Loads the run into strings.
	/// NOTE: Make sure to load the texts following the order of Constants.CharacterIds!
	/// </summary>
	private void loadRunIntoStrings()
	{
		// The MOTORCYCLE_GIRL entry uses the lowest-numbered key but still sits in the last
		// position, matching the character order.
		m_runIntoStringsArray= new List<string>();
		
		m_runIntoStringsArray.Add( LocalizationManager.getInstance().getStringValue( "dmissiontype_013" ) );	// SNOOPY
		m_runIntoStringsArray.Add( LocalizationManager.getInstance().getStringValue( "dmissiontype_014" ) );	// WOODSTOCK
		m_runIntoStringsArray.Add( LocalizationManager.getInstance().getStringValue( "dmissiontype_012" ) );	// PEPPERMINTPATTY
		m_runIntoStringsArray.Add( LocalizationManager.getInstance().getStringValue( "dmissiontype_015" ) );	// MARCIE
		m_runIntoStringsArray.Add( LocalizationManager.getInstance().getStringValue( "dmissiontype_016" ) );	// LUCY
		m_runIntoStringsArray.Add( LocalizationManager.getInstance().getStringValue( "dmissiontype_017" ) );	// PIGPEN
		m_runIntoStringsArray.Add( LocalizationManager.getInstance().getStringValue( "dmissiontype_018" ) );	// RED_BARON
		m_runIntoStringsArray.Add( LocalizationManager.getInstance().getStringValue( "dmissiontype_011" ) );	// MOTORCYCLE_GIRL	
	}

	/// <summary>
	/// Loads the travel strings.
	/// NOTE: Make sure to load the texts following the order of Constants.CostumeIds!
	/// </summary>
	private void loadTravelStrings()
	{
		// This list holds four costume entries, so a costume enum value of 4 or more would fall
		// outside it.
		m_travelStringsArray= new List<string>();
		
		m_travelStringsArray.Add( LocalizationManager.getInstance().getStringValue( "dmissiontype_001" ) );	// PIRATE_CAPTAIN_SNOOPY
		m_travelStringsArray.Add( LocalizationManager.getInstance().getStringValue( "dmissiontype_003" ) );	// ODI_WOODSTOCK
		m_travelStringsArray.Add( LocalizationManager.getInstance().getStringValue( "dmissiontype_004" ) );	// BASEBALL_HERO_PATTY
		m_travelStringsArray.Add( LocalizationManager.getInstance().getStringValue( "dmissiontype_002" ) );
	}
}
