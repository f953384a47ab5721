/*
 * Asset data holding an ordered list of DecorSpawner prefabs, read by count and by index. It
 * reports its object name and the "Decors" folder, and creation always succeeds.
 */
using System.Collections.Generic;
using UnityEngine;

public class DecorAsset : AbstractAssetData
{
	#region Member Variables
	[SerializeField] List<DecorSpawner> m_decorations = new List<DecorSpawner>();
	#endregion

	#region Properties
	public int Count => m_decorations.Count;

    public DecorSpawner this[int index] => m_decorations[index];

	#endregion

	#region AbstractAssetData
	public override string getAssetDataName()
	{
		return this.name;
	}

	public override string getFolder()
	{
		return "Decors";
	}

	public override bool createAssetData()
	{
		return true;
	}
	#endregion
}
