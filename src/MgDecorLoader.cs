/*
 * Keeps per-theme decor lists and passes a theme change to an array of MgDecorSet components,
 * spreading the work over frames. changeTheme records the theme and raises the loading flag.
 * Update then calls updateDecors once per frame, which either updates a single requested set and
 * stops, or walks the sets one per frame until the counter wraps. loadDecor picks a list helper by
 * theme; each helper fills its list from Resources and clears the other lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class MgDecorLoader : MonoBehaviour
{
    [SerializeField]
    private List<Decor>		m_autumnDecorList;

    [SerializeField]
    private List<Decor>		m_campDecorList;

    [SerializeField]
    private List<Decor>		m_desertDecorList;

    [SerializeField]
    private List<Decor>		m_pumpkinDecorList;

    [SerializeField]
    private MgDecorSet[]	m_decorSetArray;

    /// <summary>
    /// Index of the next set to update while cycling through every set.
    /// </summary>
    private int				m_decorSetCounter = 0;
    /// <summary>
    /// -1 means no single target, so updateDecors cycles through all sets.
    /// </summary>
    private int				m_decorSetToChange = -1;
    private Constants.Themes	m_currentTheme;

    private bool			m_decorsLoaded = false;
    private bool			m_decorIsLoading = true;

    // Getters.
    public List<Decor> getCurrentThemeDecors()
    {
        // Any theme other than autumn, scout or pirate falls through to the pumpkin list, for
        // example THEME_MAGICIAN and THEME_AGENT.
        if (m_currentTheme == Constants.Themes.THEME_AUTUMN)
        {
            return m_autumnDecorList;
        }
        else if (m_currentTheme == Constants.Themes.THEME_SCOUT)
        {
            return m_campDecorList;
        }
        else if (m_currentTheme == Constants.Themes.THEME_PIRATE)
        {
            return m_desertDecorList;
        }
        else
        { 
            return m_pumpkinDecorList; 
        }
    }

    public bool loadingComplete() { return m_decorsLoaded; }

    /// <summary>
    /// The one-argument overload resets m_decorSetToChange to -1, so the index is set afterwards to
    /// survive that reset. For example, changeTheme(t, 2) makes the next updateDecors touch only
    /// m_decorSetArray[2] and end loading in one frame.
    /// </summary>
    public void changeTheme(Constants.Themes p_theme, int p_idx)
    {
        changeTheme(p_theme);
        m_decorSetToChange = p_idx;
    }
    public void changeTheme(Constants.Themes p_theme)
    {
        m_decorSetToChange = -1;
        m_decorSetCounter = 0;
        m_currentTheme = p_theme;
        m_decorIsLoading = true;
        m_decorsLoaded = false;
    }

    // Start function.
    void Start () 
    {
        // These assignments replace any inspector-assigned lists with empty ones, so serialized
        // contents are dropped at runtime.
        m_autumnDecorList = new List<Decor>();
        m_campDecorList = new List<Decor>();
        m_desertDecorList = new List<Decor>();
        m_pumpkinDecorList = new List<Decor>();
    }
	
	// Update function.
	void Update ()
    { 
		if(m_decorIsLoading == true)
            updateDecors();
	}

	// Load Decor.
	private void loadDecor()
	{
        //	Do not load the decors if decors are already loaded.
		if(m_decorsLoaded == true) 
            return;

        // Other themes, such as THEME_AGENT, match no branch, so nothing loads and m_decorsLoaded
        // stays false.
        if(m_currentTheme == Constants.Themes.THEME_AUTUMN)
        { 
            autumnDecors();
        }
        else if(m_currentTheme == Constants.Themes.THEME_SCOUT)
        { 
            campDecors();
        }
        else if(m_currentTheme == Constants.Themes.THEME_PIRATE)
        { 
            desertDecors();
        }
        else if(m_currentTheme == Constants.Themes.THEME_MAGICIAN)
        { 
            pumpkinDecors();
        }

	}

    private void autumnDecors()
    {
        string path = "Background/Decors_MG/autumn";
        // LoadAll returns every asset under the path, and each one is cast to Decor. Every asset
        // there must therefore be a Decor, or the cast throws.
        Object[] tempArray = Resources.LoadAll(path);
        m_autumnDecorList.Clear();
        foreach(Object temp in tempArray)
            m_autumnDecorList.Add((Decor)(object)temp);

        m_decorsLoaded = true;
        // Runs after the current list is filled, so the other three lists are emptied and only the
        // current theme keeps entries.
        unloadExistingSprites();
    }

    private void campDecors()
    {
        string path = "Background/Decors_MG/camp";
        Object[] tempArray = Resources.LoadAll(path);
        m_campDecorList.Clear();
        foreach(Object temp in tempArray)
            m_campDecorList.Add((Decor)(object)temp);

        m_decorsLoaded = true;
        unloadExistingSprites();

    }
    
    private void desertDecors()
    {
        string path = "Background/Decors_MG/desert";
        Object[] tempArray = Resources.LoadAll(path);
        m_desertDecorList.Clear();
        foreach(Object temp in tempArray)
            m_desertDecorList.Add((Decor)(object)temp);

        m_decorsLoaded = true;
        unloadExistingSprites();
    }

    private void pumpkinDecors()
    {
        string path = "Background/Decors_MG/pumpkin";
        Object[] tempArray = Resources.LoadAll(path);
        m_pumpkinDecorList.Clear();
        foreach(Object temp in tempArray)
            m_pumpkinDecorList.Add((Decor)(object)temp);

        m_decorsLoaded = true;
        unloadExistingSprites();
    }

    private void unloadExistingSprites()
    {
        if (m_currentTheme != Constants.Themes.THEME_AUTUMN)
        {
            m_autumnDecorList.Clear();
        }

        if (m_currentTheme != Constants.Themes.THEME_SCOUT)
        {
            m_campDecorList.Clear();
        }

        if (m_currentTheme != Constants.Themes.THEME_PIRATE)
        {
            m_desertDecorList.Clear();
        }

        if (m_currentTheme != Constants.Themes.THEME_MAGICIAN)
        {
            m_pumpkinDecorList.Clear();
        }
    }

    private void updateDecors()
    {
        // Single-target path: it updates one set, then stops loading at once.
        if (m_decorSetToChange != -1)
        {
            m_decorSetArray[m_decorSetToChange].changeTheme(m_currentTheme);
            m_decorSetToChange = -1;
            m_decorIsLoading = false;
        }
        else
        { 
            // Updates one set per frame. With three sets the counter goes 0, 1, 2, then wraps to 0
            // and loading stops, so a full change takes three frames. The array must not be empty.
            m_decorSetArray[m_decorSetCounter].changeTheme(m_currentTheme);
            m_decorSetCounter++;
            if (m_decorSetCounter > m_decorSetArray.Length-1)
            { 
                m_decorSetCounter = 0;
                m_decorIsLoading = false;
            }
        }
    }
}
