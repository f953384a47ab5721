/*
 * Routes the running character's collision events to its controller: obstacles, landslides and
 * steep ground hits make it stumble or drop passengers, flying vehicles take a passenger aboard,
 * speed pads boost along their right axis, and trigger tags advance theme transitions. The
 * controller must be set, in the inspector or by setController, before any listener call, since
 * only OnCollisionEnter2D checks for it. Holder and driver components are looked up on every
 * event, so their presence picks the branch.
 */
using UnityEngine;

public class RunningCharacterCollision : MonoBehaviour, 
										 IFlyingVehicleListener,
										 ILandslideListener, 
	                                     IObstacleListener,
	                                     ICabinListener, 
	                                     IPickupsListener,
	                                     ISpeedBoostListener
{	
	[SerializeField]
	private LayerMask m_groundLayer = (LayerMask)0;
	[SerializeField]
	protected RunningCharacterController m_controller;

	public void setController(RunningCharacterController p_controller) {
		m_controller = p_controller;
	}

	public void setGroundLayer(LayerMask p_mask) {
		m_groundLayer = p_mask;
	}

	/// <summary>
	/// While obstacles count (no flag and no running boost), passengers are dropped unless a driver
	/// protects them; a driver then detaches its character, otherwise the controller stumbles along
	/// the obstacle's up axis.
	/// </summary>
	public void OnCollisionWithObstacle(Obstacle p_obstacle) {
		if (!m_controller.ignoreObstacles) {
			DriverCharacter driverCharacter = m_controller.GetComponent<DriverCharacter>();
			PickupCharacterHolder comp = GetComponent<PickupCharacterHolder>();
			if (null != comp) {
				if (null == driverCharacter || !driverCharacter.protectPassengers) {
					comp.detachAllPickupCharacters();
				}
			}
			if (null != driverCharacter) {
				driverCharacter.detachCharacter();
			}
			else {
				m_controller.stumble(p_obstacle.transform.up);
			}
		}
	}

	public void OnEnterDoor() {
	}

	public void OnCollisionWithPickups(Pickup p_pickups) {
	}

	public void OnSpeedBoost(SpeedBoost p_speedBoost, float p_speedBoostAmount, float p_duration) {
		m_controller.activateDirectionalSpeedBoost(p_speedBoost.transform.right, p_speedBoostAmount, p_duration);
    }

	/* Called by the flying vehicle when you touch this character */
	public void onCollisionWithFlyingVehicle(FlyingVehicle p_vehicle) {
		// The passenger is searched on the controller and, only when a driver is present, in its
		// children too; the driver lets go of everything before the passenger boards for the
		// vehicle's duration.
		FlyingVehiclePassenger passenger = m_controller.GetComponent<FlyingVehiclePassenger>();
		DriverCharacter driver = m_controller.GetComponent<DriverCharacter>();
		if (null != driver) {
            if (null == passenger)
            {
                passenger = m_controller.GetComponentInChildren<FlyingVehiclePassenger>();
            }
			if (null != passenger) {
				driver.detachAll();
			}
		}
		if (null != passenger) {
			passenger.rideFlyingVehicle(p_vehicle, p_vehicle.duration);
		}
	}

	public void OnTouchLandslide(Collider2D p_collider) {
		PickupCharacterHolder comp = GetComponent<PickupCharacterHolder>(); 
		if (null != comp) {
			comp.detachAllPickupCharacters();
		}

		m_controller.onTouchLandslide();
	}

	private void OnTriggerEnter2D (Collider2D p_col) {
		// Both checks test the root object's tag, so only a character under a Player-tagged
		// hierarchy drives theme changes.
		if (gameObject.transform.root.tag == "Player" && p_col.tag == "TransitionTrigger")
		{
			GameHandler.instance.triggerChangeTheme();
		}

		if (gameObject.transform.root.tag == "Player" && p_col.tag == "ComicStrip")
		{
			GameHandler.instance.finalizeTransition();
		}
	}

	private void OnCollisionEnter2D(Collision2D p_collision) {
		if (null == m_controller) {
			return;
		}
		int colLayer = p_collision.gameObject.layer;
		// Shifts 1 by the hit object's layer and tests it against the mask; for layer 8 that is
		// 256, so the hit is ignored unless bit 8 of m_groundLayer is set.
		if ((1 << colLayer & m_groundLayer.value) == 0) {
			return;
		}

		int contactCount = p_collision.contacts.Length;
		/* just gotta do some caculation to make sure we're getting the actual right normal here, or
		 * add/subtract good enough to make the character keep running */
		Vector2 contactPoint = p_collision.contacts[0].point;

		/* @note we check the distance/angle here because if you trigger a coroutine through
		 * safelanding, it will constantly cause a collision with the ground. 
		 */
		if (contactCount > 1) {
			ContactPoint2D leftMostPoint = p_collision.contacts[0];
			ContactPoint2D rightMostPoint = p_collision.contacts[0];

			foreach (ContactPoint2D cp in p_collision.contacts) {
				if (cp.point.x < leftMostPoint.point.x) {
					leftMostPoint = cp;
				}
				if (cp.point.x > rightMostPoint.point.x) {
					rightMostPoint = cp;
				}
			}

			// The midpoint of the leftmost and rightmost contacts is used, e.g. contacts at x = 1
			// and x = 3 give x = 2, with y averaged the same way.
			contactPoint = (rightMostPoint.point + leftMostPoint.point) / 2.0f;
		}

		/* the normal vector of a edge is only perfect when it is straight, however i've decided to let this slide */
		Vector2 collisionVector = contactPoint - (Vector2)transform.position;
		// The ray runs twice as far as the contact lies from the origin, so it still reaches the
		// surface and returns its normal.
		RaycastHit2D rayHit = Physics2D.Raycast(transform.position, collisionVector, collisionVector.magnitude * 2.0f, m_groundLayer.value);
		if (null == rayHit.collider) {
			return;
		}
        float hitSlope = Vector2.Angle(transform.up, rayHit.normal);

		// The slope is the angle between the character's up and the surface normal: with the
		// controller's default threshold of 75, a normal 80 degrees off counts as a crash, while
		// 30 degrees is an ordinary ground hit.
		if (hitSlope > m_controller.stumbleThreshold) {
			PowerupHandler pwrup = PowerupHandler.instance;
			// With landing protection and a powerup handler present, spin is damped and the
			// safe-landing powerup takes over instead of a crash.
			if (null != pwrup && m_controller.protectLandings) {
				/* stop rotation */
				m_controller.onGroundHit(rayHit.normal);
				((SafeLanding)pwrup[Constants.PowerupIds.PWRUP_SAFELANDING]).triggerSafeLanding(m_controller, rayHit.normal);
			}
			else {
				DriverCharacter driverCharacter = m_controller.GetComponent<DriverCharacter>();
				if (null != driverCharacter) {
					PickupCharacterHolder comp = GetComponent<PickupCharacterHolder>();
					if (null != comp) {
						comp.detachAllPickupCharacters();
					}
					driverCharacter.detachAll();
                    // After letting everything go, the driver is stood upright along the surface
                    // normal.
                    m_controller.transform.up = rayHit.normal;
				}
				else {
					m_controller.stumble(rayHit.normal);
					if (m_controller.hasStumbled) {
						PickupCharacterHolder comp = GetComponent<PickupCharacterHolder>();
						if (null != comp) {
							comp.detachAllPickupCharacters();
						}
					}
				}
			}
		}
		else {
			m_controller.onGroundHit(rayHit.normal);
		}
	}
}
