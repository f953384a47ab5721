/*
 * Asset data that holds a sprite and a material and lives under the GenericSprite folder.
 * createAssetData does nothing here and reports success.
 */
using UnityEngine;

public class SpriteAsset : AbstractAssetData
{
	[SerializeField]
	protected Sprite m_sprite;
	[SerializeField]
	protected Material m_material;
	public Sprite sprite
	{
		get
		{
			return m_sprite;
		}
		set
		{
			m_sprite = value;
		}
	}

	public Material material
	{
		get
		{
			return m_material;
		}
		set
		{
			m_material = value;
		}
	}

	public override string getAssetDataName()
	{
		// Uses the Unity object's own name as the data name.
		return name;
	}
	public override string getFolder()
	{
		return "GenericSprite";
	}

	public override bool createAssetData()
	{
		//override in children classes
		return true;
	}
}
