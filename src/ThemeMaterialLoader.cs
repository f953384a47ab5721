/*
 * Assigns theme materials to each child mesh and to that child's child named terrain_cap. Start
 * gathers renderers from all children and applies the autumn materials unless a change already
 * arrived. The one-argument changeTheme applies a theme to every child and runs init first if
 * called before Start. The two-argument overload rethemes one child by index.
 */
using UnityEngine;

public class ThemeMaterialLoader : MonoBehaviour 
{
    [SerializeField] private Material[]	m_themeMaterial;													// Theme material array.
    [SerializeField] private Material[]	m_themeCapMaterial;													// Theme cap material array.

    private Transform[] m_backgroundTransform;
    private MeshRenderer[] m_backgroundMeshRenderer;
    private MeshRenderer[] m_backgroundCapMeshRenderer;

	private Constants.Themes m_currentTheme;										// Current theme to load.
	private bool m_isLoadingComplete = false;

    // Change theme.
	public void changeTheme(Constants.Themes p_theme)
	{
		// Before Start the renderers are not gathered yet.
		if (null == m_backgroundMeshRenderer) init();
		m_currentTheme = p_theme;
		m_isLoadingComplete = false;
        loadMaterial();
	}

	/// <summary>
	/// Indexes both arrays by the enum's integer value. init must already have run, and p_idx must
	/// be below the child count.
	/// </summary>
	public void changeTheme(Constants.Themes p_theme, int p_idx)
	{
		m_backgroundMeshRenderer[p_idx].material = m_themeMaterial[(int)p_theme];
		m_backgroundCapMeshRenderer[p_idx].material = m_themeCapMaterial[(int)p_theme];
	}

	// Use this for initialization.
	private void Start() 
	{
		// Rebuilds the renderer arrays even if changeTheme already did so before Start.
		init();

		// Update the type of material.
		if(m_isLoadingComplete == false)
            loadMaterial();
	}

    // Initialize.
    private void init()
    {
        m_backgroundTransform = new Transform[transform.childCount];				// Background transform array.
        m_backgroundMeshRenderer = new MeshRenderer[transform.childCount];				// Background mesh renderer array.
        m_backgroundCapMeshRenderer = new MeshRenderer[transform.childCount];				// Background cap mesh renderer array.

        for(int i=0; i<transform.childCount; i++)
        { 
            m_backgroundTransform[i] = transform.GetChild(i);
            m_backgroundMeshRenderer[i] = transform.GetChild(i).GetComponent<MeshRenderer>();
            // Every child needs a child named terrain_cap with a MeshRenderer; otherwise the
            // lookup returns null and GetComponent throws.
            m_backgroundCapMeshRenderer[i] = transform.GetChild(i).FindChild("terrain_cap").GetComponent<MeshRenderer>();
        }

        // Autumn is the default, so Start applies the autumn materials when no change came first.
        m_currentTheme = Constants.Themes.THEME_AUTUMN;
    }

    // Load material.
    private void loadMaterial()
    {
		// Slot table: autumn 0, scout 1, agent 2, magician 3, pirate 4, and any other theme 0.
		// Both material arrays therefore need at least five entries.
		switch(m_currentTheme)
		{
			case Constants.Themes.THEME_AUTUMN:
				for(int i=0; i<m_backgroundMeshRenderer.Length; i++)
                { 
					m_backgroundMeshRenderer[i].material = m_themeMaterial[0];
					m_backgroundCapMeshRenderer[i].material = m_themeCapMaterial[0];
				}
				break;
			
			case Constants.Themes.THEME_SCOUT:
                for(int i=0; i<m_backgroundMeshRenderer.Length; i++)
                { 
					m_backgroundMeshRenderer[i].material = m_themeMaterial[1];
					m_backgroundCapMeshRenderer[i].material = m_themeCapMaterial[1];
				}
				break;

			case Constants.Themes.THEME_AGENT:
                for(int i=0; i<m_backgroundMeshRenderer.Length; i++)
                { 
					m_backgroundMeshRenderer[i].material = m_themeMaterial[2];
					m_backgroundCapMeshRenderer[i].material = m_themeCapMaterial[2];
				}
				break;

			case Constants.Themes.THEME_MAGICIAN:
                for(int i=0; i<m_backgroundMeshRenderer.Length; i++)
                { 
					m_backgroundMeshRenderer[i].material = m_themeMaterial[3];
					m_backgroundCapMeshRenderer[i].material = m_themeCapMaterial[3];
				}
				break;
			
			case Constants.Themes.THEME_PIRATE:
                for(int i=0; i<m_backgroundMeshRenderer.Length; i++)
                { 
					m_backgroundMeshRenderer[i].material = m_themeMaterial[4];
					m_backgroundCapMeshRenderer[i].material = m_themeCapMaterial[4];
				}
				break;

			default:
                for(int i=0; i<transform.childCount; i++)
                { 
					m_backgroundMeshRenderer[i].material = m_themeMaterial[0];
					m_backgroundCapMeshRenderer[i].material = m_themeCapMaterial[0];
				}
				break;
		}

		// Setting this flag makes Start skip reapplying materials after an earlier changeTheme.
		m_isLoadingComplete = true;
    }
}
