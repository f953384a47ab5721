/*
 * A collectible character that attaches to a PickupCharacterHolder on touching its trigger and
 * then trails that holder. onAttach stores the transform to follow and the spacing, disables the
 * character's colliders and plays the attach sound. FixedUpdate then steers its rigidbody toward a
 * point behind the holder. onDetach stops the following and makes the body kinematic, and Update
 * sets willDespawn once m_timeToDespawnAfterDetach seconds have passed; reset clears the flags and
 * re-enables the colliders.
 */
using UnityEngine;

public class PickupCharacter : MonoBehaviour
{
    [SerializeField]
    private Animator m_animator;    // the character's animator

    [SerializeField]
    private Sfx m_sfxAttach = Sfx.NONE;

    [SerializeField]
    private Sfx m_sfxDetach = Sfx.NONE;

    [SerializeField]
    private float m_timeToCatchUp = 0.2f;       // how fast the character follows the parent

    [SerializeField]
    private float m_timeToDespawnAfterDetach = 5;      // in seconds, how long after knocking off to remove the GameObject

    private Transform m_objToFollow;    // the parent of the PickUpCharacter
    private float m_followSpeed;        // how quickly the character catches up with the thing it's following
    private float m_followDistance = 1;   // how closely the parent it's following

    private bool m_isPickedUp;

    private bool m_hasDetached;
    private bool m_willDespawn;

    private float m_detachTime;     // counts the time since detaching, before the character is marked for despawn

    private Rigidbody2D m_rb;

    public bool isPickedUp
    {
        get { return m_isPickedUp; }
    }

    public bool hasDetached
    {
        get { return m_hasDetached; }
    }

    public bool willDespawn
    {
        get { return m_willDespawn; }
    }

    public void reset()
    {
        m_isPickedUp = false;

        m_hasDetached = false;
        m_willDespawn = false;

        Collider2D[] colliders = GetComponentsInChildren<Collider2D>();
        foreach (Collider2D col in colliders)
        {
            col.enabled = true;
        }
    }

    public void onAttach(Transform p_parent, float p_distance)
    {
        m_objToFollow = p_parent;
        m_followDistance = p_distance;
        m_animator.SetTrigger("Attach");

        m_isPickedUp = true;

        m_hasDetached = false;
        m_willDespawn = false;

        m_rb.isKinematic = false;

        Collider2D[] colliders = GetComponentsInChildren<Collider2D>();
        foreach (Collider2D col in colliders)
        {
            col.enabled = false;
        }

        if (m_sfxAttach != Sfx.NONE)
        {
            AudioManager.getInstance().playSfx(m_sfxAttach);
        }
    }

    public void onDetach()
    {
        m_hasDetached = true;
        m_objToFollow = null;

        m_rb.isKinematic = true;

        m_animator.SetTrigger("Detach");

        if (m_sfxDetach != Sfx.NONE)
        {
            AudioManager.getInstance().playSfx(m_sfxDetach);
        }
    }

    public void teleport(Vector3 p_offset)
    {
        transform.position += p_offset;
    }

    /// <summary>
    /// Colliders are disabled after attaching, so no further trigger contacts happen until reset
    /// re-enables them.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D p_other)
    {
        PickupCharacterHolder holder = p_other.GetComponent<PickupCharacterHolder>();
        if (null != holder)
        {
            holder.attachPickupCharacter(this);
        }
    }

    private void Start()
    {
        m_rb = GetComponent<Rigidbody2D>();

        // A catch-up time of 0.2 s gives a follow speed of 5, so each step's velocity would close
        // the remaining gap in 0.2 s.
        m_followSpeed = 1.0f / m_timeToCatchUp;
    }

    private void FixedUpdate()
    {
        if (m_isPickedUp && !m_hasDetached)
        {
            if (null != m_objToFollow)
            {
                Vector3 followDir = (m_objToFollow.position - transform.position).normalized;
                // The target sits on the line toward the followed object, m_followDistance short
                // of it, so the character trails that far behind on whichever side it is.
                Vector3 targetPosition = m_objToFollow.position - followDir * m_followDistance;

                m_rb.velocity = (targetPosition - transform.position) * m_followSpeed;
            }
        }
    }

    private void Update()
    {
        // m_detachTime is reset only when the timeout fires, so the count starts from zero for the
        // next detach.
        if (m_isPickedUp && (m_hasDetached && !m_willDespawn))
        {
            m_detachTime += Time.deltaTime;
            if (m_detachTime >= m_timeToDespawnAfterDetach)
            {
                m_detachTime = 0;
                m_willDespawn = true;
            }
        }
    }
}
