using UnityEngine;

/// <summary>
/// A speed pad: a runner touching it is boosted along the pad's right direction for a while.
/// </summary>
public class SpeedBoost : MonoBehaviour
{
	[SerializeField]
	private float m_amount = 20.0f;

	[SerializeField]
	private float m_duration = 3.0f;

	private void OnTriggerEnter2D(Collider2D p_other)
	{
		ISpeedBoostListener listener = p_other.GetComponent<ISpeedBoostListener>();
		if (null != listener)
		{
			listener.OnSpeedBoost(this, m_amount, m_duration);
		}
	}
}
