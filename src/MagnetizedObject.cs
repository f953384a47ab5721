/*
 * Pulls an object toward a Magnet. The Rigidbody2D stays kinematic until a trigger overlap with an
 * active Magnet; it then becomes dynamic, and FixedUpdate aims its velocity straight at the magnet
 * with a speed that grows each physics step. Enabling and disabling both clear the pull state, and
 * disabling also restores kinematic mode.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class MagnetizedObject : MonoBehaviour
{
    private Magnet m_parentMagnet       = null;
    private bool m_isFollowing          = false;
    private float m_acceleration        = 0.0f;
    private float m_speed               = 0.0f;
    private Rigidbody2D m_rb = null;

    void Start()
    {
        m_rb = GetComponent<Rigidbody2D>();
        m_rb.isKinematic = true;
    }

    void OnEnable()
    {
        m_isFollowing   = false;
        m_parentMagnet  = null;
        m_acceleration  = 0.0f;
        m_speed         = 0.0f;
    }

    void OnDisable()
    {
        m_isFollowing = false;
        m_parentMagnet = null;
        m_acceleration = 0.0f;
        m_speed = 0.0f;

        // m_rb is set only in Start, so a disable before Start finds it null.
        if (null != m_rb)
        {
            m_rb.isKinematic = true;
        }
    }

    void OnTriggerEnter2D(Collider2D p_collider)
    {
        Magnet magnet = p_collider.GetComponent<Magnet>();
        if (null != magnet && magnet.isActive)
        {
            m_parentMagnet  = magnet;
            transform.parent= null;
            m_isFollowing   = true;
            m_acceleration  = magnet.strength;
            // Speed starts at the magnet strength and then grows by that strength per second; with
            // strength 10 and a 0.02 s step it reads 10.2 after the first FixedUpdate.
            m_speed         = m_acceleration; // Give it a burst in the beginning
            m_rb.isKinematic = false;
        }
    }

    void FixedUpdate()
    {
        if (m_isFollowing && null != m_parentMagnet)
        {
            // Increase magniteness of the pull by changing the speed
            m_speed     += m_acceleration * Time.fixedDeltaTime;
            
            // Get vector to the parent magnet
            Vector3 attractVector = (m_parentMagnet.transform.position - transform.position);

            // Pull towards the magnet by setting the velocity
            m_rb.velocity = (Vector2)(attractVector.normalized * m_speed);
        }
    }
}
