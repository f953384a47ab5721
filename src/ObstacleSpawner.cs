using UnityEngine;

/// <summary>
/// An obstacle slot on a terrain block. Each spawn rolls m_spawnChance percent to show the
/// obstacle; a reset hides it.
/// </summary>
public class ObstacleSpawner : MonoBehaviour
{
	[SerializeField]
	private Constants.ObstaclesId m_type = Constants.ObstaclesId.MOUND;

	[SerializeField]
	private GameObject m_obstacle;

	[SerializeField]
	private float m_spawnChance = 50.0f;

	public Constants.ObstaclesId type
	{
		get { return m_type; }
	}

	public void resetObstacle()
	{
		m_obstacle.SetActive(false);
	}

	public bool spawnObstacle()
	{
		if (Random.Range(0.0f, 100.0f) >= m_spawnChance)
		{
			return false;
		}

		m_obstacle.SetActive(true);
		return true;
	}
}
