/*
 * Declares constants naming a locale, a log tag and data files, plus static state shared by every
 * instance: a nested string table that starts null, its count, and a LocStrings object.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Custom string settings.
/// </summary>
public class CustomStringSettings : SingletonAsset<CustomStringSettings>, IInspectorGUI
{
	private const string LOC_ID = "en";
	private const string LOG_TAG = "CustomStrings";
	private const string XML_NAME = "tosecustomstrings";
	private const string XML_EXT = ".dat";
	private const string LOCSTRINGS_FILE_NAME = "locStrings.dat";
	
	private static Dictionary<string, Dictionary<string, string>> m_strings = null;
	private static int m_stringsCount = 0;
	private static LocStrings m_locStrings = new LocStrings();
}
