/*
 * Singleton settings asset for the GenericSprite folder. It initializes in OnEnable and can create
 * sprite data through createAssetData.
 */
using UnityEngine;

public class SpriteAssetSettings : SingletonAsset<SpriteAssetSettings>, IInspectorGUI
{
	private string m_newSpriteAssetName = string.Empty;
	
	public void OnEnable() {

		initialize();
	}
	
	private bool createSpriteData(SpriteAsset p_spriteAsset)
	{
		return p_spriteAsset.createAssetData ();
	}
	
	public override string getFolder()
	{
		return "GenericSprite";
	}
}
