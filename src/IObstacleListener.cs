/// <summary>
/// Told by an obstacle it runs into.
/// </summary>
public interface IObstacleListener
{
	void OnCollisionWithObstacle(Obstacle p_obstacle);
}
