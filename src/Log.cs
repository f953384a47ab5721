/*
 * Static front end for LogSettings. Each call forwards to the shared settings asset, which decides
 * whether and how to print. The asset is fetched in the static constructor, so it exists before
 * any method here runs.
 */
using UnityEngine;

public static class Log {

	private static LogSettings s_instance;

	/// <summary>
	/// Runs once, before Log is first used. It turns default logs on, which overrides the asset's
	/// saved value and strips tags and colors until setDefaultLogEnabled(false) is called.
	/// </summary>
	static Log()
	{
		if (null == s_instance) {
			s_instance = SingletonAsset<LogSettings>.instance;
			setDefaultLogEnabled(true);
		}
	}

	public static void setLogEnabled(bool p_enabled)
	{
		s_instance.setLogEnabled(p_enabled);
	}
	
	public static void setTagEnabled(bool p_enabled)
	{
		s_instance.setTagEnabled(p_enabled);
	}
	
	public static void setDefaultLogEnabled(bool p_enabled)
	{
		s_instance.setDefaultLogEnabled (p_enabled);
	}
	
	public static void debug(params object[] p_logs)
	{
		s_instance.printDebugLog(p_logs);
	}
	
	/// <summary>
	/// The color applies only to the message text; the tag keeps the level's own color.
	/// </summary>
	public static void debug(Color p_color, params object[] p_logs)
	{
		s_instance.printDebugLog(p_color, p_logs);
	}
	
	public static void info(params object[] p_logs)
	{
		s_instance.printInfoLog(p_logs);
	}
	
	public static void info(Color p_color, params object[] p_logs)
	{
		s_instance.printInfoLog(p_color, p_logs);
	}
	
	public static void warning(params object[] p_logs)
	{
		s_instance.printWarningLog(p_logs);
	}
	
	public static void warning(Color p_color, params object[] p_logs)
	{
		s_instance.printWarningLog(p_color, p_logs);
	}
	
	public static void error(params object[] p_logs)
	{
		s_instance.printErrorLog(p_logs);
	}
	
	public static void error(Color p_color, params object[] p_logs)
	{
		s_instance.printErrorLog(p_color, p_logs);
	}
}
