/*
 * Single-instance handler that maps power-up ids onto m_powerups by their integer value and drives
 * a row of buttons for them. setPowerups must run before Update does anything. It keeps the
 * equipped ids, enables and initializes each power-up, activates passive ones at once and drops
 * them from the activatable list, binds the rest to buttons in order, and hides any unused
 * buttons. Update then shows each button while its power-up is unused and makes it clickable only
 * when canActivate allows. Later copies disable themselves in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PowerupHandler : MonoBehaviour
{
    #region Member Variables
    // Used powerups
    [SerializeField] private List<Powerup> m_powerups = new List<Powerup>();
	[SerializeField] private List<ChangingButton> m_powerupButtons = new List<ChangingButton>();
    private List<Constants.PowerupIds> m_equippedPowerups;
    private List<Constants.PowerupIds> m_activateablePowerups;

    private bool m_initialized = false;

    private static PowerupHandler s_instance = null;
    #endregion

    #region Properties
    public static PowerupHandler instance
    {
        get { return s_instance; }
    }

    /// <summary>
    /// Returns a power-up only if its id was equipped; ids whose slot in m_powerups is null are
    /// dropped from the equipped list during setPowerups.
    /// </summary>
    public Powerup this[Constants.PowerupIds type]
    {
        get
        {
            // Only return used powerup
            if (m_equippedPowerups.IndexOf(type) == -1)
            {
                return null;
            }
            return m_powerups[(int)type];
        }
    }

    public bool hasPowerupsEquipped
    {
        get { return m_equippedPowerups.Count > 0; }
    }
    #endregion

    #region Public Methods
    public void setPowerups(Constants.PowerupIds[] p_equippedPowerups)
    {
        m_equippedPowerups      = new List<Constants.PowerupIds>(p_equippedPowerups);
        // m_equippedPowerups stays the full equipped set apart from null slots. Passive and
        // missing entries are removed from m_activateablePowerups so that its positions line up
        // with button indices.
        m_activateablePowerups  = new List<Constants.PowerupIds>(p_equippedPowerups);

        int numShownButton = 0;
        // numShownButton advances only when an entry is bound to a button or skipped; a removal
        // leaves it unchanged, so the shifted next entry is read at the same index. Example: for
        // [passive A, active B], A is activated and removed, then B lands on button 0.
        while (numShownButton < m_activateablePowerups.Count)
        {
            int powerupIdx = (int)m_activateablePowerups[numShownButton];
            if (null != m_powerups[powerupIdx])
            {
                // Past the last button only a passive powerup is set up; the others stay as they are.
                if (numShownButton >= m_powerupButtons.Count && !m_powerups[powerupIdx].isPassivePowerup)
                {
                    ++numShownButton;
                    continue;
                }

                m_powerups[powerupIdx].enabled = true;
                m_powerups[powerupIdx].initialize();

                if (m_powerups[powerupIdx].isPassivePowerup)
                {
                    m_powerups[powerupIdx].activate();
                    m_activateablePowerups.RemoveAt(numShownButton);
                    continue;
                }

                m_powerupButtons[numShownButton].setImage(powerupIdx);

                m_powerupButtons[numShownButton].shown = true;
                m_powerupButtons[numShownButton].addOnClickListener(activatePowerup);

                ++numShownButton;
            }
            else
            {
                m_equippedPowerups.Remove(m_activateablePowerups[numShownButton]);
                m_activateablePowerups.RemoveAt(numShownButton);
            }
        }

        // Hide the rest of the button
        for (int tmpButtonIdx = numShownButton; tmpButtonIdx < m_powerupButtons.Count; ++tmpButtonIdx)
        {
            m_powerupButtons[tmpButtonIdx].shown = false;
            // Hidden buttons also stop blocking raycasts; each button needs a CanvasGroup for
            // this.
            m_powerupButtons[tmpButtonIdx].GetComponent<CanvasGroup>().blocksRaycasts = false;
        }

        m_initialized = true;
    }

    public void activatePowerup(int p_idx)
    {
        if (null != m_powerups[p_idx])
        {
            m_powerups[p_idx].activate();
            // The mission notification follows any call on a non-null slot, whether or not
            // activate changed state.
            MissionHandler.getInstance().onUsePowerupValueChanged();
        }
    }

    public bool isActive(Constants.PowerupIds p_powerupId)
    {
        int powerupIdx = (int)p_powerupId;
        if(m_powerups[powerupIdx] == null)
        {
            return false;
        }

        if (m_equippedPowerups.IndexOf(p_powerupId) == -1)
        {
            return false;
        }

        // A passive power-up counts as active whenever it is equipped.
        if (m_powerups[powerupIdx].isPassivePowerup)
        {
            return true;
        }

        return m_powerups[powerupIdx].isActive;
    }

    public void refresh()
    {
        foreach (Constants.PowerupIds powerupId in m_equippedPowerups)
        {
            int powerupIdx = (int)powerupId;
            m_powerups[powerupIdx].refresh();
        }
    }

    public void onContinue()
    {
        foreach (Constants.PowerupIds powerupId in m_equippedPowerups)
        {
            int poweridx = (int)powerupId;
            m_powerups[poweridx].onContinue();
        }
    }
    #endregion

    #region MonoBehaviour Methods
    private void Awake()
    {
        if (null != s_instance)
        {
            // A second handler disables itself and leaves s_instance pointing at the first.
            enabled = false;
        }
        else
        {
            s_instance = this;
        }
    }

    private void Update()
    {
        if(!m_initialized)
        {
            return;
        }
        
        // Bounded by both lists, so activatable entries beyond the button count get no button
        // updates.
        for (int tmpButtonIdx = 0; tmpButtonIdx < m_activateablePowerups.Count && tmpButtonIdx < m_powerupButtons.Count; ++tmpButtonIdx)
        {
            int powerupIdx = (int)m_activateablePowerups[tmpButtonIdx];
            
            // Hide button if powerup has been used
            if (m_powerups[powerupIdx].isUsed)
            {
                m_powerupButtons[tmpButtonIdx].shown = false;
            }
            else // Enable button
            {
                m_powerupButtons[tmpButtonIdx].shown        = true;
                m_powerupButtons[tmpButtonIdx].interactable = m_powerups[powerupIdx].canActivate;
            }
        }
    }
    #endregion
}
