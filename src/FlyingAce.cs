using UnityEngine;

/// <summary>
/// Calls the flying vehicle: it appears by the hero if it is not out yet and flies to the hero
/// within m_timeToPickup seconds. It cannot be called while the hero is already flying.
/// </summary>
public class FlyingAce : Powerup
{
	[SerializeField] private FlyingVehicle m_flyingVehicle;
	[SerializeField] private FlyingVehiclePassenger m_affectedCharacter;
	[SerializeField] private float m_timeToPickup = 1.0f;

	public override bool canActivate
	{
		get { return base.canActivate && !m_affectedCharacter.isRiding; }
	}

	public override void activate()
	{
		base.activate();
		if (!m_flyingVehicle.isActive)
		{
			m_flyingVehicle.spawn(m_affectedCharacter.transform.position);
		}
		m_flyingVehicle.forceFollowPassenger(m_affectedCharacter, m_timeToPickup);
	}
}
