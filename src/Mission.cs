/*
 * A serialized asset describing one mission: its type, target character, air-time kind, skip flag
 * and id, plus a target count and a reward for each of five difficulty levels. The asset loader
 * finds it through the AbstractAssetData overrides, which give its name and a folder derived from
 * the mission type. Callers pass a MissionDifficultyIds value to read or write the per-difficulty
 * figures, and any value outside EASY to EXTREME is ignored by the setters and reads back as 0.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// Mission
/// </summary>
public class Mission : AbstractAssetData
{
	#region override
	public override string getAssetDataName()
	{
		// Uses the Unity object's own name as the asset key.
		return base.name;
	}
	//--------------------------------------------------------
	public override string getFolder()
	{
		// Precondition: the mission type's integer value must be a valid index into
		// MISSION_SUBFOLDER. Path.Combine then joins it under "Mission" with the platform's
		// separator.
		string folder_name = Constants.MISSION_SUBFOLDER[(int)m_missionType];
		string path = Path.Combine("Mission", folder_name);

		return path;
	}
	//--------------------------------------------------------
	public override bool  createAssetData()
	{
		// Returns true without doing any work.
		return true;
	}
	#endregion
	//--------------------------------------------------------
	public void setMissionDescription(string p_des)
	{
		this.m_misisonDescription = p_des;
	}
	//--------------------------------------------------------
	public string getMissionDescription()
	{
		return this.m_misisonDescription;
	}
	//--------------------------------------------------------
	#region serialize
	[SerializeField]
	private string					m_misisonDescription = string.Empty;
	[SerializeField]
	private Constants.MissionTypeIds m_missionType = Constants.MissionTypeIds.NONE;
	[SerializeField]
	private PartyMissionTypeIds		m_partyTypeId;
	[SerializeField]
	private Constants.CharacterIds	m_characterEquipped = Constants.CharacterIds.CHARID_NONE;
	/// <summary>
	/// A single int target, separate from the five per-difficulty float targets below; nothing in
	/// this class copies one into the other.
	/// </summary>
	[SerializeField]
	private int						m_objectiveCount;
	[SerializeField]
	private float					m_objectiveCount_easy;
	[SerializeField]
	private float					m_objectiveCount_normal;
	[SerializeField]
	private float					m_objectiveCount_challenging;
	[SerializeField]
	private float					m_objectiveCount_hard;
	[SerializeField]
	private float					m_objectiveCount_extreme;
	[SerializeField]
	private int						m_objectiveReward_easy;
	[SerializeField]
	private int						m_objectiveReward_normal;
	[SerializeField]
	private int						m_objectiveReward_challenging;
	[SerializeField]
	private int						m_objectiveReward_hard;
	[SerializeField]
	private int						m_objectiveReward_extreme;	
	[SerializeField]
	private AirTimeTypeIds			m_airTimeType = AirTimeTypeIds.IN_STRAIGHT; // for too_much_air
	[SerializeField]
	private bool					m_isSkip;
	/// <summary>
	/// -1 until an id is assigned through the missionId setter.
	/// </summary>
	[SerializeField]
	private int						m_missionId = -1;
	#endregion
	//--------------------------------------------------------
	#region fields
	public int missionId
	{
		get
		{
			return m_missionId;
		}
		set
		{
			m_missionId = value;
		}
	}
	//--------------------------------------------------------
	public Constants.MissionTypeIds type
	{
		get
		{
			return m_missionType;
		}
		set
		{
			m_missionType = value;
		}
	}
	//--------------------------------------------------------
	public Constants.CharacterIds chracterEquipped
	{
		get
		{
			return m_characterEquipped;
		}
		set
		{
			m_characterEquipped = value;
		}
	}
	//--------------------------------------------------------
	public AirTimeTypeIds airTimeType
	{
		get
		{
			return m_airTimeType;
		}
		set
		{
			m_airTimeType = value;
		}
	}
	//--------------------------------------------------------
	public PartyMissionTypeIds partyMissionType
	{
		get
		{
			return m_partyTypeId;
		}
		set
		{
			m_partyTypeId = value;
		}
	}
	//--------------------------------------------------------
	public int objectiveCount
	{
		get
		{
			return m_objectiveCount;
		}
		set
		{
			m_objectiveCount = value;
		}
	}
	//--------------------------------------------------------
	public bool skip
	{
		get
		{
			return m_isSkip;
		}
		set
		{
			m_isSkip = value;
		}
	}
	#endregion
	//--------------------------------------------------------
	public void setObjectiveCount(Constants.MissionDifficultyIds p_diff, int p_objectiveCount = 0)
	{
		// An int target is widened to float when stored, so both overloads write the same fields.
		switch(p_diff)
		{
		case Constants.MissionDifficultyIds.EASY:
			m_objectiveCount_easy = p_objectiveCount;
			break;
		case Constants.MissionDifficultyIds.NORMAL:
			m_objectiveCount_normal = p_objectiveCount;
			break;
		case Constants.MissionDifficultyIds.CHALLENGING:
			m_objectiveCount_challenging = p_objectiveCount;
			break;
		case Constants.MissionDifficultyIds.HARD:
			m_objectiveCount_hard = p_objectiveCount;
			break;
		case Constants.MissionDifficultyIds.EXTREME:
			m_objectiveCount_extreme = p_objectiveCount;
			break;
		default:
		    break;
		}
	}
	//--------------------------------------------------------
	public void setObjectiveCount(Constants.MissionDifficultyIds p_diff, float p_objectiveCount = 0)
	{
		// Same mapping as the int overload for callers that hold fractional targets.
		switch(p_diff)
		{
		case Constants.MissionDifficultyIds.EASY:
			m_objectiveCount_easy = p_objectiveCount;
			break;
		case Constants.MissionDifficultyIds.NORMAL:
			m_objectiveCount_normal = p_objectiveCount;
			break;
		case Constants.MissionDifficultyIds.CHALLENGING:
			m_objectiveCount_challenging = p_objectiveCount;
			break;
		case Constants.MissionDifficultyIds.HARD:
			m_objectiveCount_hard = p_objectiveCount;
			break;
		case Constants.MissionDifficultyIds.EXTREME:
			m_objectiveCount_extreme = p_objectiveCount;
			break;
		default:
			break;
		}
	}
	//--------------------------------------------------------
	public float getObjectiveCount(Constants.MissionDifficultyIds p_diff)
	{
		// Starts at 0 so an unmatched difficulty returns 0 rather than a stale value.
		float objectiveCount = 0;

		switch(p_diff)
		{
		case Constants.MissionDifficultyIds.EASY:
			objectiveCount = m_objectiveCount_easy;
			break;
		case Constants.MissionDifficultyIds.NORMAL:
			objectiveCount = m_objectiveCount_normal;
			break;
		case Constants.MissionDifficultyIds.CHALLENGING:
			objectiveCount = m_objectiveCount_challenging;
			break;
		case Constants.MissionDifficultyIds.HARD:
			objectiveCount = m_objectiveCount_hard;
			break;
		case Constants.MissionDifficultyIds.EXTREME:
			objectiveCount = m_objectiveCount_extreme;
			break;
		default:
			break;
		}

		return objectiveCount;
	}
	//--------------------------------------------------------
	public void setObjectiveReward(Constants.MissionDifficultyIds p_diff, int p_objectiveReward = 0)
	{
		switch(p_diff)
		{
		case Constants.MissionDifficultyIds.EASY:
			m_objectiveReward_easy = p_objectiveReward;
			break;
		case Constants.MissionDifficultyIds.NORMAL:
			m_objectiveReward_normal = p_objectiveReward;
			break;
		case Constants.MissionDifficultyIds.CHALLENGING:
			m_objectiveReward_challenging = p_objectiveReward;
			break;
		case Constants.MissionDifficultyIds.HARD:
			m_objectiveReward_hard = p_objectiveReward;
			break;
		case Constants.MissionDifficultyIds.EXTREME:
			m_objectiveReward_extreme = p_objectiveReward;
			break;
		default:
			break;
		}
	}
	//--------------------------------------------------------
	public int getObjectiveReward(Constants.MissionDifficultyIds p_diff)
	{
		// As with targets, an unmatched difficulty yields a reward of 0.
		int objectiveReward = 0;

		switch(p_diff)
		{
		case Constants.MissionDifficultyIds.EASY:
			objectiveReward = m_objectiveReward_easy;
			break;
		case Constants.MissionDifficultyIds.NORMAL:
			objectiveReward = m_objectiveReward_normal;
			break;
		case Constants.MissionDifficultyIds.CHALLENGING:
			objectiveReward = m_objectiveReward_challenging;
			break;
		case Constants.MissionDifficultyIds.HARD:
			objectiveReward = m_objectiveReward_hard;
			break;
		case Constants.MissionDifficultyIds.EXTREME:
			objectiveReward = m_objectiveReward_extreme;
			break;
		default:
			break;
		}

		return objectiveReward;
	}
}
