/*
 * Power-up that makes the character ignore obstacles while active. Without an assigned character,
 * neither activation nor deactivation does anything, including the base bookkeeping.
 */
using UnityEngine;

public class SafetyBlanket : Powerup
{
    [SerializeField] private RunningCharacterController m_affectedCharacter;

    public override void activate()
    {
        if (null != m_affectedCharacter)
        {
            base.activate();
            m_affectedCharacter.setIgnoreObstacles(true);
        }
	}

    public override void deactivate()
    {
        if (null != m_affectedCharacter)
        {
            base.deactivate();
            m_affectedCharacter.setIgnoreObstacles(false);
        }
	}
}
