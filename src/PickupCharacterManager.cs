/*
 * Pools pickup stands made from one prefab and hands out an idle one on request, creating a new
 * stand only when every pooled stand is counted active, with at most m_maxSpawned active at once.
 * Stands free themselves through their own isInUse flag, and Update recounts the active ones each
 * frame, so a freed stand opens a slot again.
 */
using System.Collections.Generic;
using UnityEngine;

public class PickupCharacterManager : MonoBehaviour {
	[SerializeField]
	private PickupStand m_standPrefab;
	private List<PickupStand> m_stands;

	private int m_currentActiveStands;
	[SerializeField]
	private int m_maxSpawned = 3;

	public void spawnPickupStand(Transform p_parent, Vector3 p_position) {
		if (m_currentActiveStands >= m_maxSpawned) {
			return;
		}

		/* spawn a new instance if need be */
		if (m_currentActiveStands >= m_stands.Count) {
			GameObject standObj = GameObject.Instantiate(m_standPrefab.gameObject);
			PickupStand newStand = standObj.GetComponent<PickupStand>();
			m_stands.Add(newStand);
		}

		/* get the first unused pickup stand */
		PickupStand availableStand = m_stands[0];
		// Walks from index 0 until it finds a stand whose isInUse is false; if every stand is busy
		// the last one is left here and the check below skips spawning.
		for (int i = 1; i < m_stands.Count && availableStand.isInUse; i++) {
			availableStand = m_stands[i];
		}

		if (!availableStand.isInUse) {
			availableStand.spawn(p_parent, p_position);
			m_currentActiveStands++;
		}
	}

	public void teleport(Vector3 p_offset) {
		foreach (PickupStand stand in m_stands) {
			if (stand.isInUse) {
				stand.teleport(p_offset);
			}
		}
	}

	// Use this for initialization
	private void Start () {
		m_stands = new List<PickupStand>();
	}
	
	// Update is called once per frame
	private void Update () {
		// Recounted from the flags rather than decremented, so stands that reset themselves are
		// picked up without notifying the manager.
		m_currentActiveStands = 0;
		foreach (PickupStand stand in m_stands) {
			if (stand.isInUse) {
				m_currentActiveStands++;
			}
		}
	}
	
	private void OnDestroy() {
		foreach (PickupStand stand in m_stands) {
			if (null != stand) {
				GameObject.Destroy(stand.gameObject);
			}
		}
		m_stands.Clear();
	}
}
