/*
 * Handles trigger contacts between vehicle characters and decides who rides with whom.
 * OnTriggerEnter2D accepts only colliders on the mask's layers that have a parent transform. It
 * resolves the other side to a DriverCharacter, either directly, through a seated passenger's
 * driver, or through a passenger's own driver component, and passes it to checkPriority. A
 * stronger other driver takes this character aboard, and a weaker one loses its passengers to this
 * driver. Between equal drivers, boarding is preferred while seats exist. A passenger with no
 * driver of either kind is seated directly.
 */
using UnityEngine;

public class DriverCollision : MonoBehaviour {
    [SerializeField]
    private DriverCharacter m_controller = null;
    public DriverCharacter controller
    {
        get
        {
            return m_controller;
        }
    }

    [SerializeField]
    private LayerMask m_collidableLayer = 0;

    /// <summary>
    /// This character's own passenger side, looked up in Start; it is null when the controlling
    /// driver's object has no PassengerCharacter, and then this character never boards anyone.
    /// </summary>
    private PassengerCharacter m_passengerController = null;

    void checkPriority(DriverCharacter p_otherDriver) {
        int driverPriority = p_otherDriver.priority;
        int carPriority = m_controller.priority;
        if (driverPriority > carPriority) {
            // The other driver wins: this character boards it, provided the other has seats and
            // this character can ride.
            if (p_otherDriver.hasAvailableSeats && null != m_passengerController && m_passengerController.canRide) {
                p_otherDriver.attachCharacter(m_passengerController);
            }
        }
        else if (driverPriority == carPriority) {
            if (p_otherDriver.hasAvailableSeats) {
                if (null != m_passengerController && m_passengerController.canRide) {
                    p_otherDriver.attachCharacter(m_passengerController);
                }
            }
            else if (m_controller.hasAvailableSeats) {
                if (!p_otherDriver.protectPassengers) {
                    // detachAll also returns the other driver's own PassengerCharacter, so the
                    // other driver can end up seated here; anyone left over when seats run out
                    // stays detached.
                    var passengers = p_otherDriver.detachAll();
                    if (null != passengers) {
                        for (int i = 0; i < passengers.Count && m_controller.hasAvailableSeats; ++i) {
                            var attachP = passengers[i];
                            m_controller.attachCharacter(attachP);
                        }
                    }
                }
            }
        }
        else {
            if (m_controller.hasAvailableSeats) {
                if (!p_otherDriver.protectPassengers) {
                    var passengers = p_otherDriver.detachAll();
                    if (null != passengers) {
                        for (int i = 0; i < passengers.Count && m_controller.hasAvailableSeats; ++i) {
                            var attachP = passengers[i];
                            m_controller.attachCharacter(attachP);
                        }
                    }
                }
            }
        }
    }

    void OnTriggerEnter2D(Collider2D p_collider) {
        if (null == m_controller) {
            return;
        }

        // Turns the layer index into a single bit to test against the mask; for example, layer 9
        // gives 512.
        int otherLayer = 1 << p_collider.gameObject.layer;
        if((otherLayer & m_collidableLayer.value) != 0 &&
            null != p_collider.transform.parent) {
            var driverController = p_collider.GetComponent<DriverCollision>();
            if (null != driverController) {
                // Contact between two colliders of the same driver is ignored.
                if(driverController.controller == m_controller) {
                    return;
                }

                checkPriority(driverController.controller);
            }
            else {
                var passengerController = p_collider.GetComponent<PassengerCollision>();
                if (null != passengerController) {
                    if(passengerController.controller == m_passengerController) {
                        return;
                    }

                    //passengers with parent driver
                    var pDriver = passengerController.controller.driver;
                    if (null != pDriver) {
                        checkPriority(pDriver);
                    }
                    else {
                        //passenger with own driver
                        var passengerDriver = passengerController.controller.GetComponent<DriverCharacter>();
                        if (null != passengerDriver) {
                            checkPriority(passengerDriver);
                        }
                        else {
                            if (m_controller.hasAvailableSeats && passengerController.controller.canRide) {
                                m_controller.attachCharacter(passengerController.controller);
                            }
                        }
                    }
                }
            }           
        }
    }

    private void Start() {
        if (null != m_controller) {
            m_passengerController = m_controller.GetComponent<PassengerCharacter>();
        }
    }
}
