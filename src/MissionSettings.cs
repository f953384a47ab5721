using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Chance rates based on each rank.
/// This is quite hardcoded, but is the fastest way to work it out with the inspector.
/// </summary>
public struct DiffChanceRate_Easy : IChanceRate
{
	/// <summary>
	/// Each rate is a percentage weight for one difficulty rank. The shipped defaults in each
	/// struct add up to 100.
	/// </summary>
	private float m_easyChanceRate;
	private float m_normalChanceRate;
	private float m_challengeChanceRate;
	private float m_hardChanceRate;
	private float m_extremeChanceRate;

	/// <summary>
	/// The int parameter is never read. It exists because a struct needs a parameterized
	/// constructor to set field defaults. The rates add up to 100, and all of it goes to easy.
	/// </summary>
	public DiffChanceRate_Easy(int ver)
	{
		m_easyChanceRate = 100.0f;
		m_normalChanceRate = 0.0f;
		m_challengeChanceRate = 0.0f;
		m_hardChanceRate = 0.0f;
		m_extremeChanceRate = 0.0f;
	}

	public float easyChanceRate
	{
		get{ return m_easyChanceRate; }
		set { m_easyChanceRate = value; }
	}

	public float normalChanceRate
	{
		get{ return m_normalChanceRate; }
		set { m_normalChanceRate = value; }
	}

	public float challengeChanceRate
	{
		get{ return m_challengeChanceRate; }
		set { m_challengeChanceRate = value; }
	}

	public float hardChanceRate
	{
		get{ return m_hardChanceRate; }
		set { m_hardChanceRate = value; }
	}

	public float extremeChanceRate
	{
		get{ return m_extremeChanceRate; }
		set { m_extremeChanceRate = value; }
	}
}

public struct DiffChanceRate_Normal : IChanceRate
{
	private float m_easyChanceRate;
	private float m_normalChanceRate;
	private float m_challengeChanceRate;
	private float m_hardChanceRate;
	private float m_extremeChanceRate;

	/// <summary>
	/// The parameter is unused. The defaults split 25 easy and 75 normal, which adds up to 100.
	/// </summary>
	public DiffChanceRate_Normal(int ver)
	{
		m_easyChanceRate = 25.0f;
		m_normalChanceRate = 75.0f;
		m_challengeChanceRate = 0.0f;
		m_hardChanceRate = 0.0f;
		m_extremeChanceRate = 0.0f;
	}

	public float easyChanceRate
	{
		get{ return m_easyChanceRate; }
		set { m_easyChanceRate = value; }
	}

	public float normalChanceRate
	{
		get{ return m_normalChanceRate; }
		set { m_normalChanceRate = value; }
	}

	public float challengeChanceRate
	{
		get{ return m_challengeChanceRate; }
		set { m_challengeChanceRate = value; }
	}

	public float hardChanceRate
	{
		get{ return m_hardChanceRate; }
		set { m_hardChanceRate = value; }
	}

	public float extremeChanceRate
	{
		get{ return m_extremeChanceRate; }
		set { m_extremeChanceRate = value; }
	}
}

public struct DiffChanceRate_Challenge : IChanceRate
{
	private float m_easyChanceRate;
	private float m_normalChanceRate;
	private float m_challengeChanceRate;
	private float m_hardChanceRate;
	private float m_extremeChanceRate;

	/// <summary>
	/// The parameter is unused. The defaults are 10 easy, 20 normal and 70 challenge, which adds up
	/// to 100.
	/// </summary>
	public DiffChanceRate_Challenge(int ver)
	{
		m_easyChanceRate = 10.0f;
		m_normalChanceRate = 20.0f;
		m_challengeChanceRate = 70.0f;
		m_hardChanceRate = 0.0f;
		m_extremeChanceRate = 0.0f;
	}

	public float easyChanceRate
	{
		get{ return m_easyChanceRate; }
		set { m_easyChanceRate = value; }
	}

	public float normalChanceRate
	{
		get{ return m_normalChanceRate; }
		set { m_normalChanceRate = value; }
	}

	public float challengeChanceRate
	{
		get{ return m_challengeChanceRate; }
		set { m_challengeChanceRate = value; }
	}

	public float hardChanceRate
	{
		get{ return m_hardChanceRate; }
		set { m_hardChanceRate = value; }
	}

	public float extremeChanceRate
	{
		get{ return m_extremeChanceRate; }
		set { m_extremeChanceRate = value; }
	}
}

public struct DiffChanceRate_Hard : IChanceRate
{
	private float m_easyChanceRate;
	private float m_normalChanceRate;
	private float m_challengeChanceRate;
	private float m_hardChanceRate;
	private float m_extremeChanceRate;

	/// <summary>
	/// The parameter is unused. The defaults are 10, 10, 20 and 60 from easy to hard, which adds up
	/// to 100.
	/// </summary>
	public DiffChanceRate_Hard(int ver)
	{
		m_easyChanceRate = 10.0f;
		m_normalChanceRate = 10.0f;
		m_challengeChanceRate = 20.0f;
		m_hardChanceRate = 60.0f;
		m_extremeChanceRate = 0.0f;
	}

	public float easyChanceRate
	{
		get{ return m_easyChanceRate; }
		set { m_easyChanceRate = value; }
	}

	public float normalChanceRate
	{
		get{ return m_normalChanceRate; }
		set { m_normalChanceRate = value; }
	}

	public float challengeChanceRate
	{
		get{ return m_challengeChanceRate; }
		set { m_challengeChanceRate = value; }
	}

	public float hardChanceRate
	{
		get{ return m_hardChanceRate; }
		set { m_hardChanceRate = value; }
	}

	public float extremeChanceRate
	{
		get{ return m_extremeChanceRate; }
		set { m_extremeChanceRate = value; }
	}
}

/// <summary>
/// This struct has no public modifier, unlike its siblings, but it is still returned through
/// IChanceRate by getChance.
/// </summary>
struct DiffChanceRate_Extreme : IChanceRate
{
	private float m_easyChanceRate;
	private float m_normalChanceRate;
	private float m_challengeChanceRate;
	private float m_hardChanceRate;
	private float m_extremeChanceRate;

	/// <summary>
	/// The parameter is unused. The defaults are 5, 10, 15, 20 and 50 from easy to extreme, which
	/// adds up to 100.
	/// </summary>
	public DiffChanceRate_Extreme(int ver)
	{
		m_easyChanceRate = 5.0f;
		m_normalChanceRate = 10.0f;
		m_challengeChanceRate = 15.0f;
		m_hardChanceRate = 20.0f;
		m_extremeChanceRate = 50.0f;
	}

	public float easyChanceRate
	{
		get{ return m_easyChanceRate; }
		set { m_easyChanceRate = value; }
	}

	public float normalChanceRate
	{
		get{ return m_normalChanceRate; }
		set { m_normalChanceRate = value; }
	}

	public float challengeChanceRate
	{
		get{ return m_challengeChanceRate; }
		set { m_challengeChanceRate = value; }
	}

	public float hardChanceRate
	{
		get{ return m_hardChanceRate; }
		set { m_hardChanceRate = value; }
	}

	public float extremeChanceRate
	{
		get{ return m_extremeChanceRate; }
		set { m_extremeChanceRate = value; }
	}
}


/// <summary>
/// MissionSettings.
/// As this is a data game, we must keep this information in a external place, in case we need to change them
/// without the need to recompile the app
/// </summary>
public class MissionSettings : SingletonAsset<MissionSettings>, IInspectorGUI
{
	// Constants
	private const int MAX_MISSION_COUNT = 40;
	/// <summary>
	/// Neither cap is checked by the code shown here.
	/// </summary>
	private const int MAX_DAILY_MISSION_COUNT = 20;

	// Inspector Data
	[SerializeField]
	private List<Mission> m_missionAssetList = new List<Mission>();
	/// <summary>
	/// Daily missions are picked by index into this list, and that index is stored in the save
	/// data. Reordering the list changes which entry a saved index points to.
	/// </summary>
	[SerializeField]
	private List<DailyMission> m_dailyMissionAssetList = new List<DailyMission>();

	//Chance rates
	[SerializeField]
	DiffChanceRate_Easy m_easy = new DiffChanceRate_Easy(1);
	[SerializeField]
	DiffChanceRate_Normal m_normal = new DiffChanceRate_Normal(1);
	[SerializeField]
	DiffChanceRate_Challenge m_challenge = new DiffChanceRate_Challenge(1);
	[SerializeField]
	DiffChanceRate_Hard m_hard = new DiffChanceRate_Hard(1);
	[SerializeField]
	DiffChanceRate_Extreme m_extreme = new DiffChanceRate_Extreme(1);

	// Custom Editor Data
	private string m_newMissionName = string.Empty;
	/// <summary>
	/// These are editor-only scratch values for creating new entries. They are not serialized.
	/// </summary>
	private Constants.MissionTypeIds m_newMissionTypeId = Constants.MissionTypeIds.NONE;
	private string m_newDailyMissionName = string.Empty;
	private Constants.DailyMissionTypeIds m_newDailyMissionTypeId = Constants.DailyMissionTypeIds.NONE;

	// Expanded lists
	private bool m_missionListIsExpanded = true;
	private bool m_easyListIsExpanded = true;
	private bool m_normalListIsExpanded = true;
	private bool m_challengeListIsExpanded = true;
	private bool m_hardListIsExpanded = true;
	private bool m_extremeListIsExpanded = true;
	private bool m_dailyMissionListIsExpanded = true;

	/// <summary>
	/// This returns the live list, not a copy, so callers that change it change the asset itself.
	/// </summary>
	public List<Mission> getMissionList()
	{
		return m_missionAssetList;
	}

	public List<DailyMission> getDailyMissionList()
	{
		return m_dailyMissionAssetList;
	}
	
	/// <summary>
	/// Retrieves a DailyMission.
	/// </summary>
	/// <returns>The mission. Retrieved randomly if p_index is -1 or past the end of the list</returns>
	/// <param name="p_index">P_index.</param>
	public DailyMission getDailyMission( int p_index = -1 )
	{
		// An explicit index in the list skips the random pick and leaves the saved previous id
		// untouched.
		if( p_index != -1 && p_index < m_dailyMissionAssetList.Count ) 
		{ // Force one
			return m_dailyMissionAssetList[ p_index ];
		}
		else // Random
		{
			// Work on a copy so removing yesterday's pick does not shrink the asset list.
			List<DailyMission> candidates = new List<DailyMission>();
			candidates.AddRange( m_dailyMissionAssetList );

			// We want to exclude the previous chosen daily mission
			// Only if its valid
			int prev_id = SaveHandler.instance.saveData.m_previousDailyMissionId;

			// Do not pick the same daily mission again. An id past the end of the list (e.g. after
			// the list was shortened) names no candidate to exclude.
			if( prev_id != -1 && prev_id < candidates.Count ) 
			{
				// prev_id is an index into the full asset list. Because candidates is a fresh copy
				// of that list, the same index removes the same entry. Example: with 5 missions
				// and prev_id 2, the candidates are indices 0, 1, 3 and 4 of the original list.
				candidates.RemoveAt( prev_id );
			}

			// The integer overload of Random.Range excludes the maximum, so ri falls between 0 and
			// Count - 1. When Count is 0 it returns 0.
			int ri = UnityEngine.Random.Range( 0, candidates.Count );

			// If removing the previous pick left no candidates, fall back to the full list at
			// index 0. This lets a list with one entry repeat its only mission.
			DailyMission chosen = candidates.Count > 0 ? candidates[ ri ] : m_dailyMissionAssetList[ ri ];

			// Set this to the previous daily mission
			SaveHandler.instance.saveData.m_previousDailyMissionId = m_dailyMissionAssetList.IndexOf( chosen );
			return chosen;
		}

	}
	
	/// <summary>
	/// Gets a difficulty by type.
	/// </summary>
	/// <returns>The difficulty.</returns>
	/// <param name="p_type">P_difficulty ID.</param>
	public IChanceRate getChance( Constants.MissionDifficultyIds p_type )
	{
		// Each case returns a copy of the struct, boxed as IChanceRate, so changing the result
		// does not change the asset's rates.
		switch( p_type )
		{
		case Constants.MissionDifficultyIds.EASY: 			return m_easy;
		case Constants.MissionDifficultyIds.NORMAL: 		return m_normal;
		case Constants.MissionDifficultyIds.CHALLENGING: 	return m_challenge;
		case Constants.MissionDifficultyIds.HARD: 			return m_hard;
		case Constants.MissionDifficultyIds.EXTREME: 		return m_extreme;
		}

		// Any difficulty value not listed above falls back to the easy rates.
		return m_easy;
	}

	/// <summary>
	/// This is the asset folder name this singleton asset uses.
	/// </summary>
	public override string getFolder()
	{
		return "Mission";
	}

	private bool createMissionData( Mission p_mission ) 
	{
		return p_mission.createAssetData();
	}

	private bool createDailyMissionData( DailyMission p_dailyMission ) 
	{
		return p_dailyMission.createAssetData();
	}

	private void createSubfolder()
	{
	}

	/// <summary>
	/// Creates the directory in a given path if not found
	/// </summary>
	/// <param name="path">Path.</param>
	private void createDirectory( string p_path )
	{
		// CreateDirectory already succeeds when the path exists. The check only skips that call.
		if (!Directory.Exists(p_path))
			Directory.CreateDirectory(p_path);
	}
}
