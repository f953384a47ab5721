/*
 * Asset data holding localized strings as parallel key and value lists, stored under the
 * "LocStrings" folder that LocalizationManager loads from.
 */
using UnityEngine;
using System.Collections.Generic;

public class Localization : AbstractAssetData
{
	[SerializeField]
	protected LocStrings m_loc = new LocStrings();

	public Localization() 
	{
	}

	public LocStrings locStrings
	{
		get{ return m_loc;}
		set{ m_loc = value;}
	}

	public List<string> locStringsKey
	{
		get{ return m_loc.locStringsKey;}
		set {m_loc.locStringsKey = value;}
	}

	public List<string> locStringsValue
	{
		get{ return m_loc.locStringsValue;}
		set {m_loc.locStringsValue = value;}
	}

	// mandatory override methods 
	public override string getAssetDataName()
	{
		// Uses the asset object's own name.
		return name;
	}

	public override string getFolder()
	{
		return "LocStrings";
	}

	/// <summary>
	/// Reports success without creating anything.
	/// </summary>
	public override bool createAssetData()
	{
		return true;
	}

}
