/*
 * Holds one GameObject per theme and shows only the one matching the requested theme. changeTheme
 * only stores the theme and raises a flag. The next Update does the switch: it deactivates all
 * five groups, activates the match, then clears the flag so the work runs once per request.
 * Unassigned groups are skipped.
 */
using UnityEngine;

public class MgDecorSet : MonoBehaviour
{
    [SerializeField]
    private GameObject	m_autumDecors;

    [SerializeField]
    private GameObject	m_campDecors;

    [SerializeField]
    private GameObject	m_desertDecors;

    [SerializeField]
    private GameObject	m_pumpkinDecors;

    [SerializeField]
    private GameObject	m_agentDecors;

    private Constants.Themes m_currentTheme;

    private bool			m_updateSprite	= false;

	public void changeTheme(Constants.Themes p_theme)
	{
		m_currentTheme = p_theme;
		// Several calls before the next frame collapse into one switch that uses the last theme.
		m_updateSprite = true;
	}

	// Update function.
	private void Update () 
	{
		if(m_updateSprite == true) 
			updateDecors();
	}

	// Update decors.
	private void updateDecors()
	{
        /* Set inactive all objects. */ 
        setInactiveAllDecors();

        /* Set active only current theme decors. */
        switch(m_currentTheme)
        {
            // A theme with no case leaves every group inactive.
            case Constants.Themes.THEME_AUTUMN:
                if(m_autumDecors != null) 
                    m_autumDecors.SetActive(true);
                break;

            case Constants.Themes.THEME_SCOUT:
                if(m_campDecors != null) 
                    m_campDecors.SetActive(true);
                break;

            case Constants.Themes.THEME_PIRATE:
                if(m_desertDecors != null) 
                    m_desertDecors.SetActive(true);
                break;

            case Constants.Themes.THEME_MAGICIAN:
                if(m_pumpkinDecors != null) 
                    m_pumpkinDecors.SetActive(true);
                break;

            case Constants.Themes.THEME_AGENT:
                if(m_agentDecors != null) 
                    m_agentDecors.SetActive(true);
                break;
        }

		m_updateSprite = false;
	}

    // Set inactive all decors.
    private void setInactiveAllDecors()
    { 
        // The activeSelf check skips SetActive on groups that are already inactive.
        if (m_autumDecors != null && m_autumDecors.activeSelf)  m_autumDecors.SetActive(false);
        if (m_campDecors != null && m_campDecors.activeSelf)    m_campDecors.SetActive(false);
        if (m_desertDecors != null && m_desertDecors.activeSelf)m_desertDecors.SetActive(false);
        if (m_pumpkinDecors != null && m_pumpkinDecors.activeSelf) m_pumpkinDecors.SetActive(false);
        if (m_agentDecors != null && m_agentDecors.activeSelf)  m_agentDecors.SetActive(false);
    }
}
