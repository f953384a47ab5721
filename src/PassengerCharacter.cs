/*
 * Lets a running character be carried by a DriverCharacter. onAttach stores the driver, puts the
 * animator in the passenger state, disables the rigidbody, stops running and deactivates the
 * listed colliders' GameObjects. onDetach reverses this and marks the character as having
 * detached. After a detach, the base canRide stays false until resetRides is called. While
 * attached, Update copies the driver's grounded state into the animator.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(RunningCharacterController))]
public class PassengerCharacter : MonoBehaviour
{
    [SerializeField]
    [Header("Animations and Effects")]
    protected Animator m_animator;              // animator of the passenger

    /// <summary>
    /// These are switched by activating or deactivating their GameObjects, not through the
    /// colliders' enabled flag.
    /// </summary>
    [SerializeField]
    protected List<Collider2D> m_collidersToDisable = new List<Collider2D>();

    protected RunningCharacterController m_runningController;

    protected DriverCharacter m_driver;         // driver instance the passenger is riding on

    private bool m_isPassenger;
    private bool m_hasDetached;

    public Constants.CharacterIds id
    {
        get { return m_runningController.id; }
    }

    public bool isPassenger
    {
        get { return m_isPassenger; }
    }

    public virtual bool canRide
    {
        get
        {
            return m_driver == null && !m_hasDetached;
        }
    }

    public bool hasDetached
    {
        get { return m_hasDetached; }
    }

    public DriverCharacter driver
    {
        get { return m_driver; }
    }

    public void resetRides()
    {
        m_hasDetached = false;
    }

    public void resetColliders()
    {
        setCollidersEnabled(true);
    }

    public virtual void setPhysicsLayer(int p_layer)
    {
        gameObject.layer = p_layer;
    }

    public virtual void onAttach(DriverCharacter p_driver)
    {
        m_driver = p_driver;

        m_animator.SetBool("Is Passenger", true);

        m_isPassenger = true;

        m_runningController.disableRigidbody(true);
        m_runningController.stopRunning();

        setCollidersEnabled(false);

        if (null != VfxManager.instance)
        {
            VfxManager.instance.attachPoofAndShow(transform);
        }
    }

    public virtual void onDetach()
    {   
        m_animator.SetBool("Is Passenger", false);
        m_animator.SetTrigger("Detach");

        m_runningController.enableRigidbody();

        setCollidersEnabled(true);

        m_driver = null;

        m_isPassenger = false;
        m_hasDetached = true;

        if (null != VfxManager.instance)
        {
            VfxManager.instance.attachPoofAndShow(transform);
        }
    }

    protected void setCollidersEnabled(bool p_flag)
    {
        foreach (Collider2D col in m_collidersToDisable)
        {
            col.gameObject.SetActive(p_flag);
        }
    }

    protected virtual void initialize()
    {
        // Without an animator set in the inspector, a blank Animator is added so the later
        // parameter calls have a target.
        if (null == m_animator)
        {
            m_animator = gameObject.AddComponent<Animator>();
        }
    }

    /// <summary>
    /// initialize runs before m_runningController is fetched, so overrides of initialize can't use
    /// it yet.
    /// </summary>
    private void Start()
    {
        initialize();
        m_runningController = GetComponent<RunningCharacterController>();
    }

    private void Update()
    {
        if (null != m_driver)
        {
            m_animator.SetBool("Is Grounded", m_driver.isGrounded);
        }
    }
}
