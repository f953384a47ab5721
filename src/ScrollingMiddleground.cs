using UnityEngine;

/// <summary>
/// Middle ground built from mesh segments that are recycled from left to right as they pass the
/// camera.
/// </summary>
public class ScrollingMiddleground : Scroll 
{	
	[SerializeField]	private Transform	m_cameraTransform;

	private float		m_defaultSpeed	= 0.0f;
	private Mesh[]		m_mgMeshArray;

	public void resetSpeed()	{ m_scrollingSpeed = m_defaultSpeed; }

    public int getCurrentMiddlegroundIdx()  { return m_leftIndex; }

    public float getMgSize()            { return m_bgSize; }

    // Getter and setter for pausing middle ground.
    public bool pause
    {   
        set{ m_pause = value; }
        get{ return m_pause; }
    }

    // Getter and setter for scroll speed.
    public float scrollSpeed
    {
        set{ m_scrollingSpeed = value; }
        get{ return m_scrollingSpeed; }
    }   
    
    // Getter and setter for additional scroll speed.
    public float addScrollSpeed
    {   
        set{ m_additionalSpeed  = value; }
        get{ return m_additionalSpeed; }
    }   

    public void setScrollSpeedToDefault()
    {
        m_scrollingSpeed = SingletonAsset<BackgroundSettings>.instance.getDefaultMgScrollSpeed();
    }

	// Use this for initialization.	
	private void Start ()
	{	
		init();
		// Connecting needs m_bgSize and the mesh array, so it must run after init.
		connectMg();

		m_initialized = true;
	}
    
	// Update is called once per frame. 
	private void Update ()
	{ 		
	    if(m_initialized == true)
	    {
		    // Scroll background left.
		    if(m_backgroundTransform[m_leftIndex].localPosition.x <= m_offset)
		    {
                // The segment is rethemed before it is recycled, so it reappears on the right in
                // the current theme.
                GetComponent<ThemeMaterialLoader>().changeTheme(BackgroundManager.getInstance().getCurrentTheme(), m_leftIndex);
                GetComponent<MgDecorLoader>().changeTheme(BackgroundManager.getInstance().getCurrentTheme(), m_leftIndex);
                scrollRight();
		    }    
    
		    // Move background.  
		    moveBackground();
		}
	}

    /* 
	 * 	Mg functions.
	 */
	// Initialize.
	private void init ()
	{
        m_backgroundTransform       = new Transform[transform.childCount];		// Background transform array.
		m_mgMeshArray				= new Mesh[transform.childCount];			// Background mesh array.

		// Fill out info.
		for(int i=0; i<transform.childCount; i++)
		{
			m_backgroundTransform[i] = transform.GetChild(i);
			// Uses the per-object mesh, which the vertex lookups below read.
			m_mgMeshArray[i] = m_backgroundTransform[i].gameObject.GetComponent<MeshFilter>().mesh;
		}
		m_defaultSpeed = SingletonAsset<BackgroundSettings>.instance.getDefaultMgScrollSpeed();
        m_scrollingSpeed = SingletonAsset<BackgroundSettings>.instance.getDefaultMgScrollSpeed();


		// With default speed values this threshold turns scrolling speed into world units.
		scrollingThreshold			= 0.15f;										// Set default threshold.
		m_leftIndex					= 0;											// Set default left most index.
		m_rightIndex				= m_backgroundTransform.Length-1;				// Set default right most index.
		// The width is taken from child 1, so at least two children are required and all segments
		// are treated as equally wide.
		m_bgSize					= m_backgroundTransform[1].GetComponent<MeshRenderer>().bounds.size.x;			// Set background size.
		// The recycle point lies three quarters of a segment to the left of the camera. Camera x 0
		// and width 20 give an offset of -15.
		m_offset					= m_cameraTransform.localPosition.x - (m_bgSize * 0.75f);					// Set camera offset.
	}
	
	// Connect sprites together.
	private void connectMg()
	{		
        // Connect each background mesh.
		for(int i=1; i<transform.childCount; i++)	
			connectMesh(i);
	}

	// Connect each mesh.
	private void connectMesh(int p_childIdx)
	{
		// Child 0 uses the last child as its left neighbour.
		int leftIdx = (p_childIdx == 0) ? transform.childCount - 1 : p_childIdx - 1;
        
		// Connect middle x coordinate. 
		Vector3 rightVertex = getTopVertexFromRight(leftIdx);
		Vector3 leftVertex = getTopVertexFromLeft(p_childIdx);

		float rightYVertex = rightVertex.y;
		float leftYVertex = leftVertex.y;
		// Shifts the segment so its first top vertex meets the neighbour's last top vertex. A
		// right edge at y 2.0 and a left edge at 1.5 raise the segment by 0.5.
		float diffY = rightYVertex - leftYVertex;

		// New transform.
		Vector3 newTransform = m_backgroundTransform[p_childIdx].transform.localPosition;
		newTransform.y = m_backgroundTransform[leftIdx].localPosition.y + diffY;
		newTransform.x = m_backgroundTransform[leftIdx].localPosition.x + m_bgSize;
		m_backgroundTransform[p_childIdx].transform.localPosition = newTransform;
	}
    
    /// <summary>
    /// The offset must be positive and even; the vertex that far from the end is returned. The
    /// default of 2 reads the second-to-last vertex.
    /// </summary>
    public Vector3 getTopVertexFromRight(int p_mgIdx, int p_idxOffset = 2)                                              
    {
		if(m_mgMeshArray[p_mgIdx] == null) return Vector3.zero;

		if(p_idxOffset <= 0) return Vector3.zero;
		if(p_idxOffset%2 == 1) return Vector3.zero;
       
		int vertexCount = m_mgMeshArray[p_mgIdx].vertexCount;
		return m_mgMeshArray[p_mgIdx].vertices[vertexCount-p_idxOffset];
    }

    /// <summary>
    /// The offset must be zero or more and even; the default of 0 reads the first vertex.
    /// </summary>
    public Vector3 getTopVertexFromLeft(int p_mgIdx, int p_idxOffset = 0)                                              
    {
		if(m_mgMeshArray[p_mgIdx] == null) return Vector3.zero;

		if(p_idxOffset < 0) return Vector3.zero;
		if(p_idxOffset%2 == 1) return Vector3.zero;

        // Get top left vertex.
        return m_mgMeshArray[p_mgIdx].vertices[p_idxOffset];
    }
  
    /* 
	 * 	Scroll functions.
	 */
	// Scroll background to left most.
	private void scrollLeft()
	{        
		// Moves the right-most segment 1.85 widths to the left of its own position.
		Vector3 diff = (Vector3.right) * (m_backgroundTransform[m_rightIndex].position.x - (m_bgSize * 1.85f));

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
		// Update mesh to make them connect.
		connectMesh(m_leftIndex);

		// Placed 0.30 units short of a full width so it overlaps the right-most segment, at the height
		// connectMesh gave it.
		Vector3 diff = new Vector3(m_backgroundTransform[m_rightIndex].position.x + (m_bgSize-0.30f), m_backgroundTransform[m_leftIndex].position.y, m_backgroundTransform[m_rightIndex].position.z);

		// Update background location.
        m_backgroundTransform[m_leftIndex].position = diff;

		//	Update index.
		m_rightIndex = m_leftIndex;
		m_leftIndex++;
		if(m_leftIndex >= m_backgroundTransform.Length) m_leftIndex = 0;
	}
}
