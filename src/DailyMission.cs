using System.IO;
using UnityEngine;

/// <summary>
/// Daily mission definition stored as asset data; all values are serialized so they can be set in
/// data and changed at run time.
/// </summary>
public class DailyMission : AbstractAssetData
{
    [SerializeField]
	private int m_coinReward = 0;               // The amount of coin reward if the mission is successful.
    [SerializeField]
	private int m_doubleCoinReward = 0;         // The amount of double coin reward if the mission is successful.
    [SerializeField]
	private int m_presentGalloreReward = 0;     // The amount of present galore reward if the mission is successful.
    /// <summary>
    /// Float because the objective can be a score or a survival time.
    /// </summary>
    [SerializeField]
    private float m_objectiveCount = 0;         // The amount of objective count. (How many points, or how long player stays alive.)
    [SerializeField]
    private string m_misisonDescription = string.Empty; // The mission detail string.
    [SerializeField]
    private Constants.CharacterIds m_characterEquipped = Constants.CharacterIds.CHARID_NONE; // Which character should player use to perform mission?
    [SerializeField]
    private SnoopyCostumeType m_costumeType = SnoopyCostumeType.DEFAULT; // Which costume should player use? 
    [SerializeField]
    private Constants.DailyMissionTypeIds m_missionTypeId = Constants.DailyMissionTypeIds.NONE; // The type of mission will be given: Gathering mission, Dodge mission etc.
    /// <summary>
    /// -1 marks a mission not yet linked to a backend id.
    /// </summary>
    [SerializeField]
    private int m_dailyMissionId = -1;          // The id used to communicate with backend

    public int coinReward
    {
        set { m_coinReward = value; }
        get { return m_coinReward; }
    }
    public int doubleCoinReward
    {
        set { m_doubleCoinReward = value; }
        get { return m_doubleCoinReward; }
    }
    public int presentGalloreReward
    {
        set { m_presentGalloreReward = value; }
        get { return m_presentGalloreReward; }
    }
    public float objectiveCount
    {
        set { m_objectiveCount = value; }
        get { return m_objectiveCount; }
    }
    public SnoopyCostumeType costumeType
    {
        set { m_costumeType = value; }
        get { return m_costumeType; }
    }
    public Constants.DailyMissionTypeIds type
    {
        set { m_missionTypeId = value; }
        get { return m_missionTypeId; }
    }

    public void setMissionDescription(string p_des)
    {
        m_misisonDescription = p_des;
    }

    public string getMissionDescription()
    {
        return m_misisonDescription;
    }

    public Constants.CharacterIds chracterEquipped
    {
        set { m_characterEquipped = value; }
        get { return m_characterEquipped; }
    }

    public int dailyMissionId
    {
        set { m_dailyMissionId = value; }
        get { return m_dailyMissionId; }
    }

    /// <summary>
    /// Path.Combine gives the platform separator, for example Mission/DailyMission.
    /// </summary>
    public override string getFolder()
    {
        string folder = Path.Combine( "Mission", "DailyMission" );
        return folder;
    }

    // xml file will be named by mission name iself.
    public override string getAssetDataName()
    {
        return base.name;
    }

    public override bool createAssetData()
    {
        // Always reports success; this type has no extra creation work.
        return true;
    }
}
