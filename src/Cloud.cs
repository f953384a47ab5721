/*
 * Scrolls the cloud sprites under this object to the left and recycles them. Each frame every
 * child moves left by the settings cloud speed plus scrollSpeed plus addSpeed. When the child at
 * m_rightIndex passes 10 units left of the camera, the child at m_leftIndex is moved past it.
 */
using UnityEngine;



public class Cloud : MonoBehaviour 
{
    [SerializeField] Transform m_bgCameraTransform = null;
    Transform[] m_cloudTransform = null;

    [SerializeField] float  m_defaultScrollSpeed = 0f;
    float   m_scrollingSpeed   = 0f;
    float   m_additionalSpeed  = 0f;
	float m_offset = 35f;
    int     m_leftIndex        = 0;
    int     m_rightIndex       = 0;

    bool m_pause = false;
    bool m_isInitialized = false;

    public float addSpeed
    {
        get { return m_additionalSpeed; }
        set { m_additionalSpeed = value; }
    }

    //base speed of the scrolling background
    public float scrollSpeed
    {
        get { return m_scrollingSpeed; }
        set { m_scrollingSpeed = value; }
    }

	void Start () 
	{
        init();
	}//------------------------------------


	void Update () 
	{
        if (true == m_isInitialized)
        {
            moveDecor();
        }
	}//------------------------------------

    void init()
    {
        m_cloudTransform = new Transform[transform.childCount];

        for (int i = 0; i < transform.childCount; ++i)
        {
            m_cloudTransform[i] = transform.GetChild(i);
        }

        // Replaces any value serialized in the inspector with the cloud speed from
        // BackgroundSettings.
        m_defaultScrollSpeed = SingletonAsset<BackgroundSettings>.instance.getCloudScrollSpeed();

        m_leftIndex = 0;
        m_rightIndex = m_cloudTransform.Length - 1;

        m_isInitialized = true;
    }//------------------------------------


    void scrollRight()
    {
        // The child at m_leftIndex moves 35 units past the child at m_rightIndex and becomes the
        // new right end. With 3 children, left 0 and right 2 become left 1 and right 0.
        Vector3 tempTransformPos = Vector3.right * (m_cloudTransform[m_rightIndex].position.x + m_offset);
        m_cloudTransform[m_leftIndex].position = new Vector3(tempTransformPos.x, m_cloudTransform[m_leftIndex].position.y, m_cloudTransform[m_leftIndex].position.z);
               
        m_rightIndex = m_leftIndex;
               
        m_leftIndex++;
        if (m_leftIndex >= m_cloudTransform.Length)
        {
            m_leftIndex = 0;
        }
    }

    void moveDecor()
    {
        if (m_pause)
        {
            return;
        }

        for (int i = 0; i < m_cloudTransform.Length; ++i)
        {
            // With a settings speed of 5, a base speed of 10 scaled to 0.65 and no extra speed,
            // clouds move 5.65 units per second.
            float additionalScrollSpeed = m_defaultScrollSpeed + m_scrollingSpeed + m_additionalSpeed;
            Vector3 tempTransformPos = new Vector3(m_cloudTransform[i].localPosition.x - (Time.deltaTime * additionalScrollSpeed),m_cloudTransform[i].localPosition.y,m_cloudTransform[i].localPosition.z);
            
            m_cloudTransform[i].localPosition = tempTransformPos;
        }

		if (m_cloudTransform[m_rightIndex].localPosition.x <= m_bgCameraTransform.position.x - 10f)
		{
			scrollRight();
		}
    }//------------------------------------
}
