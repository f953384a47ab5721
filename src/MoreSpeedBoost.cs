/*
 * Powerup subclass that only forwards activate and deactivate to the base class.
 */
using UnityEngine;

public class MoreSpeedBoost : Powerup
{
	public override void activate()
	{
		base.activate();
	}

	public override void deactivate()
	{
		base.deactivate();
	}
}
