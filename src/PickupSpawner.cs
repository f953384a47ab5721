using UnityEngine;

/// <summary>
/// A pickup slot on a terrain block. Spawning shows its pickup, resetting hides it. An unforced
/// spawn rolls m_spawnChance percent, so gift and boost slots (chance 0) show only when the
/// terrain's own roll forces them.
/// </summary>
public class PickupSpawner : MonoBehaviour
{
	[SerializeField]
	private Constants.PickupsId m_type = Constants.PickupsId.COIN;

	[SerializeField]
	private GameObject m_pickup;

	[SerializeField]
	private float m_spawnChance = 100.0f;

	public Constants.PickupsId type
	{
		get { return m_type; }
	}

	/// <summary>
	/// A slot whose pickup object is gone can show nothing more.
	/// </summary>
	public bool flaggedForDeletion
	{
		get { return null == m_pickup; }
	}

	public void resetPickup()
	{
		m_pickup.SetActive(false);

		Pickup pickup = m_pickup.GetComponent<Pickup>();
		if (null != pickup)
		{
			pickup.type = m_type;
		}
	}

	public bool spawnPickup(bool p_force)
	{
		if (!p_force && Random.Range(0.0f, 100.0f) >= m_spawnChance)
		{
			return false;
		}

		// A magnet may have pulled the pickup away from the slot.
		m_pickup.transform.parent = transform;
		m_pickup.transform.localPosition = Vector3.zero;
		m_pickup.SetActive(true);
		return true;
	}

	/// <summary>
	/// Spawns another kind of pickup in this slot; the trophy uses the gift slot.
	/// </summary>
	public bool spawnPickup(Constants.PickupsId p_type, bool p_force)
	{
		m_pickup.GetComponent<Pickup>().type = p_type;
		return spawnPickup(p_force);
	}
}
