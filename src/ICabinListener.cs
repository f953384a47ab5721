/// <summary>
/// Told when it enters a cabin door.
/// </summary>
public interface ICabinListener
{
	void OnEnterDoor();
}
