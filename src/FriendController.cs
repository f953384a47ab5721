/*
 * Friend character that FriendManager places, hides and reuses; resetting it also restores its
 * driver and passenger ride state and triggers the animator reset.
 */
using UnityEngine;

public class FriendController : RunningCharacterController {
    public override void resetCharacter()
    {
        base.resetCharacter();

        DriverCharacter d = GetComponent<DriverCharacter>();
        if (null != d)
        {
            d.resetRides();
        }

        PassengerCharacter p = GetComponent<PassengerCharacter>();
        if (null != p)
        {
            p.resetColliders();
            p.resetRides();
        }

        m_animator.SetTrigger("Reset");
    }

    public void despawn()
    {
        disableRigidbody(true);
        stopRunning();
    }

    public void spawn(Vector3 p_position)
    {
        resetCharacter();
        transform.position = p_position;
        // Both the transform and the rigidbody are moved, so physics starts from the new position.
        GetComponent<Rigidbody2D>().MovePosition(p_position);
    }

    protected override void initialize()
    {
        base.initialize();

        enableRigidbody();
    }
}
