/*
 * Holds the switches and colors behind Log and turns each call into one engine log line. Every
 * print method first checks the master switch and its level switch. It then builds the text with
 * formatLogToString and passes it to Debug.Log, Debug.LogWarning or Debug.LogError. Overloads
 * without a color use the level's default color for both tag and message. Overloads with a color
 * apply it to the message only. Tag and color markup are left out when default logs are on.
 */
using UnityEngine;
using System.Text;

public class LogSettings : SingletonAsset<LogSettings> {
	
	private const string TAG_TEXT_FORMAT = "<b><color=#{0}>{1}: </color></b>";
	private const string LOG_TEXT_FORMAT = "<color=#{0}>{1}</color>";

	/// <summary>
	/// Master switch: when false, no level prints, whatever the level flags say.
	/// </summary>
	[SerializeField]
	private bool m_enableLogs;
	
	/// <summary>
	/// Adds a bold, colored "LEVEL: " prefix; it has no effect while m_useDefaultLogs is true.
	/// </summary>
	[SerializeField]
	private bool m_enableTags;
	
	/// <summary>
	/// When true, the output is the bare joined message with no tag or color markup.
	/// </summary>
	[SerializeField]
	private bool m_useDefaultLogs;

	[SerializeField]
	private bool m_enableDebugLogs;

	[SerializeField]
	private bool m_enableInfoLogs;
	
	[SerializeField]
	private bool m_enableWarningLogs;
	
	[SerializeField]
	private bool m_enableErrorLogs;

	/// <summary>
	/// These are not serialized, so the constructor's values are the ones used.
	/// </summary>
	private Color m_defaultDebugColor = Color.black;
	private Color m_defaultInfoColor = Color.black;
	private Color m_defaultWarningColor = Color.black;
	private Color m_defaultErrorColor = Color.black;

	/// <summary>
	/// Unity replaces the serialized switches set here with the values saved in the asset when it
	/// loads it.
	/// </summary>
	public LogSettings() 
	{
		m_enableLogs = true;
		m_enableTags = true;
		m_useDefaultLogs = false;
		
		m_enableDebugLogs = true;
		m_enableInfoLogs = true;
		m_enableWarningLogs = true;
		m_enableErrorLogs = true;

		m_defaultDebugColor = Color.black;
		// Multiplying a Color scales alpha too, but only RGB becomes hex, so this gives #CCCCCC.
		m_defaultInfoColor = Color.white * 0.8f;
		m_defaultWarningColor = Color.yellow * 0.3f;
		m_defaultErrorColor = Color.red * 0.5f;
	}

	public void OnApplicationQuit()
	{
		dispose ();
	}

	// functions called from Log.cs

	public void setLogEnabled(bool p_enabled)
	{
		m_enableLogs = p_enabled;
	}
	
	public void setTagEnabled(bool p_enabled)
	{
		m_enableTags = p_enabled;
	}
	
	public void setDefaultLogEnabled(bool p_enabled)
	{
		m_useDefaultLogs = p_enabled;
	}
	
	/// <summary>
	/// Each print passes the formatted string to the engine's log at its level.
	/// </summary>
	public void printDebugLog(params object[] p_logs)
	{
		if (!m_enableLogs || !m_enableDebugLogs) {
			return;
		}

		// The level's default color serves as both the tag color and the message color.
		Debug.Log(formatLogToString ("DEBUG", m_defaultDebugColor, m_defaultDebugColor, p_logs));
	}
	
	public void printDebugLog(Color p_color, params object[] p_logs)
	{
		if (!m_enableLogs || !m_enableDebugLogs) {
			return;
		}

		// p_color colors the message, and the tag keeps the level's default color.
		Debug.Log(formatLogToString ("DEBUG", m_defaultDebugColor, p_color, p_logs));
	}
	
	public void printInfoLog(params object[] p_logs)
	{
		if (!m_enableLogs || !m_enableInfoLogs) {
			return;
		}

		Debug.Log(formatLogToString ("INFO", m_defaultInfoColor, m_defaultInfoColor, p_logs));
	}
	
	public void printInfoLog(Color p_color, params object[] p_logs)
	{
		if (!m_enableLogs || !m_enableInfoLogs) {
			return;
		}

		Debug.Log(formatLogToString("INFO", m_defaultInfoColor, p_color, p_logs));
	}
	
	public void printWarningLog(params object[] p_logs)
	{
		if (!m_enableLogs || !m_enableWarningLogs) {
			return;
		}

		Debug.LogWarning(formatLogToString("WARNING", m_defaultWarningColor, m_defaultWarningColor, p_logs));
	}
	
	public void printWarningLog(Color p_color, params object[] p_logs)
	{
		if (!m_enableLogs || !m_enableWarningLogs) {
			return;
		}

		Debug.LogWarning(formatLogToString("WARNING", m_defaultWarningColor, p_color, p_logs));
	}
	
	public void printErrorLog(params object[] p_logs)
	{
		if (!m_enableLogs || !m_enableErrorLogs) {
			return;
		}

		Debug.LogError(formatLogToString("ERROR", m_defaultErrorColor, m_defaultErrorColor, p_logs));
	}
	
	public void printErrorLog(Color p_color, params object[] p_logs)
	{
		if (!m_enableLogs || !m_enableErrorLogs) {
			return;
		}

		Debug.LogError(formatLogToString("ERROR", m_defaultErrorColor, p_color, p_logs));
	}

	// functions to support log print functionality

	//formats the tag and input logs to a readable string
	//temporaly uses html string format to color the output strings since we are using unity's default debug.log
	private string formatLogToString(string p_tag, Color p_tagColor, Color p_color, params object[] p_logs)
	{
		string tagColor = string.Empty;
		string logColor = string.Empty;

		//convert color to hex
		tagColor = ColorUtility.ToHtmlStringRGB (p_tagColor);
		logColor = ColorUtility.ToHtmlStringRGB (p_color);
		
		StringBuilder tagStrBuilder = new StringBuilder ();

		//formatting tag
		if (m_enableTags) {
			tagStrBuilder.Append(string.Format (TAG_TEXT_FORMAT, tagColor, p_tag));
		}

		StringBuilder logsStrBuilder = new StringBuilder ();

		//concatinating logs
		for (int i = 0; i < p_logs.Length; i++) {
			// Items are joined with no separator: ("hp ", 5) becomes "hp 5".
			logsStrBuilder.Append (p_logs [i]);
		}

		//check if we want to use default logs
		if (m_useDefaultLogs) {
			// A new builder drops the tag built above, so default logs carry no tag even with
			// m_enableTags on.
			tagStrBuilder = new StringBuilder ();
			tagStrBuilder.Append (logsStrBuilder.ToString());
		} else {
			tagStrBuilder.Append (string.Format (LOG_TEXT_FORMAT, logColor, logsStrBuilder.ToString ()));
		}

		// Example with tags on and default logs off: INFO, white × 0.8 and "hi" give
		// <b><color=#CCCCCC>INFO: </color></b><color=#CCCCCC>hi</color>.
		return tagStrBuilder.ToString ();
	}
}
