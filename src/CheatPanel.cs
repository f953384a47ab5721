/*
 * Console panel. When editing ends it echoes the typed line into the log text, splits it into a
 * command and a number, and sends them to CheatGameManager. Input that is too short or not
 * recognised adds an error line.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class CheatPanel : MonoBehaviour {

	[SerializeField]
	private InputField m_inputField;

	[SerializeField]
	private Text m_textField;
	
	private void Start() {

		m_inputField.onEndEdit.AddListener( (string p_value) =>
		                                   {
			inputSubmitCallback();
		});
		
		m_inputField.keyboardType = TouchScreenKeyboardType.ASCIICapable;
	}

	private void inputSubmitCallback()
	{
		bool isSuccess = false;

		if (m_inputField.text != string.Empty) {

			// The trailing ">" starts the next prompt line.
			m_textField.text += m_inputField.text + "\n>";

			// An empty separator array makes Split break on whitespace, so "coin 50" becomes
			// "coin" and "50".
			string[] commandSplit = m_inputField.text.Split(new char[]{});
			int val = -1;

			if(commandSplit.Length >= 2)
			{
				// When parsing fails, TryParse sets val to 0, so "coin abc" sends 0 and not -1; a
				// one-word entry never reaches the manager and gets the error line.
				Int32.TryParse (commandSplit[1],out val);
				isSuccess = CheatGameManager.getInstance().sendCommand(commandSplit[0], val);
			}

			if(!isSuccess)
			{
				m_textField.text += "'" + commandSplit[0] + "' is not recognized as an internal command\n>";
			}

			m_inputField.text = string.Empty;
		}
	}
}
