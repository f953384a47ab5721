/*
 * A singleton that lasts across scenes and forwards each string query to an ICustomsStrings object
 * it creates in Awake. Every public method first checks that object for null and returns a neutral
 * value when it is missing: a null coroutine or array, an empty string, false, or nothing at all.
 * The overload of initialize that takes an id calls setId and then the two-argument initialize.
 * That overload marks the strings as loaded and returns the coroutine started by the inner object.
 */
using UnityEngine;

public class CustomStringsManager : MonoBehaviour
{
    // Singleton instance.
    public static CustomStringsManager s_instance = null;
    /// <summary>
    /// Returns null until some instance has run Awake.
    /// </summary>
    public static CustomStringsManager getInstance() { return s_instance; }

	private ICustomsStrings m_customString;															// Custom string object.				
	private bool m_customStringsLoaded = false;														// Custom string is loaded.

	/// <summary>
	/// This overload runs at most once. After any initialize call has set m_customStringsLoaded, it
	/// returns null and leaves the id unchanged.
	/// </summary>
	public Coroutine initialize(MonoBehaviour p_mono, string p_id, bool p_debugMode)				  
	{ 
		if (m_customString == null) return null;
		if (m_customStringsLoaded == true) return null;

        setId(p_id);
		return initialize(p_mono, p_debugMode);
	}

	public Coroutine initialize(MonoBehaviour p_mono, bool p_debugMode)														
	{ 
		if (m_customString == null) return null;

        // The flag is set before the inner call. This overload never checks it, so calling it
        // directly again forwards to the inner object again.
        m_customStringsLoaded = true;
		return m_customString.initialize(p_mono, p_debugMode);
	}

	public void setId(string p_id)																									
	{
		if (m_customString == null) return;
		else m_customString.setId(p_id);
	}

    public void setDebugMode(bool p_debugMode)																						
	{
		if (m_customString == null) return;
		else m_customString.setDebugMode(p_debugMode);
	}

	public string getString(string p_stringId)																						
    { 
		if (m_customString == null) return string.Empty;
		return m_customString.getString(p_stringId); 
	}

    public bool isInitialized()																										
	{ 
		if (m_customString == null) return false;
		return m_customString.isInitialized();
	}

    public bool isLoaded()																											
	{ 
		if (m_customString == null) return false;
		return m_customString.isLoaded(); 
	}

    public bool xmlIdExist(string p_stringId)																						
	{
		if (m_customString == null) return false;
		else return m_customString.xmlIdExist(p_stringId);
	}

    public bool xmlStringExist(string p_stringId)																					
	{
		if (m_customString == null) return false;
		else return m_customString.xmlStringExist(p_stringId);
	}

    public bool xmlValueExist(string p_stringVal)																					
	{
		if (m_customString == null) return false;
		else return m_customString.xmlValueExist(p_stringVal);
	}

    public string[] getXmlIds()																										
	{ 
		if (m_customString == null) return null;
		return m_customString.getXmlIds(); 
	}

    public string[] getXmlStrings()																									
	{ 
		if (m_customString == null) return null;
		return m_customString.getXmlStrings();
	}

    public string[] getXmlValues()																									
	{ 
		if (m_customString == null) return null;
		return m_customString.getXmlValues();
	}

    void Awake()	
    {
        // The first instance claims s_instance and survives scene loads. Any later copy destroys
        // its whole GameObject, so one manager remains.
        if (s_instance == null)
        {
            // Initialize.
            s_instance = this;
            m_customString = new CustomsStrings();
            DontDestroyOnLoad(this);
        }
        else
        { 
            // Destroy object.
            Destroy(this.gameObject);
        }
    }

	void Update()
	{
	}
}
