/*
 * Places one pickup stand at a parent's position and returns it to an idle, hidden state once that
 * parent is gone and its waiting character was either never picked up or is set to despawn; the
 * pool reads isInUse to decide which stands it may reuse.
 */
using UnityEngine;

public class PickupStand : MonoBehaviour {
	[SerializeField]
	private Vector2 m_spawnOffset = Vector2.zero;
	[SerializeField]
	private PickupCharacter m_waitingCharacter;
	[SerializeField]
	private Transform m_waitingCharacterNode;

	private Transform m_parentObject;
	private bool m_isInUse;

	public bool isInUse {
		get {
			return m_isInUse;
		}
	}

	public void spawn(Transform p_parent, Vector3 p_position) {
		m_isInUse = true;
		m_parentObject = p_parent;
		// Only the x and y of the offset move the stand.
		transform.position = p_position + (Vector3)m_spawnOffset;
		gameObject.SetActive(true);
	}

	public void reset() {
		m_isInUse = false;
		m_waitingCharacter.transform.parent = m_waitingCharacterNode;
		m_waitingCharacter.transform.localPosition = Vector3.zero;
		m_waitingCharacter.reset();
		gameObject.SetActive(false);
	}

	public void teleport(Vector3 p_offset) {
		transform.position += p_offset;
		if (m_waitingCharacter.isPickedUp) {
			m_waitingCharacter.teleport(p_offset);
		}
	}

	// Use this for initialization
	private void Start () {
		
	}
	
	// Update is called once per frame
	private void Update () {
		// A destroyed Unity object compares equal to null, so this fires once the parent passed to
		// spawn has been destroyed.
		if (m_isInUse && null == m_parentObject) {
			if (!m_waitingCharacter.isPickedUp || m_waitingCharacter.willDespawn) {
				reset();
			}
		}
	}
}
