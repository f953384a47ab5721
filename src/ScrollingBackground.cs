using UnityEngine;

/// <summary>
/// Background layer that scrolls by texture offset rather than by moving transforms.
/// </summary>
public class ScrollingBackground : Scroll 
{
	[SerializeField]	private Renderer		m_bgRenderer;										// Background renderer.

	private bool		m_isInitialized			= false;
	private float		m_defaultSpeed			= 0.0f;
	private float		m_speedOffset			= 0.0015f;
    
	public void resetSpeed()	{ m_textureScollSpeed = new Vector2(m_defaultSpeed, 0.0f); }

	// Getter and setter for pausing background.
	public bool pause
	{   
		set{ m_pause = value; }
		get{ return m_pause; }
	}

    // Getter and setter for scroll speed.
    public float scrollSpeed
    {
		// The input is scaled by 0.0015 into UV units per second, and the getter returns the
		// scaled value. Setting 100 reads back 0.15.
		set{ m_textureScollSpeed = new Vector2(value * m_speedOffset, 0.0f); }
        get{ return m_textureScollSpeed.x; }
    }

    // Getter and setter for additional scroll speed.
    public float addScrollSpeed
    {   
        set{ m_additionalSpeed  = value; }
        get{ return m_additionalSpeed; }
    }   		

	// Use this for initialization. 
	private void Start ()	
	{	
		init();
	}

	// Update is called once per frame. 
	private void Update ()
	{ 
		if(m_pause == true) return;
		
		if(m_isInitialized == true)	moveTextureBackground();
	}

	private void init()
	{
		m_defaultSpeed		= SingletonAsset<BackgroundSettings>.instance.getDefaultBgScrollSpeed();
		// The default speed is used here as a raw UV rate, without the m_speedOffset scaling.
		m_textureScollSpeed = new Vector2 (m_defaultSpeed, 0);
		m_textureRenderer 	= m_bgRenderer;
		m_isInitialized		= true;
	}

	// Connect background together.
	private void connectBg()
	{
		// Lays the children end to end, each one m_bgSize to the right of the previous one.
		for(int i=1; i<transform.childCount; i++)
			m_backgroundTransform[i].localPosition = new Vector3(m_backgroundTransform[i-1].localPosition.x + m_bgSize, m_backgroundTransform[i].localPosition.y, m_backgroundTransform[i].localPosition.z);
		
	}

	// Scroll background to left most.
	private void scrollLeft()
	{
		// Moves the right-most piece two widths to the left of its own position.
		Vector3 diff = (Vector3.right) * (m_backgroundTransform[m_rightIndex].position.x - (m_bgSize * 2.0f));

		// Update background location.
		m_backgroundTransform[m_rightIndex].position = new Vector3(diff.x, m_backgroundTransform[m_rightIndex].position.y, m_backgroundTransform[m_rightIndex].position.z);

		//	Update index.
		m_leftIndex = m_rightIndex;
		m_rightIndex--; 
		if(m_rightIndex < 0) m_rightIndex = m_backgroundTransform.Length-1;
	}

	// Scroll background to right most.
	private void scrollRight()
	{
		// Moves the left-most piece one width to the right of the current right-most piece.
		Vector3 diff = (Vector3.right) * (m_backgroundTransform[m_rightIndex].position.x + (m_bgSize));

		// Update background location.
		m_backgroundTransform[m_leftIndex].position = new Vector3(diff.x, m_backgroundTransform[m_leftIndex].position.y, m_backgroundTransform[m_leftIndex].position.z);

		//	Update index.
		m_rightIndex = m_leftIndex;
		m_leftIndex++;
		if(m_leftIndex >= m_backgroundTransform.Length) m_leftIndex = 0;
	}
}
