/*
 * Exposes the PassengerCharacter that is linked to this collision object in the inspector.
 */
using UnityEngine;

public class PassengerCollision : MonoBehaviour
{
    [SerializeField]
    protected PassengerCharacter m_passengerController;

    public PassengerCharacter controller
    {
        get { return m_passengerController; }
    }
}
