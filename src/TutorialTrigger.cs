using UnityEngine;

/// <summary>
/// Base of the tutorial's trigger zones. The first time the hero enters, onTriggerEnter runs; a
/// true result spends the trigger until reset.
/// </summary>
public class TutorialTrigger : MonoBehaviour
{
	private bool m_isSpent = false;

	protected virtual bool onTriggerEnter(Collider2D p_other)
	{
		return false;
	}

	public virtual void reset()
	{
		m_isSpent = false;
	}

	private void OnTriggerEnter2D(Collider2D p_other)
	{
		if (!m_isSpent && p_other.transform.root.tag == "Player")
		{
			m_isSpent = onTriggerEnter(p_other);
		}
	}
}
