/*
 * Holds one terrain theme's assets, set in the inspector: terrain and cap textures and materials,
 * a decor set, a landslide sprite and sound, and background music. They are exposed through
 * read-only getters, and the theme lives under a fixed folder.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Theme asset.
/// </summary>
public class ThemeAsset : AbstractAssetData
{
	//-- Inspector Vars ----------------------------

	[SerializeField]
    private Sfx m_landslideSFX = Sfx.NONE;
    
	[SerializeField]
	private Bgm m_themeBGM = Bgm.NONE;
	[SerializeField]
	private Texture2D m_terrainTexture;
	[SerializeField]
	private Material m_terrainTextureMaterial;
	
	[SerializeField]
	private Texture2D m_capTexture;
	[SerializeField]
	private Material m_capTextureMaterial;

	[SerializeField]
	private DecorAsset m_terrainDecors;

	[SerializeField]
	private Sprite m_landslideSprite;

	//-- Accessors --------------------------------------

	public Texture2D terrainTexture
	{
		get { return m_terrainTexture; }
	}

	public Material terrainTextureMaterial
	{
		get { return m_terrainTextureMaterial; }
	}

	public Texture2D capTexture
	{
		get { return m_capTexture; }
	}
	
	public Material capTextureMaterial
	{
		get { return m_capTextureMaterial; }
	}

	public DecorAsset terrainDecors
	{
		get { return m_terrainDecors; }
	}

	public Sprite landslideSprite
	{
		get { return m_landslideSprite; }
	}

	public Sfx landslideSfx
	{
		get { return m_landslideSFX; }
	}
	
	public Bgm bgm
	{
		get { return m_themeBGM; }
	}
	
	//-- Public API -----------------------------------------
	
	/// <summary>
	/// Gets the name of the asset data.
	/// </summary>
	/// <returns>The asset data name.</returns>
	public override string getAssetDataName ()
	{
		// Returns the Unity object's own name.
		return name;
	}

	/// <summary>
	/// Gets the folder.
	/// </summary>
	/// <returns>The folder.</returns>
	public override string getFolder ()
	{
		return "Background/Terrain";
	}

	/// <summary>
	/// Reports success because there is nothing to build.
	/// </summary>
	public override bool createAssetData ()
	{
		return true;
	}

	public void load ()
	{}

	public void unload ()
	{
		// Releases only the two textures; the materials, sprite and decors stay loaded.
		Resources.UnloadAsset (m_terrainTexture);
		Resources.UnloadAsset (m_capTexture);
	}
}
