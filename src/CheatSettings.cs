using System.Collections.Generic;

/// <summary>
/// Editor-backed asset holding the command names. Their order defines the command ids used by
/// CheatGameManager.
/// </summary>
public class CheatSettings : SingletonAsset<CheatSettings>, IInspectorGUI
{
	private bool m_cheatListIsExpanded = false;

	//list of all commands that can be accessed through the cheat console
	[UnityEngine.SerializeField]
	private List<string> m_commandList = new List<string>();

	//helper strings for input fields
	private string m_newCheatCommand = string.Empty;
	private string m_deleteCheatCommand = string.Empty;

	public List<string> getCommandList()
	{
		// Returns the live list, so callers that change it change the stored settings.
		return m_commandList;
	}

	public void OnEnable() {

		initialize();
	}

	public override string getFolder()
	{
		return "CheatSettings";
	}
}
