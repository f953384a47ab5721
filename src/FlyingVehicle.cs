/*
 * Drives a flying vehicle that appears now and then near a reference runner, hovers along with it
 * and picks up a FlyingVehiclePassenger. checkSpawn rolls a chance once per distance interval. The
 * chance comes from a table keyed on the distance run since the last despawn. While active and
 * empty, the vehicle either homes in on a pickup target over a set time or hovers at a fixed
 * height above the ground below, bobbing and keeping pace with its follow target. Picking up a
 * passenger hides the vehicle. dropPassenger, or straying too far sideways from the target,
 * despawns it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FlyingVehicle : MonoBehaviour
{
    [SerializeField]
    private Collider2D m_groundCollider = null;

    private bool m_touchingGround = false;

    [SerializeField]
    [Header("Idle Movement")]
    private float m_baseIdleSpeed = 20f;
    [SerializeField]
    private float m_maxIdleSpeed = 30f;
    [SerializeField]
    private float m_minIdleSpeed = 15f;

    [SerializeField]
    private float m_distanceFromGround = 10f;
    [SerializeField]
    private float m_amplitudeWhenIdle = 2f;
    [SerializeField]
    private LayerMask m_groundLayer = 0;

    [SerializeField]
    [Header("Movement with Passenger")]
    private float m_liftDistance = 15f;
    public float liftDistance
    {
        get
        {
            return m_liftDistance;
        }
    }
    [SerializeField]
    private float m_bumpDistance = 5f;
    public float bumpDistance
    {
        get
        {
            return m_bumpDistance;
        }
    }
    [SerializeField]
    private float m_duration = 20f;
    public float duration
    {
        get
        {
            return m_duration;
        }
    }

    [SerializeField]
    [Header("Spawning and Despawning")]
    private float m_spawnInterval = 210f;
    [SerializeField]
    private Vector3 m_spawnOffset = Vector3.zero;

    [SerializeField]
    private List<float> m_spawnChance = new List<float>();
    [SerializeField]
    private List<float> m_spawnChanceDistance = new List<float>();

    [SerializeField]
    private float m_distanceToDespawn = 50f;

    /// <summary>
    /// m_spawnCheck is the distance of the last spawn roll, stepped by the interval;
    /// m_lastSpawnDistance is the distance at the last despawn.
    /// </summary>
    private float m_spawnCheck = 0f;
    private float m_lastSpawnDistance = 0f;

    private bool m_isActive = false;
    public bool isActive
    {
        get
        {
            return m_isActive;
        }
    }

    private Rigidbody2D m_rb = null;
    private Transform m_followTarget = null;
    /// <summary>
    /// Bobbing offset added to the hover height, with its current direction in m_moveUp; it swings
    /// between plus and minus m_amplitudeWhenIdle.
    /// </summary>
    private float m_followTargetYOffset = 0f;

    private bool m_moveUp = false;

    private bool m_forcePickupTarget = false;
    private float m_timeToPickUp = 0f;

    private FlyingVehiclePassenger m_passenger = null;

    private MainCharacterController m_referenceCharacter = null;
    public void setReferenceCharacter(MainCharacterController p_reference)
    {
        m_referenceCharacter = p_reference;
    }

    public void spawn(Vector3 p_groundPosition)
    {
        transform.position = p_groundPosition + m_spawnOffset;
        gameObject.SetActive(true);
        m_isActive = true;
    }

    public void despawn()
    {
        gameObject.SetActive(false);
        transform.position = Vector3.zero;
        m_followTarget = null;
        m_passenger = null;
        m_isActive = false;

        if (null != m_referenceCharacter)
        {
            // Recorded on every despawn, including the one from Start, so spawn chances depend on
            // the distance run since the vehicle last vanished.
            m_lastSpawnDistance = m_referenceCharacter.distanceTravelled;
        }
    }

    public void forceFollowPassenger(FlyingVehiclePassenger p_passenger, float p_timeToPickup)
    {
        m_forcePickupTarget = true;
        m_timeToPickUp = p_timeToPickup;
        setFollowTarget(p_passenger.transform);
    }

    public void pickupPassenger(FlyingVehiclePassenger p_passenger)
    {
        m_passenger = p_passenger;
        m_forcePickupTarget = false;
        // The vehicle is hidden while carrying, so its FixedUpdate stops running.
        gameObject.SetActive(false);
        transform.position = Vector3.zero;
    }

    public void dropPassenger()
    {
        m_passenger = null;
        despawn();
    }

    public void setFollowTarget(Transform p_target)
    {
        m_followTarget = p_target;
    }

    public void checkSpawn()
    {
        float distance = 0f;
        if(null != m_referenceCharacter)
        {
            distance = m_referenceCharacter.distanceTravelled;
        }

        // Advances one interval per call, so a large jump catches up over several calls: with
        // interval 210 and distance 500, the checks land at 210, then 420, then stop.
        if(distance - m_spawnCheck > m_spawnInterval)
        {
            m_spawnCheck += m_spawnInterval;

            float increaseDistanceCheck = distance - m_lastSpawnDistance;
            float percentSpawn = getMFASpawnChanceByDistance(increaseDistanceCheck);

            if(percentSpawn > 0f)
            {
                // Random value in 0..100, so table entries act as percentages; for example, an
                // entry of 25 spawns on about a quarter of the rolls.
                float chance = UnityEngine.Random.Range(0, 100f);
                if(chance < percentSpawn)
                {
                    spawn(m_referenceCharacter.transform.position);
                    setFollowTarget(m_referenceCharacter.transform);
                }
            }
        }
    }

    public void teleport(Vector3 p_offset)
    {
        // only spawned vehicles will receive this teleport
        if(gameObject.activeSelf)
        {
            transform.position += p_offset;
        }
    }

    void OnTriggerEnter2D(Collider2D p_other)
    {
        var listener = p_other.GetComponent<IFlyingVehicleListener>();
        if (null != listener)
        {
            listener.onCollisionWithFlyingVehicle(this);
        }
    }

    void Start()
    {
        if(Application.isPlaying)
        {
            for(int i = 0; i < m_spawnChanceDistance.Count; ++i)
            {
                // Each threshold is multiplied once here, so checkSpawn compares distances against
                // the scaled values.
                m_spawnChanceDistance[i] *= 105f;
            }
        }

        m_rb = GetComponent<Rigidbody2D>();
        despawn();
    }

    void FixedUpdate()
    {
        if (null == m_passenger)
        {
            if (m_forcePickupTarget)
            {
                if (null != m_followTarget)
                {
                    Vector2 directionFromTarget = m_followTarget.position - transform.position;
                    // Velocity is the remaining gap divided by the remaining time, so the vehicle
                    // would arrive just as the timer reaches zero.
                    Vector2 calculatedVelocity = directionFromTarget / m_timeToPickUp;
                    m_rb.velocity = calculatedVelocity;

                    m_timeToPickUp -= Time.fixedDeltaTime;
                    if (m_timeToPickUp < 0f)
                    {
                        // Once the timer goes negative it is flipped to half its size and kept
                        // positive, so the division never uses a negative time; for example, -0.01
                        // becomes 0.005, and the homing velocity grows.
                        m_timeToPickUp *= -0.5f;
                    }
                }
            }
            else
            {
                if (null != m_followTarget)
                {
                    float dvt = m_followTarget.position.x - transform.position.x;
                    if (dvt < -m_distanceToDespawn || dvt > m_distanceToDespawn)
                    {
                        despawn();
                        return;
                    }
                }    

                float yValue = 0f;

                if (m_groundCollider.IsTouchingLayers(m_groundLayer.value))
                {
                    yValue = m_maxIdleSpeed;
                }
                else
                {
                    // Looks down from where the vehicle will be after this step, up to twice the
                    // hover height.
                    var ground = Physics2D.Raycast(m_rb.position + new Vector2(m_rb.velocity.x * Time.fixedDeltaTime, 0), Vector2.down, m_distanceFromGround * 2f, m_groundLayer.value);
                    if (ground.collider == null)
                    {
                        // No ground below: sink, unless the target is above.
                        yValue = -m_maxIdleSpeed;
                        if (null != m_followTarget)
                        {
                            if (m_followTarget.position.y > transform.position.y)
                            {
                                yValue = m_maxIdleSpeed;
                            }
                        }
                    }
                    else
                    {
                        // The vertical term is the gap to the hover height above the hit point
                        // plus the bob offset; for example, ground at y 2, height 10 and the
                        // vehicle at 9 give 3.
                        yValue = (ground.point.y + m_distanceFromGround - transform.position.y);

                        if (m_moveUp)
                        {
                            // The offset moves m_minIdleSpeed units per second and reverses at the
                            // amplitude; with 15 and 2, a full swing from -2 to 2 takes about 0.27
                            // s.
                            m_followTargetYOffset += m_minIdleSpeed * Time.fixedDeltaTime;
                            if (m_followTargetYOffset > m_amplitudeWhenIdle)
                            {
                                m_followTargetYOffset = m_amplitudeWhenIdle;
                                m_moveUp = false;
                            }
                        }
                        else
                        {
                            m_followTargetYOffset += m_minIdleSpeed * -Time.fixedDeltaTime;
                            if (m_followTargetYOffset < -m_amplitudeWhenIdle)
                            {
                                m_followTargetYOffset = -m_amplitudeWhenIdle;
                                m_moveUp = true;
                            }
                        }

                        yValue += m_followTargetYOffset;
                    }
                }

                float xValue = m_baseIdleSpeed;
                if (null != m_followTarget)
                {
                    // The horizontal term is the gap to the target clamped between min and max
                    // idle speed, so the push is never below m_minIdleSpeed; without a target it
                    // is the base speed.
                    xValue = m_followTarget.position.x - transform.position.x;
                    if (xValue > m_maxIdleSpeed)
                    {
                        xValue = m_maxIdleSpeed;
                    }

                    if (xValue < m_minIdleSpeed)
                    {
                        xValue = m_minIdleSpeed;
                    }
                }

                float speed = xValue;
                var vec = new Vector2(xValue, yValue);
                // Only the direction of the combined vector is kept, and its length becomes the
                // horizontal term; for example, (30, 3) gives a force of about 29.85 right and
                // 2.99 up, times mass.
                Vector2 dir = vec.normalized;

                var calculatedSpeed = dir * speed;
                m_rb.AddForce(calculatedSpeed * m_rb.mass);
                // Drag scales with the actual speed relative to the wanted speed, and is 1 when
                // they match.
                m_rb.drag = m_rb.velocity.magnitude / speed;
            }
        }
    }

    private float getMFASpawnChanceByIndex(int p_index)
    {
        if(p_index >= m_spawnChance.Count)
        {
            return 0f;
        }

        return m_spawnChance[p_index];
    }

    private float getMFASpawnChanceDistance(int p_index)
    {
        if(p_index >= m_spawnChanceDistance.Count)
        {
            return 0f;
        }

        return m_spawnChanceDistance[p_index];
    }

    /// <summary>
    /// Table lookup: distances at or below the first threshold give 0, distances past the last give
    /// the last chance, and any other distance gets the chance of the bracket below it. With
    /// thresholds 1050, 2100, 3150 and chances 10, 20, 30, a distance of 900 gives 0, 1500 gives
    /// 10, 2500 gives 20 and 4000 gives 30.
    /// </summary>
    private float getMFASpawnChanceByDistance(float p_distance)
    {
        if(m_spawnChance.Count == 0)
        {
            return 0f;
        }

        if(p_distance <= m_spawnChanceDistance[0])
        {
            return 0f;
        }

        if(p_distance > m_spawnChanceDistance[m_spawnChanceDistance.Count - 1])
        {
            return m_spawnChance[m_spawnChanceDistance.Count - 1];
        }

        for (int i = 1; i < m_spawnChanceDistance.Count; ++i)
        {
            if(p_distance <= m_spawnChanceDistance[i])
            {
                return m_spawnChance[i - 1];
            }
        }

        return 0f;
    }
}
