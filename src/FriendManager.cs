/*
 * Pools one friend character per prefab slot, and each slot index doubles as that friend's
 * CharacterIds value. Update raises canSpawn every m_spawnTime seconds while below the onscreen
 * cap, and hides friends that stray too far from the reference point. Callers read canSpawn, then
 * use selectFriend and spawnFriend, and each spawnFriend call clears the flag. Weights favour
 * friends not spawned recently. Hidden friends are parked under this object for reuse.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendManager : MonoBehaviour {
    [Header("Spawn Settings")]
    [SerializeField]
    private int m_maxFriendsOnscreen = 3;
    [SerializeField]
    private float m_spawnTime = 5f;
    [SerializeField]
    private Vector2 m_spawnOffset = new Vector2(50f, 0f);

    private bool m_canSpawn = false;

    [Header("Despawn Settings")]
    [SerializeField]
    private float m_distanceForDespawn = 75f;

    [Header("Friend Prefabs")]
    [SerializeField]
    private List<FriendController> m_friendPrefabs = new List<FriendController>();

    /// <summary>
    /// Entries stay null until first spawned; each is then instantiated once and reused.
    /// </summary>
    private List<FriendController> m_friends = null;

    private List<int> m_spawnChance = new List<int>();

    private float m_spawnTimer = 0f;

    private int m_activeFriends = 0;

    private bool m_spawnTimerEnabled = true;

    private Transform m_referencePoint = null;

    #region Properties

    public int activeFriends
    {
        get
        {
            return m_activeFriends;
        }
    }

    public bool canSpawn
    {
        get
        {
            return m_canSpawn;
        }
    }

    public Vector2 preferredSpawnPoint
    {
        get
        {
            return (Vector2)m_referencePoint.position + m_spawnOffset;
        }
    }

    #endregion

    public void setReferencePoint(Transform p_transform)
    {
        m_referencePoint = p_transform;
    }

    public void setSpawnTimerEnabled(bool m_enabled)
    {
        m_spawnTimerEnabled = m_enabled;
    }

    public Constants.CharacterIds selectFriend()
    {
        // Chance weights start at count each; dropSpawnChance sets one weight to 1 and raises every
        // other weight by 1, so the total is summed each time.
        int totalChance = 0;
        for(int i = 0; i < m_friends.Count; ++i)
        {
            totalChance += m_spawnChance[i];
        }
        // For example, three friends with weights 1, 4, 4 give a roll of 0..8: 0 picks id 0, 1 to
        // 4 pick id 1, and 5 to 8 pick id 2. With no friends the roll is 0 and CHARID_NONE is
        // returned.
        int chance = UnityEngine.Random.Range(0, totalChance);
        for(int i = 0; i < m_friends.Count; ++i)
        {
            if(chance < m_spawnChance[i])
            {
                return (Constants.CharacterIds)i;
            }
            chance -= m_spawnChance[i];
        }

        return Constants.CharacterIds.CHARID_NONE;
    }

    public FriendController spawnFriend(Constants.CharacterIds p_id, Vector3 p_position)
    {
        // Cleared on every call, even one that spawns nothing.
        m_canSpawn = false;

        int idx = (int)p_id;
        //if the friend is not ready
        if (null == m_friends[idx])
        {
            //if no prefab has been assigned to the friend
            if (null == m_friendPrefabs[idx])
            {
                return null;
            }

            dropSpawnChance(idx);
            GameObject clone = Object.Instantiate(m_friendPrefabs[idx].gameObject);
            m_friends[idx] = clone.GetComponent<FriendController>();
            // Subtracting bottomPosition puts the character's bottom at the requested point.
            m_friends[idx].spawn(p_position - m_friends[idx].bottomPosition);

            m_activeFriends++;

            return m_friends[idx];
        }
        else
        {
            // A friend that is already visible is not spawned again, and null is returned.
            if (!m_friends[idx].gameObject.activeSelf)
            {
                dropSpawnChance(idx);

                // Unparented from the pool so it moves freely again.
                m_friends[idx].transform.parent = null;
                m_friends[idx].gameObject.SetActive(true);
                m_friends[idx].spawn(p_position - m_friends[idx].bottomPosition);

                m_activeFriends++;

                return m_friends[idx];
            }
        }

        return null;
    }

    public void teleport(Vector3 p_offset)
    {
        foreach (FriendController friend in m_friends)
        {
            if (null != friend && friend.gameObject.activeSelf)
            {
                var passengerController = friend.GetComponent<PassengerCharacter>();
                // Friends seated with a driver are skipped, since attachCharacter parents them
                // under a seat and they move with it.
                if(null != passengerController && null == passengerController.driver)
                {
                    friend.teleport(p_offset);
                }
            }
        }
    }

    void Start() {
        int count = m_friendPrefabs.Count;
        m_friends = new List<FriendController>();

        m_spawnChance = new List<int>();

        for (int i = 0; i < count; ++i)
        {
            m_friends.Add(null);
            m_spawnChance.Add(count);
        }

        m_activeFriends = 0;
    }

    void Update() {
        if(null == m_referencePoint)
        {
            return;
        }

        if(m_spawnTimerEnabled)
        {
            m_spawnTimer += Time.deltaTime;
            if(m_spawnTimer >= m_spawnTime)
            {
                // The timer restarts even when the cap is full, so a spawn can wait up to another
                // full interval after a slot frees.
                m_spawnTimer = 0f;
                if(m_activeFriends < m_maxFriendsOnscreen)
                {
                    m_canSpawn = true;
                }
            }
        }

        if(m_activeFriends > 0)
        {
            float xValue = m_referencePoint.position.x;
            // Friends more than m_distanceForDespawn from the reference x, on either side, are
            // hidden.
            checkForDespawn(xValue - m_distanceForDespawn, xValue + m_distanceForDespawn);
        }
    }

    void OnDestroy()
    {
        foreach (FriendController friend in m_friends)
        {
            if (null != friend)
            {
                // Destroys pooled and visible friends alike, wherever they are parented.
                UnityEngine.Object.Destroy(friend.gameObject);
            }
        }

        m_friends.Clear();
    }

    void checkForDespawn(float p_minX, float p_maxX)
    {
        int count = m_friends.Count;
        for (int i = 0; i < count; ++i)
        {
            if (null != m_friends[i] && m_friends[i].gameObject.activeSelf)
            {
                float xValue = m_friends[i].GetComponent<Rigidbody2D>().position.x;
                if (xValue < p_minX || xValue > p_maxX)
                {
                    despawnFriend((Constants.CharacterIds)i);
                }
            }
        }
    }

    void despawnFriend(Constants.CharacterIds p_id)
    {
        int idx = (int)p_id;
        if (m_friends[idx].gameObject.activeSelf)
        {
            m_friends[idx].despawn();

            // Parked under this manager while hidden, ready for spawnFriend to reuse.
            m_friends[idx].transform.parent = transform;
            m_friends[idx].gameObject.SetActive(false);

            m_activeFriends--;
        }
    }

    /// <summary>
    /// For example, weights 3, 3, 3 become 1, 4, 4 after friend 0 spawns.
    /// </summary>
    void dropSpawnChance(int p_idx)
    {
        for(int i = 0; i < m_friends.Count; ++i)
        {
            if(i == p_idx)
            {
                m_spawnChance[i] = 1;
            }
            else
            {
                m_spawnChance[i]++;
            }
        }
    }
}
