/*
 * Drives an orthographic 2D camera that holds a target at a fixed spot in view and zooms out when
 * the ground below is far or missing. FixedUpdate raycasts down at points ahead of the target and
 * picks a target zoom. Update steps the current zoom toward it and rescales the orthographic size
 * from the size captured in Start. LateUpdate then moves the camera using that new size.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraController : MonoBehaviour 
{
    [Header("Follow Settings")]
    [SerializeField]
    private Transform m_target;

    /// <summary>
    /// World-unit offset of the target from the top-left corner of the view, with x to the right
    /// and y upward, so a negative y moves it down.
    /// </summary>
    [SerializeField]
    private Vector2 m_targetPositionOnScreen = new Vector2(0.0f, 0.0f);

    [Header("Zoom settings")]
    [SerializeField]
    private float m_minZoom = 1.0f;
    [SerializeField]
    private float m_maxZoom = 1.5f;

    /// <summary>
    /// Multiplier on the starting orthographic size, kept between m_minZoom and m_maxZoom by the
    /// zoom steps.
    /// </summary>
    private float m_currentZoom = 1.0f;
    /// <summary>
    /// FixedUpdate only ever sets this to m_minZoom or m_maxZoom; it starts at 1.
    /// </summary>
    private float m_targetZoom = 1.0f;

    [SerializeField]
    private float m_zoomInSpeed = 2.0f;
    [SerializeField]
    private float m_zoomOutSpeed = 0.75f;

    [Header("Ground Checking")]
    [SerializeField]
    private float m_distanceToCheck = 10.0f;
    [SerializeField]
    private float m_checkIntervals = 2.0f;
    [SerializeField]
    private float m_minCamRange = 5.0f;
    [SerializeField]
    private float m_maxCamRange = 8.0f;
    [SerializeField]
    private LayerMask m_groundLayer = 0;

    private float m_baseOrtho = 0;

    public void zoomIn(float p_deltaTime)
    {
        m_currentZoom -= m_zoomInSpeed * p_deltaTime;

        if (m_currentZoom <= m_minZoom)
        {
            m_currentZoom = m_minZoom;
        }
    }

    public void followTarget()
    {
        var cam     = GetComponent<Camera>();
        var height  = cam.orthographicSize;
        var width   = cam.aspect * height;

        // width and height are the half extents of the view, so a zero screen offset puts the
        // camera centre half a view right of and below the target, leaving the target at the
        // top-left corner; e.g. size 5 and aspect 1.6 give an offset of (8, -5).
        Vector2 targetPos       = new Vector2(width, -height);
        Vector2 positionDiff    = targetPos - m_targetPositionOnScreen;

        transform.position = new Vector3(m_target.position.x + positionDiff.x,
                                         m_target.position.y + positionDiff.y,
                                         transform.position.z);
    }

    public void zoomOut(float p_deltaTime)
    {
        m_currentZoom += m_zoomOutSpeed * p_deltaTime;

        if (m_currentZoom >= m_maxZoom)
        {
            m_currentZoom = m_maxZoom;
        }
    }

    private void Start()
    {
        m_baseOrtho     = GetComponent<Camera>().orthographicSize;
        m_currentZoom   = 1.0f;
    }

    private void Update()
    {
        if (m_target == null)
        {
            return;
        }

        var cam             = GetComponent<Camera>();
        var currentOrtho    = cam.orthographicSize;
        
        // Each step moves only toward the target zoom, and once the value is clamped at the
        // matching limit, further steps change nothing.
        if (m_targetZoom < m_currentZoom)
        {
            zoomIn(Time.deltaTime);
        }
        else if (m_targetZoom > m_currentZoom)
        {
            zoomOut(Time.deltaTime);
        }

        // Derived from the base size every frame rather than compounding; e.g. base 5 at zoom 1.5
        // gives 7.5.
        var targetOrtho = m_baseOrtho * m_currentZoom;

        if (currentOrtho != targetOrtho)
        {
            cam.orthographicSize = targetOrtho;
        }
    }

    private void FixedUpdate()
    {
        if (m_target == null)
        {
            return;
        }

        // Starts below any real hit distance, so if no rays are cast (m_distanceToCheck of zero or
        // less) the result counts as close ground and zooms in.
        float maxYd = -100.0f;

        float xDist = 0.0f;
        // With the default values, rays start at offsets 0, 2, 4, 6 and 8 to the right of the
        // target.
        while (xDist < m_distanceToCheck)
        {
            RaycastHit2D hit = Physics2D.Raycast(new Vector2(m_target.position.x, m_target.position.y) + new Vector2(xDist, 0.0f),
                                                 Vector2.down,
                                                 m_maxCamRange * 2.0f,
                                                 m_groundLayer.value);
            if (hit.collider != null)
            {
                if (maxYd < hit.distance)
                {
                    maxYd = hit.distance;
                }
            }
            else
            {
                // A miss within twice the max range counts as a drop and forces the zoom-out case
                // below.
                maxYd = m_maxCamRange * 2.0f;
                break;
            }
            
            xDist += m_checkIntervals;
        }
        
        // A distance between the two ranges leaves the target zoom unchanged, so the zoom does not
        // flip back and forth near a single threshold.
        if (maxYd < m_minCamRange)
        {
            m_targetZoom = m_minZoom;
        }

        else if (maxYd > m_maxCamRange)
        {
            m_targetZoom = m_maxZoom;
        }
    }

    private void LateUpdate()
    {
        if (m_target == null)
        {
            return;
        }

        // Runs after Update so the follow offset uses this frame's orthographic size.
        followTarget();
    }

}
