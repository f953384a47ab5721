/// <summary>
/// Lets code, not just the inspector, set which MainCharacterPassenger this collision object
/// reports.
/// </summary>
public class MainCharacterPassengerCollision : PassengerCollision
{
    public void setPassengerController(MainCharacterPassenger p_passenger)
    {
        m_passengerController = p_passenger;
    }
}
