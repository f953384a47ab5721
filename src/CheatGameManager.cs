/*
 * Keeps one cheat console alive across scene loads, shows or hides its popup from a button, and
 * runs typed commands. Start copies the command names from CheatSettings, so sendCommand works
 * only after Start has run. A name is accepted only if it is in that list. Its position in the
 * list is then cast to CheatCommandID, which picks the cheat. Each cheat object is created on
 * first use and reused after that, while CHEAT_ON sets a save flag directly.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using System;

public class CheatGameManager : MonoBehaviour {

	/// <summary>
	/// Set by the first Awake and read through getInstance.
	/// </summary>
	public static CheatGameManager s_instance = null;

	[SerializeField]
	private Button m_consoleButton;

	[SerializeField]
	private GameObject m_consolePopup;

	//list of commands that can be triggered
	private List<string> m_commandList;

	//flag for when the spin/key cheat has been turned on
	public bool m_unliSpinCheatEnabled = false;
    
    private CoinCheat coincheat;
	private SpinCheat spinCheat;
	private CostumeCheat costumeCheat;
	private MissionCheat missionCheat;
	private TimeCheat timeCheat;
	private DifficultyCheat difficultyCheat;
	private ExpCheat expCheat;
	private GiftCheat giftCheat;

	public static CheatGameManager getInstance()
	{
		return s_instance;
	}

	/// <summary>
	/// Returns false, running nothing, for names not in the list; p_val passes unchanged to the
	/// chosen cheat.
	/// </summary>
	public bool sendCommand(string p_command, int p_val)
	{
		if(!containsCommand(p_command))
		{
			return false;
		}

		processCommand (p_command,p_val);
		
		return true;
	}

    private void Awake() {
        if (null == s_instance)
        {
            s_instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            // A later copy destroys its own GameObject, so only the first instance stays.
            Destroy(gameObject);
        }
    }
	
	private void Start() {

		m_consoleButton.onClick.AddListener (() =>
		                                     {
			showConsole ();
		});

		// A copy of the list, so adding to or removing from it leaves the settings asset's list as
		// it is.
		m_commandList = new List<string>(CheatSettings.instance.getCommandList());
	}
	
	private bool containsCommand(string p_command)
	{
		// List.Contains compares strings exactly, so a case difference makes a command unknown.
		if (m_commandList.Contains (p_command)) {
			return true;
		}
		return false;
	}
	
	private void processCommand(string p_command, int p_val)
	{
		// containsCommand has already confirmed the name, so the index here is never -1.
		CheatCommandID id = getCommandId (p_command);
		switch(id)
		{
		case CheatCommandID.COIN_CHEAT:
			if(coincheat == null){
				coincheat = new CoinCheat();
			}
			coincheat.execute(p_val);
			break;

		case CheatCommandID.SPIN_CHEAT:
			if(spinCheat == null){
				spinCheat = new SpinCheat();
			}
			spinCheat.execute(p_val);
			break;
		case CheatCommandID.COSTUME_CHEAT:
			if(costumeCheat == null){
				costumeCheat = new CostumeCheat();
			}
			costumeCheat.execute(p_val);
			break;
		case CheatCommandID.MISSION_CHEAT:
			if(missionCheat == null){
				missionCheat = new MissionCheat();
			}
			missionCheat.execute(p_val);
			break;
		case CheatCommandID.TIME_CHEAT:
			if(timeCheat == null){
				timeCheat = new TimeCheat();
			}
			timeCheat.execute(p_val);
			break;
		case CheatCommandID.DIFFICULTY_CHEAT:
			if(difficultyCheat == null){
				difficultyCheat = new DifficultyCheat();
			}
			difficultyCheat.execute(p_val);
			break;
			
		case CheatCommandID.CHEAT_ON:
			// Only 1 and 0 change the flag; any other value leaves it as it is.
			if(p_val == 1){
				SaveHandler.instance.m_cheatOn = true;
			}
			if (p_val == 0){
				SaveHandler.instance.m_cheatOn = false;
			}
			break;
		case CheatCommandID.EXP_CHEAT:
			if(expCheat == null){
				expCheat = new ExpCheat();
			}
			expCheat.execute(p_val);
			break;
		case CheatCommandID.GIFT_CHEAT:
			if(giftCheat == null){
				giftCheat = new GiftCheat();
			}
			giftCheat.execute(p_val);
			break;

		// List positions whose enum value has no case here do nothing.
		default:
			break;

		}
	}
	
	private CheatCommandID getCommandId(string p_command)
	{
		// Position N yields the CheatCommandID whose value is N, so if "coin" sits at index 0 it
		// yields value 0; reordering the settings list changes which cheat a name runs.
		return (CheatCommandID)m_commandList.IndexOf (p_command);
	}
	
	/// <summary>
	/// Flips the popup's own active flag; activeSelf ignores whether a parent is inactive.
	/// </summary>
	private void showConsole()
	{
		if (!m_consolePopup.activeSelf) {
			m_consolePopup.SetActive (true); 
		} else {
			m_consolePopup.SetActive (false);
		}

	}
}
