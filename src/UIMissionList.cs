/*
 * Fills each mission text slot with its mission's description, formatted with the objective count
 * for that mission's difficulty, using lists fetched from MissionHandler at start and on
 * refreshMissionList.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIMissionList : MonoBehaviour {

	//*********************************************************** editor variables
	[SerializeField]
	private Text[] m_currentMissionText;

	//*********************************************************** private variables
	Mission[] 	m_currentMission;
	Constants.MissionDifficultyIds[] m_currentDifficulty;
	//*********************************************************** editor functions
	public void 			refreshMissionList()
	{
		updateMission ();
		updateMissionListUI ();
	}

	//*********************************************************** private functions
	void Start () {
		updateMission ();
		updateMissionListUI ();
	}
	void updateMission(){
		m_currentMission 	= MissionHandler.getInstance().getCurrentMissionList().ToArray();
		m_currentDifficulty = MissionHandler.getInstance().getCurrenDifficulty().ToArray();
		
	}

	/// <summary>
	/// Missions and difficulties are read at the same index as the text slots, so both lists need
	/// at least as many entries as m_currentMissionText. A count of 5 turns "Collect {0} coins"
	/// into "Collect 5 coins".
	/// </summary>
	void updateMissionListUI(){
		
		for (int i=0; i< m_currentMissionText.Length; i++)
		{
			String missionDescription	= m_currentMission[i].getMissionDescription();
			float objectiveCount		= m_currentMission[i].getObjectiveCount(m_currentDifficulty[i]);
			String missionString 		= String.Format (missionDescription,objectiveCount);
			m_currentMissionText[i].text= missionString;
		}
	}

}
