/*
 * Describes a decoration's footprint around its pivot through the serialized left, right, top and
 * bottom edges, and places an instance on a terrain point. attachToMesh parents the object and
 * offsets it. It then either turns its up axis to the supplied normal or zeroes its local
 * rotation, and may give all child renderers one shared random sorting order. Width, height and
 * extents are filled only by computeBounds in Start, so they read zero before then.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DecorSpawner : MonoBehaviour
{
    #region Member Variables
    [SerializeField] private bool   m_randomSortingOrder        = false;
    [SerializeField] private int    m_minSortingOrder;
    [SerializeField] private int    m_maxSortingOrder;
    [SerializeField] private float  m_left = 0.0f;
    [SerializeField] private float  m_right = 0.0f;
    [SerializeField] private float  m_top    = 0.0f;
    [SerializeField] private float  m_bottom = 0.0f;
    private float m_width                                       = 0.0f;
    private float m_height                                      = 0.0f;
    [SerializeField] private Vector2 m_offset                   = Vector2.zero;
    [SerializeField] private bool   m_followRotation            = true;


    private Vector2 m_extents = Vector2.zero;
    #endregion

    #region Properties
    public bool followRotation
    {
        get
        {
            return m_followRotation;
        }
    }

    public float width
    {
        get
        {
            return m_width;
        }
    }

    public float height
    {
        get
        {
            return m_height;
        }
    }

    public Vector2 extents
    {
        get
        {
            return m_extents;
        }
    }

    public float left
    {
        get
        {
            return m_left;
        }
    }

    public float right
    {
        get
        {
            return m_right;
        }
    }

    public float top
    {
        get
        {
            return m_top;
        }
    }

    public float bottom
    {
        get
        {
            return m_bottom;
        }
    }
    #endregion

    #region Public Methods
    public void attachToMesh(Transform p_parent, Vector3 p_position, Vector3 p_upVector)
    {
        transform.parent = p_parent;
        // p_position is applied as a local position under p_parent, shifted by m_offset in x and
        // y.
        transform.localPosition = p_position + new Vector3(m_offset.x, m_offset.y, 0); ;
        if(m_followRotation)
        {
            // transform.up is set in world space, so p_upVector is taken as a world direction.
            transform.up = p_upVector;
        }
        else
        {
            transform.localRotation = Quaternion.identity;
        }

        if (m_randomSortingOrder)
        {
            // The integer Random.Range excludes its upper bound, hence the +1 that lets
            // m_maxSortingOrder itself be chosen; a range of 2 to 4 gives 2, 3 or 4.
            int sortingOrder = Random.Range(m_minSortingOrder, m_maxSortingOrder + 1);
            Renderer[] childRenderers = GetComponentsInChildren<Renderer>();
            foreach (Renderer x in childRenderers)
            {
                x.sortingOrder = sortingOrder;
            }
        }
    }
    #endregion

    #region MonoBehaviour Methods
	private void Start()
    {
        computeBounds();
   }

    void Update()
    {
    }
	#endregion

	#region Private Methods
	private void computeBounds()
    {
		// Compute width/height
		m_width = m_right - m_left;
		m_height = m_top - m_bottom;
        // Example: left -1, right 3, bottom 0 and top 2 give width 4, height 2 and extents (2, 1).
        m_extents = new Vector2(m_width * 0.5f, m_height * 0.5f);

    }
	#endregion
}
