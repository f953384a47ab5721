/// <summary>
/// Told by a pickup it touches.
/// </summary>
public interface IPickupsListener
{
	void OnCollisionWithPickups(Pickup p_pickups);
}
