/*
 * Selects one of several inspector-assigned theme assets from a theme enum and exposes that
 * asset's music, textures, materials, decor, landslide sprite and sound through read-only
 * properties. Awake applies the autumn theme, and later setTheme calls switch what every property
 * returns.
 */
using UnityEngine;

public class ThemeHandler : MonoBehaviour
{
	[SerializeField] private ThemeAsset m_themeAutumn = null;
	[SerializeField] private ThemeAsset m_themeCamp = null;
	[SerializeField] private ThemeAsset m_themeDesert = null;
	[SerializeField] private ThemeAsset m_themePumpkin = null;
	[SerializeField] private ThemeAsset m_themeAgent = null;
	/// <summary>
	/// Any inspector value here is replaced when Awake calls setTheme.
	/// </summary>
	[SerializeField] private Constants.Themes m_currentTheme;

	public Bgm bgm
	{
		get { return m_assetToUse.bgm; }
	}

	public Texture2D terrainTexture
	{
		get { return m_assetToUse.terrainTexture; }
	}

	public Texture2D capTexture
	{
		get { return m_assetToUse.capTexture; }
	}

	public Material terrainMaterial
	{
		get { return m_assetToUse.terrainTextureMaterial; }
	}

	public Material capMaterial
	{
		get { return m_assetToUse.capTextureMaterial; }
	}

	public DecorAsset terrainDecors
	{
		get { return m_assetToUse.terrainDecors; }
	}

	public Sprite landslideSprite
	{
		get { return m_assetToUse.landslideSprite; }
	}

	public Sfx landslideSfx
	{
		get { return m_assetToUse.landslideSfx; }
	}

	/// <summary>
	/// Every property reads through this, so properties must not be read before Awake has set it.
	/// </summary>
	private ThemeAsset m_assetToUse;

	public void setTheme(Constants.Themes p_newTheme)
	{
		m_currentTheme = p_newTheme;
		// Autumn is the fallback: THEME_AUTUMN and any value without a case below keep this asset.
		m_assetToUse = m_themeAutumn;
		switch (m_currentTheme)
		{
			case Constants.Themes.THEME_SCOUT:
				m_assetToUse = m_themeCamp;
				break;

			case Constants.Themes.THEME_PIRATE:
				m_assetToUse = m_themeDesert;
				break;

			case Constants.Themes.THEME_MAGICIAN:
				m_assetToUse = m_themePumpkin;
				break;

			case Constants.Themes.THEME_AGENT:
				m_assetToUse = m_themeAgent;
			break;
		}
	}

	private void Awake()
	{
		setTheme(Constants.Themes.THEME_AUTUMN);
	}
}
