/// <summary>
/// Told by a flying vehicle that touches it.
/// </summary>
public interface IFlyingVehicleListener
{
	void onCollisionWithFlyingVehicle(FlyingVehicle p_vehicle);
}
