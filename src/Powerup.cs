/*
 * Base for timed or passive power-ups. activate starts a single use, and Update adds up active
 * time and calls deactivate once m_duration is reached, unless the power-up is passive. Pausing
 * halts both the update hooks and the timer. A use flag blocks reactivation until refresh or reset
 * clears it, and canActivate also refuses while any listed exclusive power-up is active.
 * Activation and deactivation fire Animator triggers and play or stop sound effects through
 * AudioManager when an instance exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class Powerup : MonoBehaviour
{
    #region Member Variables
    [Header("Basic Parameters")]
    [SerializeField] protected Animator m_animationEffect;

    [SerializeField] private bool m_isPassivePowerup;
    [SerializeField] private float m_duration;

    // SFXs
    [SerializeField] private Sfx m_activateSFX      = Sfx.NONE;
    [SerializeField] private bool m_sFXIsLooping  = true;
    [SerializeField] private Sfx m_deactivateSFX    = Sfx.NONE;

    // States
    private bool m_isActive;
    private bool m_isPaused;
    /// <summary>
    /// Set on activation and kept after deactivation; only refresh and reset clear it.
    /// </summary>
    private bool m_isUsed;

    // Counters
    private float m_activeTime;

    // Exclusive powerups
    [SerializeField] private List<Powerup> m_exclusivePowerups = new List<Powerup>();
    #endregion

    #region Properties
    public bool isPassivePowerup
    {
        get { return m_isPassivePowerup; }
    }

    public bool isActive
    {
        get { return m_isActive; }
    }

    public bool isUsed
    {
        // True only once a use has ended, meaning the power-up is used and no longer active.
        get { return m_isUsed && !m_isActive; }
    }

    public virtual bool canActivate
    {
        get
        {
            if (m_isUsed || m_isActive)
            {
                return false;
            }
            foreach (Powerup powerup in m_exclusivePowerups)
            {
                if (powerup.isActive)
                {
                    return false;
                }
            }
            return true;
        }
    }
    #endregion

    #region Public Methods
    public virtual void activate()
    {
        // activate does not check the exclusive list; callers go through canActivate for that.
        if (m_isUsed || m_isActive)
        {
            return;
        }
        m_isActive      = true;
        m_isUsed        = true;
        m_activeTime    = 0.0f;
        if (null != m_animationEffect)
        {
            m_animationEffect.SetTrigger("Activate");
        }

		if (AudioManager.getInstance() != null && m_activateSFX != Sfx.NONE)
		{
			AudioManager.getInstance().playSfx(m_activateSFX, m_sFXIsLooping);
		}
    }

    public virtual void deactivate()
    {
        m_isActive = false;
        if (null!= m_animationEffect)
        {
            m_animationEffect.SetTrigger("Deactivate");
        }

		if (AudioManager.getInstance() != null)
		{
			if (m_deactivateSFX != Sfx.NONE)
			{
				AudioManager.getInstance().playSfx(m_deactivateSFX);
			}

			// The activation sound may have been started looping, so it is stopped here explicitly
			// if it is still playing.
			if (m_activateSFX != Sfx.NONE && AudioManager.getInstance().isSfxPlaying(m_activateSFX))
			{
				AudioManager.getInstance().stopSfx(m_activateSFX);
			}
		}
    }

    public virtual void pause()
    {
        m_isPaused = true;
    }

    public virtual void unpause()
    {
        m_isPaused = false;
    }

    public virtual void refresh()
    {
        m_isUsed = false;
        if (!m_isActive)
        {
            // Active time is kept while the power-up is active, so refreshing mid-use does not
            // restart its timer.
            m_activeTime = 0.0f;
        }
    }

    public virtual void reset()
    {
        m_isActive  = false;
        m_isPaused  = false;
        m_isUsed    = false;
    }

    public virtual void onContinue()
    {

    }

    public virtual void initialize()
    {

    }
    #endregion

    #region Protected Methods
    protected virtual void onUpdate()
    {

    }

    protected virtual void onFixedUpdate()
    {

    }
	#endregion

	#region MonoBehaviour
	private void Update()
    {
		if (m_isActive && !m_isPaused)
		{
			onUpdate();
			if (!m_isPassivePowerup)
			{
				m_activeTime += Time.deltaTime;
				// With m_duration 5, deactivate runs on the first unpaused frame where the
				// accumulated deltaTime reaches 5.
				if (m_activeTime >= m_duration)
				{
					deactivate();
				}
			}
		}
	}

	private void FixedUpdate()
    {
        if (m_isActive && !m_isPaused)
        {
            onFixedUpdate();
        }
    }
    #endregion
}
