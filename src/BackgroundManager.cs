/*
 * Singleton MonoBehaviour that scrolls the background, middleground and cloud layers and runs
 * theme changes. load must be called first, because it picks the active and next backgrounds and
 * measures half the background width. changeTheme puts the new material on the hidden background.
 * showTransition then starts the crossfade music and a comic strip sweep. Each Update,
 * moveGrayscale moves the strip left, and followComicStrip moves the shader's grayscale center and
 * drags the incoming background behind the strip. When that background reaches x = 0, the two
 * backgrounds swap roles.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundManager : MonoBehaviour
{
	public static BackgroundManager s_instance = null;
	public static BackgroundManager getInstance()
	{
		return s_instance;
	}

    public bool isLoaded { get { return m_isLoaded; } }
    public List<Constants.Themes> getThemes()
    {
        return m_availableThemes;
    }

	void Awake () 
	{
		// The first instance becomes the singleton and survives scene loads; later copies destroy
		// their GameObject.
		if (null == s_instance)
		{
			s_instance	= this;
			DontDestroyOnLoad(this);
		}
		else
		{
			Destroy(gameObject);
		}
	}//------------------------------------

    public void resetDefaultSpeed()
    {
        // The cloud layer gets the settings cloud speed scaled by 0.065, the same factor
        // baseScrollSpeed uses.
        m_activeBackground.resetSpeed();
        m_decorCloudBg.scrollSpeed = SingletonAsset<BackgroundSettings>.instance.getCloudScrollSpeed() * 0.065f;
        m_middleground_1.resetSpeed();
    }

	void Update ()
	{
		moveGrayscale();
        // An extra speed set through additionalSpeed is applied once on the next frame, then the
        // flag is cleared.
        if (m_updateAddSpeed)
        {
            updateAddSpeed();
        }
	}//------------------------------------

    Constants.Themes m_currentTheme;
	Constants.Themes m_nextTheme;

    [HeaderAttribute("Background Material")]
    [SerializeField] Material[] m_bgMaterial    = null;

    [HeaderAttribute("Post Process Effect")]
	[SerializeField] private Material m_postEffectMaterial 		= null;
	/// <summary>
	/// Its x position drives both the grayscale shader center and the incoming background during a
	/// transition.
	/// </summary>
	public Transform m_comicStripTransform                      = null;
    [SerializeField, Range(-1.0f, 1.0f)]
	private float m_postEffectCenterPosition                    = 0.0f;

    [HeaderAttribute("Set 1")]
    [SerializeField] private ScrollingBackground m_background_1 = null;
    [SerializeField] private ScrollingMiddleground m_middleground_1 = null;
    [SerializeField] private Cloud m_decorCloudBg = null;
    [HeaderAttribute("Set 2")]
    [SerializeField] private ScrollingBackground m_background_2 = null;
	
    private ScrollingBackground m_activeBackground  = null;
    private ScrollingBackground m_nextBackground    = null;

	private bool m_transitionComplete = true;
	/// <summary>
	/// Speed of the comic strip in world units per second.
	/// </summary>
	private float m_transitionSpeed   = 20f;

    /// <summary>
    /// Start position of background 2, captured in load; the background swapped out after a
    /// transition is parked here.
    /// </summary>
    Vector3 m_nextBgDefaultPos = Vector3.zero;

    List<Constants.Themes> m_availableThemes = null;

    private float m_additionalSpeed = 0f;
    private bool  m_updateAddSpeed  = false;
    private bool m_stopMovement     = false;

    private float m_baseScrollSpeed = 0f;
    private bool m_isReadyForTransition = false;
	private float m_bgSizeHalf = 0f;
    private bool m_isLoaded = false;
	
	public void stop(bool p_flag)
	{
	    // Pauses or resumes the active background and the middleground; the cloud layer is not
	    // touched.
	    m_stopMovement = p_flag;
	    stopMovement();
	}//------------------------------------
	
	public bool isStop()
	{
	    return m_stopMovement;
	}//------------------------------------
	
	public void forceChangeTheme (Constants.Themes p_theme)
	{
	    // Gives both backgrounds the same material at once with no sweep, and updates the
	    // middleground loaders.
	    m_nextTheme = m_currentTheme = p_theme;
	    m_background_1.GetComponent<BGThemeHandler>().setCurrentTheme(m_bgMaterial[(int)m_nextTheme], m_nextTheme);
	    m_background_2.GetComponent<BGThemeHandler>().setCurrentTheme(m_bgMaterial[(int)m_nextTheme], m_nextTheme);
	
	    m_middleground_1.GetComponent<ThemeMaterialLoader>().changeTheme(m_nextTheme);
	    m_middleground_1.GetComponent<MgDecorLoader>().changeTheme(m_nextTheme);
	}//------------------------------------

    public void changeTheme(Constants.Themes p_theme)
    {
        // Only prepares the hidden background; the visible change happens in showTransition.
        if (p_theme == m_currentTheme)
        {
            return;
        }        
        m_nextTheme = p_theme;

        // If the active background already shows the target theme, the next background is cleared
        // instead of loaded.
        if (m_activeBackground.GetComponent<BGThemeHandler>().getCurrentTheme() == m_nextTheme)
        {
            m_nextBackground.GetComponent<BGThemeHandler>().resetTheme();
        }
        else
        {
            m_nextBackground.GetComponent<BGThemeHandler>().setCurrentTheme(m_bgMaterial[(int)m_nextTheme],m_nextTheme);
            m_nextBackground.GetComponentInChildren<SortingLayerOverride>().layerOrder = 1;
        }
	}

    public void additionalSpeed(float p_addSpeed)
    {
        // Stored here and applied on the next Update through updateAddSpeed.
        m_additionalSpeed = p_addSpeed;
        m_updateAddSpeed  = true;
    }//------------------------------------

    //set the base speed
    public void speed(float p_speed)
    {
        m_baseScrollSpeed = p_speed;
        baseScrollSpeed();
    }//------------------------------------

    public Constants.Themes getCurrentTheme() { return m_currentTheme; }

    void updateAddSpeed()
    {
        // Only the active background and the middleground receive the extra speed.
        m_activeBackground.addScrollSpeed  = m_additionalSpeed;

        m_middleground_1.addScrollSpeed    = m_additionalSpeed;

        m_updateAddSpeed = false;
    }//------------------------------------

    void baseScrollSpeed()
    {
        m_activeBackground.scrollSpeed     = m_baseScrollSpeed;
        m_decorCloudBg.scrollSpeed = m_baseScrollSpeed * 0.065f;
        // During a sweep the middleground keeps its current speed; it is updated only once the
        // transition completes.
        if (true == m_transitionComplete)
        {
            m_middleground_1.scrollSpeed   = m_baseScrollSpeed;
        }
    }//------------------------------------

    void stopMovement()
    {
        m_activeBackground.pause = m_stopMovement;
        m_middleground_1.pause = m_stopMovement;
    }//------------------------------------

	public void showTransition(Bgm p_bgmToPlay)
	{
        AudioManager.getInstance().fadeEffect = true;
		// Music crossfades over 1.5 s from the start of the track after a 1.2 s delay, and the
		// transition effect plays after 1.6 s.
		AudioManager.getInstance().playBgm(p_bgmToPlay, 1.5f, 0f, 1.2f);
		AudioManager.getInstance().playSfx(Sfx.SE_TRANSITION, 1.6f);

		m_isReadyForTransition = true;
        m_transitionComplete = false;
		// The current theme switches here, before the sweep ends, so changeTheme to this theme is
		// ignored from now on.
		m_currentTheme = m_nextTheme;

        ParticleEffectManager.getInstance().stopParticles();

        m_activeBackground.GetComponentInChildren<SortingLayerOverride>().layerOrder = 0;

        m_middleground_1.gameObject.GetComponent<MgThemeTransition>().initializeTransition(ref m_comicStripTransform, m_currentTheme);
	}//------------------------------------

    public void resetComicStrip(bool p_enableShader)
    {
        m_isReadyForTransition = false;
		// x = 30 is the strip's start; moveGrayscale moves it left from there.
		m_comicStripTransform.position = new Vector3(30f, m_comicStripTransform.position.y, m_comicStripTransform.position.z);

        if (p_enableShader)
        {
            followComicStrip();
        }
        else
        {
		    m_postEffectMaterial.SetFloat("_GrayscaleCenter", 1f);
        }//end else
    }//------------------------------------
		
	void moveGrayscale()
	{
        if (!m_isReadyForTransition)
        {
            return;
        }

		// At 20 units per second, a strip starting at x = 30 passes -60 after 4.5 s, and
		// resetComicStrip then ends the sweep.
		float tmpPos = m_comicStripTransform.position.x - Time.deltaTime * m_transitionSpeed;
		m_comicStripTransform.position = new Vector3(tmpPos, m_comicStripTransform.position.y, m_comicStripTransform.position.z);
		
		followComicStrip();

        if(m_comicStripTransform.position.x < -60f)
        {
            resetComicStrip(false);
        }
	}//------------------------------------

    public void followComicStrip()
    {
		float artPos = 0f;
        float posX = m_comicStripTransform.position.x;
		float bgPos = 0f;

		// Maps strip x to the shader center: x = 30 gives 30 / 15 * 0.55 = 1.1, and x = 0 gives 0.
		artPos = posX / 15f * 0.55f;
		updateShaderPosition(artPos);

		// The incoming background trails the strip by half its width; with a 40-unit background
		// and the strip at 30, it sits at 50.
		bgPos = posX + m_bgSizeHalf;

        if (true == m_transitionComplete)
        {
            return;
        }

        // Once the incoming background reaches x = 0, particles switch theme, the middleground
        // ends its transition, the old background is parked and the references are exchanged.
        if (m_nextBackground.transform.position.x <= 0f)
        {
            ParticleEffectManager.getInstance().changeThemeParticles(m_nextTheme);
            ParticleEffectManager.getInstance().playParticles();

            m_middleground_1.gameObject.GetComponent<MgThemeTransition>().transitionFinished();

            m_activeBackground.transform.position = m_nextBgDefaultPos;

            m_nextBackground.transform.position = new Vector3(0f, m_nextBackground.transform.position.y, m_nextBackground.transform.position.z);

            ScrollingBackground temp = m_activeBackground;
            m_activeBackground = m_nextBackground;
            m_nextBackground = temp;

            // The outgoing background's material is cleared, so it stays blank until the next
            // changeTheme.
            m_nextBackground.GetComponent<BGThemeHandler>().resetTheme();
            m_transitionComplete = true;
        }
        else
        {
            m_nextBackground.transform.position = new Vector3(bgPos, m_nextBackground.transform.position.y, m_nextBackground.transform.position.z);
        }
    }//------------------------------------
		

	private void updateShaderPosition(float p_position)
	{
		m_postEffectMaterial.SetFloat("_GrayscaleCenter", p_position);
	}//------------------------------------

    public void refreshAvailableThemes()
    {
        initializedAvailableThemes();
    }

    public int totalAvailableThemes()
    {
        if (null == m_availableThemes)
        {
            return 0;
        }

        return m_availableThemes.Count;
    }

    void initializedAvailableThemes()
    {
        m_availableThemes = new List<Constants.Themes>();
        int total = 0;

        if (null != m_availableThemes)
        {
            total = m_availableThemes.Count;
        }

        //ADD AUTUMN THEME
        m_availableThemes.Add(Constants.Themes.THEME_AUTUMN);

        //ADD THEMES THAT HAS BEEN UNLOCK
        for (int i = 0; i < 4; ++i)
        {
            // Costume index i (0 to 3) unlocks theme value i + 1 once its fragments are complete;
            // autumn is always added first.
            SnoopyCostumeType type = (SnoopyCostumeType)i;

            if (SaveHandler.instance.saveData.isCostumeFragmentsComplete(type))
            {
                m_availableThemes.Add((Constants.Themes)(i + 1));
            }
        }

        if (total != m_availableThemes.Count)
        {
            ParticleEffectManager.getInstance().refreshAvailableParticles();
        }
    }

    /// <summary>
    /// Must run before any speed, stop or theme call, since those use m_activeBackground and
    /// m_nextBackground, which start null.
    /// </summary>
    public void load()
    {
		m_postEffectMaterial.SetFloat("_GrayscaleCenter", m_postEffectCenterPosition);

        m_activeBackground = m_background_1;
        m_nextBackground = m_background_2;

        m_nextBackground.GetComponent<BGThemeHandler>().resetTheme();
		// Half the rendered width of background 1, from its mesh bounds; used as the gap between
		// the strip and the incoming background.
		m_bgSizeHalf = m_background_1.GetComponentInChildren<MeshRenderer>().bounds.size.x * 0.5f;
		m_nextBgDefaultPos = m_background_2.transform.position;
        initializedAvailableThemes();

        m_isLoaded = true;
    }//------------------------------------
}
