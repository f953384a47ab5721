/*
 * Power-up that protects the character's landings. While active, triggerSafeLanding bounces the
 * character along a given up vector and deactivates after m_maxUses bounces. refresh restores it
 * by clearing the use flag and activating again, which also resets the bounce count.
 */
using UnityEngine;

public class SafeLanding : Powerup
{
    [SerializeField] private RunningCharacterController m_affectedCharacter;
    [SerializeField] private float m_bounceDistance = 5.0f;
    [SerializeField] private int m_maxUses = 2;

    private int m_timesTriggered = 0;

    public override void activate()
    {
        base.activate();
        m_timesTriggered = 0;
        m_affectedCharacter.setProtectLandings(true);
    }

    public override void deactivate()
    {
        base.deactivate();
        m_affectedCharacter.setProtectLandings(false);
    }

    public override void refresh()
    {
        base.refresh();
        activate();
    }

    public void triggerSafeLanding(RunningCharacterController p_affectedCharacter, Vector3 p_upVector)
    {
        if(!isActive)
        {
            return;
        }

		if (null != m_animationEffect)
		{
			// With an animator assigned, a bounce happens only while it is in the "Hidden" state;
			// a landing in any other state is ignored.
			if(!m_animationEffect.GetCurrentAnimatorStateInfo(0).IsName("Hidden"))
			{
				return;
			}

			m_animationEffect.SetTrigger("Show");

			AudioManager.getInstance().playSfx(Sfx.SE_SAFE_LANDING);
		}

		transform.parent            = null;
        transform.position          = p_affectedCharacter.transform.position + p_affectedCharacter.bottomPosition;
        transform.up                = p_upVector;
        p_affectedCharacter.transform.up = p_upVector;

        p_affectedCharacter.jump(m_bounceDistance, false);

        ++m_timesTriggered;
        // With the default m_maxUses of 2, the second bounce deactivates the power-up.
        if(m_timesTriggered >= m_maxUses)
        {
            deactivate();
        }
	}
}
