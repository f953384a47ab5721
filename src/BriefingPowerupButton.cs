/*
 * Runs one powerup toggle on the briefing screen. A click flips the selection, swaps between the
 * cached normal sprite and the pressed sprite, adds or removes the powerup and its price in global
 * tracking, and reports through callback. select and deselect only raise a flag, which the next
 * Update applies with the same sprite swap and callback. Start caches the normal sprite, so it has
 * to run before deselect or reset can restore it.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BriefingPowerupButton : MonoBehaviour
{
    [SerializeField]
    private Image m_arrowIcon;

    [SerializeField]
    private Constants.Currency m_currency = Constants.Currency.NONE;

    [SerializeField]
    private string m_descriptionTextId = string.Empty;

    [SerializeField]
    private Constants.PowerupIds m_id;

    [SerializeField]
    private int m_powerupValue = 30;

    /// <summary>
    /// Cached in Start from the button's own image and put back whenever the button shows as
    /// unselected.
    /// </summary>
    private Sprite m_normalSprite;

    /// <summary>
    /// Gets the powerup id, the currency as an int and the price from POWERUP_PRICE, after a click
    /// and after a deferred select or deselect.
    /// </summary>
    public Action<Constants.PowerupIds, int, int> callback;

    private bool m_isSelected = false;
    private bool m_isDisabled = false;
    private bool m_updateState = false;

    public Constants.PowerupIds id
    {
        get { return m_id; }
    }

    public int descriptionValue
    {
        get { return m_powerupValue; }
    }

    public string descriptionId
    {
        get { return m_descriptionTextId; }
    }

    public bool isSelected
    {
        get { return m_isSelected; }
        // Writes the flag only, so the sprite and callback stay unchanged until a click or
        // updateState runs.
        set
        {
            m_isSelected = value;
        }
    }

    public void setPointerEnabled(bool p_isEnabled)
    {
        if (null != m_arrowIcon)
        {
            m_arrowIcon.enabled = p_isEnabled;
        }
    }

    #region Button Interactivity And Selecting

    /// <summary>
    /// A selected button is left as it is, so it can still be clicked to deselect it.
    /// </summary>
    public void setDisabled()
    {
        if (!m_isSelected)
        {
            m_isDisabled = true;
            GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// If m_isDisabled is set, p_flag is applied and the flag cleared. If the flag is clear and the
    /// button is unselected, p_flag is applied and the flag set. A selected button whose flag is
    /// clear is left unchanged.
    /// </summary>
    public void setEnabled(bool p_flag)
    {
        if (m_isDisabled)
        {
            GetComponent<Button>().interactable = p_flag;
            m_isDisabled = false;
        }
        else if (!m_isSelected)
        {
            GetComponent<Button>().interactable = p_flag;
            m_isDisabled = true;
        }
    }

    public int getPrice()
    {
        return Constants.POWERUP_PRICE[(int)m_id];
    }

    /// <summary>
    /// Leaves the sprite and callback to the next Update, with no sound or tracking, unlike a
    /// click.
    /// </summary>
    public void select()
    {
        m_isSelected = true;
        m_updateState = true;
    }

    public void deselect()
    {
        m_isSelected = false;
        m_updateState = true;
    }

    /// <summary>
    /// Restores the sprite at once with no callback; a pending m_updateState still runs on the next
    /// Update.
    /// </summary>
    public void reset()
    {
        m_isSelected = false;
        GetComponent<Button>().image.sprite = m_normalSprite;
    }

    #endregion

    #region Getter Setter

    public Constants.Currency getCurrency()
    {
        return m_currency;
    }

    #endregion

    #region Unity Message Handler

    private void Start()
    {
        Button button = GetComponent<Button>();
        button.onClick.AddListener(() => selected());

        m_normalSprite = button.image.sprite;

        GetComponentInChildren<Text>().text = Constants.POWERUP_PRICE[(int)m_id].ToString();

        if (null != m_arrowIcon)
        {
            m_arrowIcon.enabled = false;
        }
    }

    private void Update()
    {
        if (m_updateState)
        {
            updateState();
        }
    }

    #endregion

    private void updateState()
    {
        Button button = GetComponent<Button>();
        if (m_isSelected)
        {
            button.image.sprite = button.spriteState.pressedSprite;
            if (null != callback) callback((Constants.PowerupIds)m_id, (int)m_currency, (int)Constants.POWERUP_PRICE[(int)m_id]);
        }
        else
        {
            button.image.sprite = m_normalSprite;
            if (null != callback) callback((Constants.PowerupIds)m_id, (int)m_currency, (int)Constants.POWERUP_PRICE[(int)m_id]);
        }

        m_updateState = false;
    }

    /// <summary>
    /// Click handler. The sprite, tracking entry and callback all follow the new state in the same
    /// call.
    /// </summary>
    private void selected()
    {
        AudioManager.getInstance().playSfx(Sfx.SE_TOGGLE_POWERUPS);
        m_isSelected = !m_isSelected;
        Button button = GetComponent<Button>();
        if (m_isSelected)
        {
            button.image.sprite = button.spriteState.pressedSprite;
            Globals.getTracking().addSelectedPowerUp((Constants.PowerupIds)m_id, (int)Constants.POWERUP_PRICE[(int)m_id]);
        }
        else
        {
            button.image.sprite = m_normalSprite;
            Globals.getTracking().removeSelectedPowerUp((Constants.PowerupIds)m_id);
        }

        if (null != callback) callback((Constants.PowerupIds)m_id, (int)m_currency, (int)Constants.POWERUP_PRICE[(int)m_id]);
    }
}
