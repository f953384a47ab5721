/*
 * Holds a background's renderer and theme id. setCurrentTheme stores the id and assigns the
 * material as sharedMaterial. resetTheme clears only the material, so getCurrentTheme still
 * returns the last id set.
 */
using UnityEngine;

public class BGThemeHandler : MonoBehaviour
{
    [SerializeField] Renderer m_bgMaterial = null;
    Constants.Themes m_currentTheme;

    public void setCurrentTheme(Material p_themeMaterial, Constants.Themes p_currentTheme)
    {
        m_currentTheme = p_currentTheme;
        updateMaterial(p_themeMaterial);
    }//------------------------------------

    public Constants.Themes getCurrentTheme()
    {
        return m_currentTheme;
    }

    void updateMaterial(Material p_themeMaterial)
    {
        m_bgMaterial.sharedMaterial = p_themeMaterial;
    }//------------------------------------

    public void resetTheme()
    {
        m_bgMaterial.sharedMaterial = null;
    }//------------------------------------

}
