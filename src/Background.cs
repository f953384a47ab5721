/*
 * Asset data for one background image, with its texture, sprite, theme type and theme. It gives
 * the folder path where assets of that type and theme are stored.
 */
using UnityEngine;
using System.IO;

public class Background : AbstractAssetData
{
    [SerializeField] protected Texture2D m_texture2d;
    [SerializeField] protected Sprite m_sprite;
    [SerializeField] protected Constants.ThemeTypeId m_themeType;
    [SerializeField] protected Constants.Themes m_themeId;

	public Texture2D texture2d { get { return m_texture2d; } set { m_texture2d = value; } }
	public Sprite sprite { get { return m_sprite; } set { m_sprite = value; } }
    public Constants.Themes theme { get { return m_themeId; } set { m_themeId = value; } }
    public Constants.ThemeTypeId type { get { return m_themeType; } set { m_themeType = value; } }

    public override string getAssetDataName()
    {
        return name;
    }//------------------------------------

    public override string getFolder()
    {
        // Both enums index Constants arrays directly, so each array needs an entry for every enum
        // value. The result is Background, then the type folder, then the theme subfolder.
        string themeFolder = Constants.THEME_TYPE_FOLDER[(int)m_themeType];
        string themeSubfolder = Constants.THEME_SUBFOLDER[(int)m_themeId];
        string decorBgFolder = Path.Combine("Background", themeFolder);
        string p = Path.Combine(decorBgFolder, themeSubfolder);
        return p;
    }//------------------------------------

    public override bool createAssetData()
    {
        return true;
    }//------------------------------------
}
