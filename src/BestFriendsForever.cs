using UnityEngine;

/// <summary>
/// While active no one is knocked off: neither the companions trailing the hero nor the hero from
/// the friend it rides, nor that friend's companions. A friend boarded during the powerup is
/// protected from then on.
/// </summary>
public class BestFriendsForever : Powerup
{
	[SerializeField] private PassengerCharacter m_affectedCharacter;

	private DriverCharacter m_driver;

	public override void activate()
	{
		base.activate();
		m_driver = m_affectedCharacter.driver;
		setProtectPassengers(true);
	}

	public override void deactivate()
	{
		base.deactivate();
		setProtectPassengers(false);
		m_driver = null;
	}

	protected override void onUpdate()
	{
		if (m_affectedCharacter.driver != m_driver)
		{
			setProtectPassengers(false);
			m_driver = m_affectedCharacter.driver;
			setProtectPassengers(true);
		}
	}

	private void setProtectPassengers(bool p_flag)
	{
		m_affectedCharacter.GetComponent<PickupCharacterHolder>().setProtectPassengers(p_flag);
		if (null != m_driver)
		{
			m_driver.setProtectPassengers(p_flag);
			m_driver.GetComponent<PickupCharacterHolder>().setProtectPassengers(p_flag);
		}
	}
}
