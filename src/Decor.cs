/*
 * Asset data for one middleground decoration sprite, with its theme and decor id. It gives the
 * folder where decors of that theme are stored.
 */
using UnityEngine;
using System.IO;

public class Decor : AbstractAssetData
{
    [SerializeField] protected Sprite                           m_sprite                = null;
    [SerializeField] protected Constants.Themes                 m_decorThemeId;
    [SerializeField] protected DecorId                          m_decorId               = DecorId.NONE;
         /// <summary>
         /// Not serialized, so it always starts as MG for each instance.
         /// </summary>
         protected Constants.ThemeTypeId                    m_decorThemeType        = Constants.ThemeTypeId.MG;

	public Sprite sprite { get { return m_sprite; } set { m_sprite = value; } }
	public Constants.Themes theme { get { return m_decorThemeId; } set { m_decorThemeId = value; } }
    public DecorId decorId { get { return m_decorId; } set { m_decorId = value; } }

    public override string getAssetDataName()
    {
        return name;
    }

    public override string getFolder()
    {
        // The theme enum indexes THEME_SUBFOLDER directly; the path is Background, then Decors_MG,
        // then that subfolder.
        string themeSubfolder = Constants.THEME_SUBFOLDER[(int)m_decorThemeId];
        string decorBgFolder = Path.Combine("Background", "Decors_MG");
        string p = Path.Combine(decorBgFolder, themeSubfolder);
        return p;
    }//------------------------------------

    public override bool createAssetData()
    {
        return true;
    }//------------------------------------
}
