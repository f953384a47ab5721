using UnityEngine;

/// <summary>
/// Something on the slope that trips a runner touching its trigger. The runner falls along the
/// obstacle's up direction.
/// </summary>
public class Obstacle : MonoBehaviour
{
	private void OnTriggerEnter2D(Collider2D p_other)
	{
		IObstacleListener listener = p_other.GetComponent<IObstacleListener>();
		if (null != listener)
		{
			listener.OnCollisionWithObstacle(this);
		}
	}
}
