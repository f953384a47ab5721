/*
 * Lets a character ride a FlyingVehicle for a limited time, flying it through its own rigidbody.
 * rideFlyingVehicle hides the vehicle, pauses the runner and starts the timer. Update counts the
 * timer down and calls leaveFlyingVehicle at zero, which drops the vehicle and hands the flight
 * speed back to the runner. Each lift call costs time and starts a one-second climb, which
 * FixedUpdate folds into the velocity it sets every physics step.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FlyingVehiclePassenger : MonoBehaviour {
    public System.Action onRideVehicle;
    public System.Action onLeaveVehicle;

    [SerializeField]
    private float m_maxSpeed = 40f;
    [SerializeField]
    private float m_angleAdjustSpeed = 90f;
    [SerializeField]
    private float m_acceleration = 10f;

    private float m_targetSpeed = 0f;

    private FlyingVehicle m_flyingRide = null;
    private float m_timeRemaining = 0f;
    private float m_durationDenominator = 0f;
    public float durationRemainingPercent
    {
        get
        {
            // Fraction of the ride left, from 1 at boarding down to 0; for example, 5 s left of 20
            // gives 0.25.
            return m_timeRemaining * m_durationDenominator;
        }
    }

    [SerializeField]
    private float m_mFATimeReducedPerTap = 5f;

    private Rigidbody2D m_rb = null;

    private float m_liftTimer = 0f;
    private bool m_isLifting = false;
    
    public bool isRiding
    {
        get
        {
            return m_flyingRide != null;
        }
    }

    public void rideFlyingVehicle(FlyingVehicle p_vehicle, float p_duration)
    {
        p_vehicle.pickupPassenger(this);
        m_flyingRide = p_vehicle;

        if(null != VfxManager.instance)
        {
            VfxManager.instance.attachPoofAndShow(transform);
        }

        if(null != AudioManager.getInstance())
        {
            AudioManager.getInstance().playSfx(Sfx.SE_MYSTERIOUS_FLYING_ACE_START);
            AudioManager.getInstance().playSfx(Sfx.SE_MYSTERIOUS_FLYING_ACE_LOOP, true);
        }

        RunningCharacterController controller = GetComponent<RunningCharacterController>();
        // The runner's target speed is read before running stops and becomes the starting flight
        // speed.
        float initSpeed = m_rb.velocity.x;
        if (null != controller)
        {
            initSpeed = controller.targetSpeed;
            controller.stopRunning();
            controller.pauseSpeedBoost();
        }

        transform.up = Vector3.up;

        m_targetSpeed = initSpeed;

        // The time cost of this boarding lift is overwritten just below, so only later lifts
        // shorten the ride.
        lift();

        m_timeRemaining = p_duration;
        m_durationDenominator = 1f / p_duration;

        if(null != onRideVehicle)
        {
            onRideVehicle.Invoke();
        }
    }

    public void leaveFlyingVehicle()
    {
        // Assumes a ride is in progress, since m_flyingRide is used directly; the vehicle is
        // despawned here.
        m_flyingRide.dropPassenger();
        m_flyingRide = null;

        if(null != VfxManager.instance)
        {
            VfxManager.instance.attachPoofAndShow(transform);
        }

        if(null != AudioManager.getInstance() && AudioManager.getInstance().isSfxPlaying(Sfx.SE_MYSTERIOUS_FLYING_ACE_LOOP))
        {
            AudioManager.getInstance().stopSfx(Sfx.SE_MYSTERIOUS_FLYING_ACE_LOOP);
        }

        m_timeRemaining = 0f;

        RunningCharacterController controller = GetComponent<RunningCharacterController>();
        if (null != controller)
        {
            controller.unpauseSpeedBoost();
            controller.startRunning();
            // The runner resumes at the speed the flight ended with.
            controller.setTargetSpeed(m_targetSpeed);
        }

        if(null != onLeaveVehicle)
        {
            onLeaveVehicle.Invoke();
        }
    }

    public void bump()
    {
        // An impulse of bumpDistance times mass changes vertical velocity by exactly bumpDistance.
        float force = m_flyingRide.bumpDistance * m_rb.mass;
        m_rb.AddForce(Vector2.up * force, ForceMode2D.Impulse);
    }

    public void lift()
    {
        m_liftTimer = 0f;
        m_isLifting = true;

        // Each tap costs m_mFATimeReducedPerTap seconds; with 5 per tap, a 20 s ride ends after
        // four taps even with no time passing.
        m_timeRemaining -= m_mFATimeReducedPerTap;
    }

    void Start()
    {
        m_rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        if (null != m_flyingRide)
        {
            m_timeRemaining -= Time.deltaTime;
            if (m_timeRemaining <= 0f)
            {
                if (null != AudioManager.getInstance())
                {
                    AudioManager.getInstance().playSfx(Sfx.SE_MYSTERIOUS_FLYING_ACE_END);
                }

                // The end sound plays before leaving, and leaving then stops the loop sound.
                leaveFlyingVehicle();
                m_timeRemaining = 0f;
            }

            if (m_isLifting)
            {
                m_liftTimer += Time.deltaTime;
                if (m_liftTimer >= 1f)
                {
                    m_liftTimer = 1f;
                    m_isLifting = false;
                }
            }
        }
    }

    void FixedUpdate()
    {
        if (null != m_flyingRide)
        {
            handleSpeed();
            transform.right = m_rb.velocity.normalized;
        }
    }

    private void handleSpeed()
    {
        float speedAdd = Time.fixedDeltaTime * m_acceleration;
        // Target speed moves toward m_maxSpeed by one step from either side and snaps to it when
        // within a step; with acceleration 10 and a 0.02 s step, 45 becomes 44.8, 40.1 becomes 40
        // and 30 becomes 30.2.
        if(m_targetSpeed > m_maxSpeed + speedAdd)
        {
            m_targetSpeed -= speedAdd;
        }
        else if (m_targetSpeed > m_maxSpeed)
        {
            m_targetSpeed = m_maxSpeed;
        }
        else
        {
            m_targetSpeed = Mathf.Min(m_targetSpeed + speedAdd, m_maxSpeed);
        }

        float addedVerticalSpeed = m_rb.velocity.y;
        if(m_isLifting)
        {
            // While lifting, vertical speed is pushed toward liftDistance harder as the one-second
            // window closes, with the remaining time floored at 0.1 s; for example, liftDistance
            // 15, vertical speed 0 and timer 0.5 give 15 / 0.5 = 30, which adds 0.6 per 0.02 s
            // step.
            float lackOfHeight = m_flyingRide.liftDistance - addedVerticalSpeed;
            float liftDuration = 1f - m_liftTimer;
            if (liftDuration < 0.1f)
            {
                liftDuration = 0.1f;
            }

            float additionalSpeed = lackOfHeight / liftDuration;
            addedVerticalSpeed += additionalSpeed * Time.fixedDeltaTime;
        }
        
        // Horizontal velocity is set outright each step, so collisions and drag change it for at
        // most one step.
        m_rb.velocity = new Vector2(m_targetSpeed, addedVerticalSpeed);
        m_rb.drag = 0.5f;
    }

    private void handleRotation()
    {
        float velocityX = m_rb.velocity.x;
        float velocityY = m_rb.velocity.y;

        Vector2 dir = m_rb.velocity.normalized;
        
        Vector2 rot = transform.right;
        var angle = Quaternion.FromToRotation(dir, rot).eulerAngles.z;

        if(angle > 180f)
        {
            angle -= 360f;
        }

        if(angle < -180f)
        {
            angle += 360f;
        }

        float fixedAngleSpeed = (Time.fixedDeltaTime * m_angleAdjustSpeed);
        if(m_isLifting)
        {
            fixedAngleSpeed *= 2f;
        }

        if(angle > fixedAngleSpeed)
        {
            m_rb.MoveRotation(m_rb.rotation - fixedAngleSpeed);
        }
        else if(angle < -fixedAngleSpeed)
        {
            m_rb.MoveRotation(m_rb.rotation + fixedAngleSpeed);
        }
    }
}
