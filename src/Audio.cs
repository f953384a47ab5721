using UnityEngine;

/// <summary>
/// Audio asset: one clip, stored under Resources.
/// </summary>
public class Audio : AbstractAssetData
{
	[SerializeField]
	protected AudioClip m_audioClip;

	public AudioClip audioClip
	{
		get { return m_audioClip; }
	}

	public override string getAssetDataName()
	{
		return name;
	}

	public override bool createAssetData()
	{
		return true;
	}
}
