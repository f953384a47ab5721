/*
 * Links the main character to the passenger system. Attaching to a driver hands physics control to
 * that driver through MainCharacterController.setDriverController, and detaching takes it back and
 * restarts running. It refuses rides while on the flying vehicle or stumbled, and its animator
 * comes from the loaded costume.
 */
using UnityEngine;

public class MainCharacterPassenger : PassengerCharacter
{
    private MainCharacterController m_mcController;

    public override bool canRide
    {
        get
        {
            if (m_mcController.isMfa || m_mcController.hasStumbled)
            {
                return false;
            }
            else
            {
                return m_driver == null;
            }
        }
    }

    public void setCostume(Costume p_costume)
    {
        m_animator = p_costume.animator;
    }

    public override void onAttach(DriverCharacter p_driver)
    {
        // First set our animation parameter
        m_animator.SetInteger("Friend", (int)p_driver.id);

        RunningCharacterController driver = p_driver.GetComponent<RunningCharacterController>();
        m_mcController.setDriverController(driver);

        base.onAttach(p_driver);
    }

    public override void onDetach()
    {
        setCollidersEnabled(true);
        m_animator.SetInteger("Friend", (int)Constants.CharacterIds.CHARID_NONE);

        m_mcController.resetDriverController();
        m_mcController.startRunning();

        // Fetched before base.onDetach clears m_driver and detached afterward, so a driver that is
        // itself a passenger is released too.
        PassengerCharacter driverPassenger = m_driver.GetComponent<PassengerCharacter>();

        base.onDetach();

        if (null != driverPassenger)
        {
            driverPassenger.onDetach();
        }
    }

    protected override void initialize()
    {
        base.initialize();
        m_mcController = GetComponent<MainCharacterController>();
    }
}
