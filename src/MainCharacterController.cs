/*
 * Drives the player's own running character and, while it rides another character, forwards
 * physics, jumping, spinning and obstacle state to that driver's controller. setDriverController
 * and resetDriverController pass speed, velocity, speed boost, pickup characters, motion trail and
 * protection flags back and forth, and the stored m_driverController decides which body input and
 * rotation act on. Each fixed step it counts spins on landing, tracks air time, and turns a held
 * press into a jump on the ground or a spin in the air. Each frame it adds distance and lets taps
 * shorten a stumble. Riding the flying vehicle through m_mfaSelf turns stumbles and ground hits
 * into a bump or a crash off the vehicle.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class MainCharacterController : RunningCharacterController
{
    [SerializeField]
    [Header("Main Character")]
    private CostumeController m_costumeController;  // the main character's costume controller

    /// <summary>
    /// Counts down in handleTimers while stumbled, and taps lower it further; recover runs once it
    /// reaches zero or below.
    /// </summary>
    private float m_stumbleTime;        // the time before the character starts running again
    private float m_distanceTravelled;  // distance covered by the player

    /// <summary>
    /// Holds only the distance covered in the latest frame, not a running average: onUpdate
    /// overwrites it each frame with |deltaTime × speed|, or with 0 below a speed of 0.01.
    /// </summary>
    private float m_averageDistanceTravelled;

    /// <summary>
    /// Only incremented for jumps made with the main character's own body; jumps made through a
    /// driver are not counted.
    /// </summary>
    private int m_numJumps;         // number of times jumping when snoopy is grounded
    /// <summary>
    /// Set to 0.1 seconds on each jump; while it is above zero a held press in the air does not
    /// start a spin, so the press that jumped doesn't spin at once.
    /// </summary>
    private float m_jumpTimer;      // time jumping

    /// <summary>
    /// Reset to 0 on each landing in onFixedUpdate.
    /// </summary>
    private float m_airTime;        // time spent in the air, used for counting spins
    /// <summary>
    /// Z euler angle in degrees from the last fixed step in the air, which getDeltaRotation
    /// measures against.
    /// </summary>
    private float m_prevSpinAngle;  // record of Snoopy's previous angle when a spin is counted
    /// <summary>
    /// Gathers the negated per-step rotation only while the spin press is held; countSpins turns it
    /// into whole turns on landing and clears it.
    /// </summary>
    private float m_spinAmount;     // total angle of spin, used to count spins

    /// <summary>
    /// Overwritten, not added to, by countSpins at each landing.
    /// </summary>
    private int m_timesSpin;        // number of times Snoopy does a spin in the air
    /// <summary>
    /// Set by onTouchLandslide; blocks recovery, tap input, spinning and the tumble sound until
    /// resetCharacter clears it.
    /// </summary>
    private bool m_hasDied;         // used to determine if Snoopy has died already

    /// <summary>
    /// Called with the current friend's id: the driver's id on attach, CHARID_NONE on release, and
    /// CHARID_MFA or CHARID_NONE on boarding or leaving the flying vehicle.
    /// </summary>
    private Action<Constants.CharacterIds> m_onEquippedFriendChanged;
    private Action<bool> m_onWoodstockEquippedChanged;

    /// <summary>
    /// The flying-vehicle passenger component on this GameObject, fetched in initialize.
    /// </summary>
    private FlyingVehiclePassenger m_mfaSelf;
    /// <summary>
    /// Non-null while the main character rides another character; the overridden getters and
    /// setters then act on it instead of the base controller.
    /// </summary>
    private RunningCharacterController m_driverController;
    /// <summary>
    /// Points at whichever holder currently carries the pickup characters: this character's own
    /// child holder, or the driver's while riding.
    /// </summary>
    private PickupCharacterHolder m_pickupCharacterHolder;

    /// <summary>
    /// Degrees per second; loadCostume multiplies it by the costume's spin speed multiplier each
    /// time a costume with a ParameterModifier is loaded.
    /// </summary>
    [SerializeField]
    private float m_manualSpinSpeed = 270;   // the speed of rotation when doing a spin in the air

    /// <summary>
    /// A press is ignored as a jump unless the controlling body's speed is strictly above this
    /// value.
    /// </summary>
    [SerializeField]
    private float m_minSpeedToJump = 5;     // minimum speed to perform a jump

    [SerializeField]
    private float m_stumbleDuration = 3;        // time before Snoopy gets back up

    /// <summary>
    /// With a duration of 3 and 0.5 per tap, six taps end a stumble even before any time has
    /// passed.
    /// </summary>
    [SerializeField]
    private float m_stumbleRecoveryPerTap = 0.5f;       // amount of time subtracted from stumbleTimeRemaining per tap

    /**
     * CHARACTER STATS
     */

    private float m_spinSpeedMultiplier = 1;        // the speed of rotation when doing a spin in the air
    /// <summary>
    /// Snapshot of m_spinScoreMultiplier taken at each jump. It keeps the value that applied at
    /// take-off even if the driver changes in mid-air; the spinScoreMultiplier getter returns this
    /// snapshot.
    /// </summary>
    private float m_spinScoreOnJump = 1;
    /// <summary>
    /// Set from the driver's ParameterModifier in setDriverController and set back to 1 in
    /// resetDriverController.
    /// </summary>
    private float m_spinScoreMultiplier = 1;        // multiplier of the value of spins in the air

    /// <summary>
    /// While a driver is set, reports the driver's ground state, because the driver's body is what
    /// moves.
    /// </summary>
    public override bool isGrounded
    {
        get
        {
            if (null != m_driverController)
            {
                return m_driverController.isGrounded;
            }
            else
            {
                return base.isGrounded;
            }
        }
    }

    public override bool speedBoostOn
    {
        get
        {
            if (null != m_driverController)
            {
                return m_driverController.speedBoostOn;
            }
            else
            {
                return base.speedBoostOn;
            }
        }
    }

    public float stumbleTimeRemaining
    {
        get { return m_stumbleTime; }
    }

    /// <summary>
    /// Reads the driver's flag while riding; setIgnoreObstacles writes both so the two stay in
    /// step.
    /// </summary>
    public override bool ignoreObstacles
    {
        get
        {
            if (null != m_driverController)
            {
                return m_driverController.ignoreObstacles;
            }
            else
            {
                return base.ignoreObstacles;
            }
        }
    }

    public float distanceTravelled
    {
        get { return m_distanceTravelled; }
    }

    public float averageDistanceTravelled
    {
        get { return m_averageDistanceTravelled; }
    }

    public int jumps
    {
        get { return m_numJumps; }
    }

    public int spins
    {
        get { return m_timesSpin; }
    }

    /// <summary>
    /// Returns the multiplier captured at the latest jump, not the current m_spinScoreMultiplier.
    /// </summary>
    public float spinScoreMultiplier
    {
        get { return m_spinScoreOnJump; }
    }

    public float airTime
    {
        get { return m_airTime; }
    }

    /// <summary>
    /// Returns 0 until loadCostume has found a holder.
    /// </summary>
    public int numPickupCharacters
    {
        get
        {
            if (null != m_pickupCharacterHolder)
            {
                return m_pickupCharacterHolder.numAttached;
            }
            else
            {
                return 0;
            }
        }
    }

    public bool isMfa
    {
        get { return m_mfaSelf.isRiding; }
    }

    public float mfaDurationPercentRemaining
    {
        get { return m_mfaSelf.durationRemainingPercent; }
    }

    /// <summary>
    /// When m_mfaSelf exists, setting a non-null callback also subscribes handlers to the vehicle's
    /// ride and leave events. Those handlers call whatever the field holds at the moment the event
    /// fires.
    /// </summary>
    public Action<Constants.CharacterIds> onEquippedFriendChanged
    {
        get
        {
            return m_onEquippedFriendChanged;
        }
        set
        {
            m_onEquippedFriendChanged = value;

            if (null != m_mfaSelf && null != m_onEquippedFriendChanged)
            {
                m_mfaSelf.onRideVehicle += () => m_onEquippedFriendChanged(Constants.CharacterIds.CHARID_MFA);
                m_mfaSelf.onLeaveVehicle += () => m_onEquippedFriendChanged(Constants.CharacterIds.CHARID_NONE);
            }
        }
    }

    public Action<bool> onWoodstockEquippedChanged
    {
        get
        {
            return m_onWoodstockEquippedChanged;
        }
        set
        {
            m_onWoodstockEquippedChanged = value;
        }
    }

    /// <summary>
    /// On the flying vehicle, a ground hit bumps the vehicle if obstacles are ignored, and
    /// otherwise plays the crash sound and leaves it; the base handling runs only when not riding.
    /// </summary>
    public override void onGroundHit(Vector2 p_upVector)
    {
        if (m_mfaSelf.isRiding)
        {
            if (ignoreObstacles)
            {
                m_mfaSelf.bump();
            }
            else
            {
                AudioManager.getInstance().playSfx(Sfx.SE_MYSTERIOUS_FLYING_ACE_CRASH);
                m_mfaSelf.leaveFlyingVehicle();
            }
        }
        else
        {
            base.onGroundHit(p_upVector);
        }
    }

    public override void stumble(Vector2 p_upVector)
    {
        // On the flying vehicle a stumble never starts: it becomes a bump or a crash off the
        // vehicle, and then the method returns.
        if (m_mfaSelf.isRiding)
        {
            if (ignoreObstacles)
            {
                m_mfaSelf.bump();
            }
            else
            {
                AudioManager.getInstance().playSfx(Sfx.SE_MYSTERIOUS_FLYING_ACE_CRASH);
                m_mfaSelf.leaveFlyingVehicle();

                if (p_upVector.y > 0)
                {
                    transform.up = p_upVector;
                }
            }

            return;
        }

        // Only upward-facing normals realign the character, so a hit on a surface whose normal
        // points down leaves the rotation as it is.
        if (p_upVector.y > 0)
        {
            transform.up = p_upVector;
        }

        // A second stumble during an existing one only realigns the character; the timer, velocity
        // and sounds are not restarted.
        if (hasStumbled)
        {
            return;
        }

        m_hasStumbled = true;
        setTargetSpeed(0);

        // Horizontal and upward motion are dropped, but a falling velocity is kept so the
        // character still drops to the ground. For example, velocity (8, -3) becomes (0, -3),
        // while (8, 2) becomes (0, 0).
        Vector2 velocity = new Vector2(0, 0);
        if (m_rb.velocity.y < 0)
        {
            velocity.y = m_rb.velocity.y;
        }

        m_rb.velocity = velocity;
        m_rb.angularVelocity = 0;

        // Starts the countdown that handleTimers and tap input both reduce.
        m_stumbleTime = m_stumbleDuration;

        deactivateSpeedBoost();

        m_animator.SetTrigger("Has Stumbled");
        if (null != VfxManager.instance)
        {
            VfxManager.instance.setMotionTrailEnabled(false);
        }

        // onTouchLandslide sets m_hasDied before calling stumble, so a death plays no tumble
        // sound.
        if (!m_hasDied)
        {
            AudioManager.getInstance().playSfx(Sfx.SE_SNOOPY_TUMBLE);
        }

        if (hasStumbled)
        {
            resetSpins();
        }
    }

    /// <summary>
    /// Only lowers the timer and plays the tapping sound; recovery itself happens when handleTimers
    /// next finds the timer at or below zero.
    /// </summary>
    public void reduceStumbleTime(float p_time)
    {
        AudioManager.getInstance().playSfx(Sfx.SE_RECOVERY_TAPPING);
        m_stumbleTime -= p_time;
    }

    /// <summary>
    /// Returns early after death, so a landslide stumble lasts until resetCharacter.
    /// </summary>
    public virtual void recover()
    {
        if (m_hasDied)
        {
            return;
        }

        m_stumbleTime = 0;
        m_hasStumbled = false;

        if (null != VfxManager.instance)
        {
            VfxManager.instance.setMotionTrailEnabled(true);
        }

        AudioManager.getInstance().playSfx(Sfx.SE_STUMBLE_RECOVER);
    }

    /// <summary>
    /// Also passes the flag to the driver, so the forwarded ignoreObstacles getter gives the same
    /// answer.
    /// </summary>
    public override void setIgnoreObstacles(bool p_flag)
    {
        base.setIgnoreObstacles(p_flag);

        if (null != m_driverController)
        {
            m_driverController.setIgnoreObstacles(p_flag);
        }
    }

    public override void setProtectLandings(bool p_flag)
    {
        base.setProtectLandings(p_flag);

        if (null != m_driverController)
        {
            m_driverController.setProtectLandings(p_flag);
        }
    }

    /// <summary>
    /// Hands control to p_newController when the main character becomes its passenger. First the
    /// driver takes the target speed and velocity and starts running. Then it gets its extra max
    /// speed, any speed boost and the pickup characters. The protection flags are read through this
    /// controller's getters before m_driverController is assigned.
    /// </summary>
    public void setDriverController(RunningCharacterController p_newController)
    {
        // Passing this controller itself does nothing.
        if (p_newController == this)
        {
            return;
        }

        // The driver takes over this character's collision layer and sound effects while it
        // carries the main character.
        p_newController.setColliderLayer(gameObject.layer);
        p_newController.enableSFX();
        disableSFX();

        p_newController.setMaxSpeed(defaultMaxSpeed);       // Reset to the default speed
        p_newController.setTargetSpeed(targetSpeed);        // "Adopt" the main character's previous target speed
        p_newController.setVelocity(m_rb.velocity);     // adds the main character's velocity to the new driver
        p_newController.startRunning();

        // Check if there's any speed boost to add
        ParameterModifier parameterModifier = p_newController.GetComponent<ParameterModifier>();
        // Only the extra speed goes onto the driver. The spin multipliers stay here and are
        // applied when this controller spins the driver or records a jump.
        if (null != parameterModifier)
        {
            p_newController.addMaxSpeed(parameterModifier.additionalSpeed);
            m_spinSpeedMultiplier = parameterModifier.spinSpeedMultiplier;
            m_spinScoreMultiplier = parameterModifier.spinScoreMultiplier;
        }

        // Copy speed boost if any
        if (speedBoostOn)
        {
            // Moves any active speed boost, with its remaining time, onto the driver.
            p_newController.activateSpeedBoost(speedBoostAdditionalSpeed, speedBoostTimeRemaining);
        }

        // Transfer pickup characters
        if (null != m_pickupCharacterHolder)
        {
            // If the driver has no holder, the pickup characters stay with the current holder.
            PickupCharacterHolder newHolder = p_newController.GetComponentInChildren<PickupCharacterHolder>();
            if (null != newHolder)
            {
                m_pickupCharacterHolder.transferPickUpCharacters(newHolder);
                m_pickupCharacterHolder = newHolder;
            }
        }

        p_newController.setProtectLandings(protectLandings);
        p_newController.setIgnoreObstacles(ignoreObstacles);

        m_driverController = p_newController;
        m_driverController.gameObject.tag = "Player";

        if (null != VfxManager.instance)
        {
            VfxManager.instance.attachMotionTrail(m_driverController.motionTrailTransform, m_driverController.motionTrailWidth);
        }

        if (null != m_onEquippedFriendChanged)
        {
            m_onEquippedFriendChanged(p_newController.id);
        }
    }

    /// <summary>
    /// Reverses setDriverController and does nothing when no driver is set. Velocity, target speed
    /// and any speed boost return to the main character. The driver is stopped, reset to its
    /// default max speed, cleared of both protection flags and untagged.
    /// </summary>
    public void resetDriverController()
    {
        if (null == m_driverController)
        {
            return;
        }

        // The spin multipliers only ever come from a driver, so they go back to neutral.
        m_spinSpeedMultiplier = m_spinScoreMultiplier = 1;     // reset to 1

        // Velocity is taken from the driver's Rigidbody2D, so the main character continues with
        // the same motion.
        m_rb.velocity = m_driverController.GetComponent<Rigidbody2D>().velocity;
        setTargetSpeed(m_driverController.targetSpeed);     // "Adopt" the driver's target speed
        m_driverController.setMaxSpeed(m_driverController.defaultMaxSpeed);      // Reset the driver's speed
        m_driverController.stopRunning();
        m_driverController.resetColliderLayer();
        m_driverController.disableSFX();
        enableSFX();

        // Copy speed boost if any
        if (m_driverController.speedBoostOn)
        {
            activateSpeedBoost(m_driverController.speedBoostAdditionalSpeed, m_driverController.speedBoostTimeRemaining);
        }

        m_driverController.setProtectLandings(false);
        m_driverController.setIgnoreObstacles(false);
        m_driverController.gameObject.tag = "Untagged";
        // From here on the forwarding getters report this controller's own state.
        m_driverController = null;

        // Restore pickup characters
        if (null != m_pickupCharacterHolder)
        {
            // Looks up this character's own holder again and moves every pickup character back
            // onto it.
            PickupCharacterHolder mainHolder = GetComponentInChildren<PickupCharacterHolder>();
            m_pickupCharacterHolder.transferPickUpCharacters(mainHolder);
            m_pickupCharacterHolder = mainHolder;
        }
        if (null != VfxManager.instance)
        {
            VfxManager.instance.attachMotionTrail(motionTrailTransform, motionTrailWidth);
        }

        if (null != m_onEquippedFriendChanged)
        {
            m_onEquippedFriendChanged(Constants.CharacterIds.CHARID_NONE);
        }
    }

    public void resetSpins()
    {
        m_prevSpinAngle = 0;
        m_timesSpin = 0;
        m_spinAmount = 0;
    }

    public void resetDistanceCounter()
    {
        m_distanceTravelled = 0;
        m_averageDistanceTravelled = 0;
        m_lastXPosition = transform.position.x;
    }

    /// <summary>
    /// Clears the stumble timer, air time, spins and the death flag on top of the base reset;
    /// distance and jump counts are not touched here.
    /// </summary>
    public override void resetCharacter()
    {
        base.resetCharacter();

        m_stumbleTime = 0;
        m_airTime = 0;

        resetSpins();

        m_hasDied = false;
    }

    /// <summary>
    /// Leaves the flying vehicle first so the stumble takes the normal path. m_hasDied is set
    /// beforehand, so no tumble sound plays and recover won't undo the stumble.
    /// </summary>
    public override void onTouchLandslide()
    {
        if (m_mfaSelf.isRiding)
        {
            m_mfaSelf.leaveFlyingVehicle();
        }

        m_hasDied = true;
        stumble(Vector2.up);
        stopRunning();
    }

    /// <summary>
    /// Swaps the costume and takes its animator, pickup holder, center of mass and trail position.
    /// The costume's ParameterModifier values are added or multiplied into the existing stats, so
    /// each load builds on the last. For example, a spin speed of 270 with multiplier 1.5 becomes
    /// 405, and then 607.5 on a second load.
    /// </summary>
    public void loadCostume(SnoopyCostumeType p_costumeId)
    {
        m_costumeController.loadCostume(p_costumeId);

        m_animator = m_costumeController.animator;

        m_pickupCharacterHolder = GetComponentInChildren<PickupCharacterHolder>();

        ParameterModifier parameterModifier = m_costumeController.equippedCostume.GetComponent<ParameterModifier>();
        if (null != parameterModifier)
        {
            // While riding, the driver's current max speed rises by the same amount; otherwise
            // this controller's max speed is set to the raised default.
            m_defaultMaxSpeed += parameterModifier.additionalSpeed;
            if (null != m_driverController)
            {
                m_driverController.setMaxSpeed(m_driverController.maxSpeed + parameterModifier.additionalSpeed);
            }
            else
            {
                setMaxSpeed(m_defaultMaxSpeed);
            }

            m_jumpDistance += parameterModifier.additionalJumpHeight;
            m_manualSpinSpeed *= parameterModifier.spinSpeedMultiplier;
            m_rb.mass *= parameterModifier.weightMultiplier;
        }

        if (null != VfxManager.instance)
        {
            VfxManager.instance.setMotionTrail(m_costumeController.motionTrail);
        }

        m_oldLayer = m_groundCollider.gameObject.layer;

        // m_rb.centerOfMass is only overwritten when the costume supplies a center-of-mass
        // transform.
        m_centerOfMass = m_costumeController.centerOfMass;
        m_trailRendererPosition = m_costumeController.trailPosition;
        if (null != m_centerOfMass)
        {
            m_rb.centerOfMass = m_centerOfMass.localPosition;
        }

        // Needs a MainCharacterPassenger on the same GameObject, which is given the costume so its
        // animator matches.
        MainCharacterPassenger passenger = GetComponent<MainCharacterPassenger>();
        passenger.setCostume(m_costumeController.equippedCostume);
    }

    /// <summary>
    /// dropRide is subscribed to boarding the flying vehicle, so any driver carrying the main
    /// character detaches everything at that moment.
    /// </summary>
    protected override void initialize()
    {
        base.initialize();

        m_distanceTravelled = 0;
        m_averageDistanceTravelled = 0;

        m_stumbleTime = 0;
        m_hasStumbled = false;

        m_mfaSelf = GetComponent<FlyingVehiclePassenger>();
        m_mfaSelf.onRideVehicle += dropRide;

        // Subscribes only if the callback was assigned before initialize ran; an assignment made
        // later subscribes through the property setter instead.
        if (null != m_onEquippedFriendChanged)
        {
            m_mfaSelf.onRideVehicle += () => m_onEquippedFriendChanged(Constants.CharacterIds.CHARID_MFA);
            m_mfaSelf.onLeaveVehicle += () => m_onEquippedFriendChanged(Constants.CharacterIds.CHARID_NONE);
        }

        if (null != VfxManager.instance)
        {
            VfxManager.instance.attachMotionTrail(motionTrailTransform, motionTrailWidth);
        }
    }

    protected override void handleTimers()
    {
        base.handleTimers();

        // Counts down only while stumbled, and recover runs once the timer is at or below zero.
        if (m_hasStumbled)
        {
            m_stumbleTime -= Time.deltaTime;
            if (m_stumbleTime <= 0)
            {
                recover();
            }
        }

        if (m_jumpTimer > 0)
        {
            m_jumpTimer -= Time.deltaTime;
        }
    }

    protected override void handleAnimations()
    {
        base.handleAnimations();

        // While riding, the Y velocity comes from the driver's body, because that is what moves.
        m_animator.SetBool("MFA", m_mfaSelf.isRiding);
        float yVelocity = m_rb.velocity.y;
        if (null != m_driverController)
        {
            yVelocity = m_driverController.GetComponent<Rigidbody2D>().velocity.y;
        }
        m_animator.SetFloat("Y Velocity", yVelocity);
        m_animator.SetFloat("Recover Time", stumbleTimeRemaining);
    }

    protected override void onUpdate()
    {
        // A fresh press during a live stumble shortens it by m_stumbleRecoveryPerTap; presses over
        // a UI element are ignored.
        if (hasStumbled && !m_hasDied)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (null == EventSystem.current || !EventSystem.current.IsPointerOverGameObject())
                {
                    reduceStumbleTime(m_stumbleRecoveryPerTap);
                }
            }
        }

        // While on the flying vehicle, each fresh press not over UI lifts the vehicle instead.
        if (null != m_mfaSelf && m_mfaSelf.isRiding)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (null == EventSystem.current || !EventSystem.current.IsPointerOverGameObject())
                {
                    m_mfaSelf.lift();
                }
            }
        }

        base.onUpdate();

        // Below a speed of 0.01 the frame adds no distance; at speed 10 and 0.02 s per frame, each
        // frame adds 0.2.
        if (speed < 0.01f)
        {
            m_averageDistanceTravelled = 0;
        }
        else
        {
            m_averageDistanceTravelled = Mathf.Abs(Time.deltaTime * speed);
        }

        m_distanceTravelled += m_averageDistanceTravelled;
    }

    protected override void onFixedUpdate()
    {
        base.onFixedUpdate();

        // A landing by either body ends the air phase: spins are counted and air time cleared
        // before this step's rotation is measured.
        if ((null != m_driverController && m_driverController.hasLanded) || hasLanded)
        {
            countSpins();
            resetAirTime();
        }

        if (!hasStumbled && !m_hasDied)
        {
            // deltaRotation stays 0 on the ground, so a held press there adds nothing to
            // m_spinAmount.
            float deltaRotation = 0;
            if (!isGrounded)
            {
                deltaRotation = getDeltaRotation();
                // Stored right after measuring, so the next step measures only its own rotation.
                m_prevSpinAngle = transform.rotation.eulerAngles.z;
                m_animator.SetFloat("Delta Rotation", deltaRotation);

                updateAirTime();
            }

            bool isSpinning = false;

            // GetMouseButton is true on every fixed step the press is held, so holding keeps
            // spinning in the air.
            if (Input.GetMouseButton(0))
            {
                if (!m_mfaSelf.isRiding)
                {
                    if (EventSystem.current == null || !EventSystem.current.IsPointerOverGameObject())
                    {
                        // On the ground the press jumps with whichever body is in control.
                        // prevSpinAngle is reset to the take-off angle so spin measurement starts
                        // from there.
                        if (isGrounded)
                        {
                            if (null != m_driverController)
                            {
                                if (m_driverController.speed > m_minSpeedToJump)
                                {
                                    m_driverController.jump(m_jumpDistance, false);

                                    m_spinScoreOnJump = m_spinScoreMultiplier;

                                    m_jumpTimer = 0.1f;
                                    m_prevSpinAngle = transform.rotation.eulerAngles.z;
                                }
                            }
                            else if (speed > m_minSpeedToJump)
                            {
                                jump(false);

                                m_spinScoreOnJump = m_spinScoreMultiplier;

                                m_numJumps++;
                                m_jumpTimer = 0.1f;
                                m_prevSpinAngle = transform.rotation.eulerAngles.z;
                            }
                        }
                        else if (m_jumpTimer <= 0)
                        {
                            // Only rotation measured while the press is held counts toward spins,
                            // and it is stored negated.
                            m_spinAmount -= deltaRotation;      // add spin upon tap

                            float spinDelta = Time.fixedDeltaTime * m_manualSpinSpeed;
                            if (null != m_driverController)
                            {
                                // The driver's spin is scaled by the driver's spin speed
                                // multiplier. This controller's own spin isn't scaled, since
                                // loadCostume already folded the costume multiplier into
                                // m_manualSpinSpeed.
                                m_driverController.spin(spinDelta * m_spinSpeedMultiplier);
                            }
                            else
                            {
                                spin(spinDelta);
                            }
                            isSpinning = true;
                        }
                    }
                }
            }

            // When no spin is applied this step, the controlling body's normal rotation handling
            // runs instead.
            if (!isSpinning)
            {
                if (null != m_driverController)
                {
                    m_driverController.handleRotation();
                }
                else
                {
                    handleRotation();
                } 
            }
        }
    }

    /// <summary>
    /// Wraps the angle difference into -180..180 so that crossing 0/360 doesn't read as a near-full
    /// turn. For example, a previous angle of 350 and a current angle of 10 give -340, which is
    /// corrected to 20.
    /// </summary>
    private float getDeltaRotation()
    {
        float curAngle = transform.rotation.eulerAngles.z;

        float deltaRotation = curAngle - m_prevSpinAngle;
        if (deltaRotation < -180)
        {
            deltaRotation += 360;
        }
        if (deltaRotation > 180)
        {
            deltaRotation -= 360;
        }

        return deltaRotation;
    }

    /// <summary>
    /// Adds stumbleThreshold in the direction of the gathered spin before dividing by 360, so a
    /// spin that falls short by up to that margin still counts. If the threshold were 30, an amount
    /// of 340 would become 370 and count as 1 spin. An amount of -700 would become -730 and count
    /// as 2.
    /// </summary>
    private void countSpins()
    {
        if (hasStumbled || m_spinAmount == 0)
        {
            return;
        }

        float val = stumbleThreshold;
        if (m_spinAmount < 0)
        {
            val = -val;
        }
        m_spinAmount += val;

        if (m_spinAmount >= 360 || m_spinAmount <= 360)
        {
            // The integer cast truncates toward zero, and the sign is then dropped so either
            // direction counts the same.
            m_timesSpin = (int)(m_spinAmount / 360);
            if (m_timesSpin < 0)
            {
                m_timesSpin = -m_timesSpin;
            }

            // Reset spin counter
            m_prevSpinAngle = 0;
            m_spinAmount = 0;
        }
    }

    private void updateAirTime()
    {
        m_airTime += Time.deltaTime;
    }

    private void resetAirTime()
    {
        m_airTime = 0;
    }

    /// <summary>
    /// Runs when the flying vehicle is boarded, and tells the current driver's DriverCharacter
    /// component to detach everything.
    /// </summary>
    private void dropRide()
    {
        if (null != m_driverController)
        {
            m_driverController.GetComponent<DriverCharacter>().detachAll();
        }
    }
}
