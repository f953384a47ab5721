/*
 * Keeps one persistent instance that loads the Localization asset at "LocStrings/loc" one frame
 * after load is called. It answers lookups by key and returns the key itself when the asset is not
 * loaded or the key is absent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LocalizationManager : MonoBehaviour
{
	const string LOCSTRINGS_FILE_NAME = "locStrings.dat";

	static LocalizationManager s_instance = null;
	public static LocalizationManager getInstance()
	{
		return s_instance;
	}

	private LocStrings m_locStrings;
	private bool m_isLoaded = false;

	public bool isLoaded
	{
		get {return m_isLoaded;}
	}

	public void load()
	{
		StartCoroutine(loadCustomStrings());
	}

	public string getStringValue(string p_keyString)
	{
		// Keys and values are parallel lists, so the value sits at the key's index, and a repeated
		// key resolves to its first entry.
		if(stringKeyExist(p_keyString))
		{
			int index = m_locStrings.locStringsKey.IndexOf(p_keyString);
			return m_locStrings.locStringsValue[index];
		}

		return p_keyString;
	}

	public bool stringKeyExist(string p_keyString)
	{
		return m_locStrings != null && m_locStrings.locStringsKey.Contains(p_keyString);
	}

	public bool stringValueExist(string p_valueString)
	{
		return m_locStrings.locStringsValue.Contains(p_valueString);
	}

	private void Awake()
	{
		// The first instance to wake is kept across scene loads, and later ones destroy their own
		// game object.
		if (null == s_instance) 
		{
			s_instance = this;
			DontDestroyOnLoad(this);
		}
		else 
		{
			Destroy(gameObject);
		}
	}

	private IEnumerator loadCustomStrings()
	{
		yield return new WaitForEndOfFrame();

		Localization test = Resources.Load("LocStrings/loc") as Localization;
		// If the asset is missing, isLoaded stays false.
		if(test != null)
		{
			decodeStrings(test.locStrings);
			m_isLoaded = true;
		}
    }

	private void decodeStrings(LocStrings p_locstring)
	{
		m_locStrings = new LocStrings();

		m_locStrings.locStringsKey = p_locstring.locStringsKey;
		m_locStrings.locStringsValue = p_locstring.locStringsValue;
    }
}
