/*
 * Base popup behaviour: enabling the GameObject calls onPopupOpen and disabling it calls
 * onPopupClose, both empty hooks for subclasses. Unless overridden, the confirm, cancel and
 * message properties ignore assigned values and return null or an empty string.
 */
using UnityEngine;

public class GenericPopup : MonoBehaviour, IPopup 
{
    protected System.Action m_onConfirm;
    protected System.Action m_onCancel;
    protected bool m_updateOnce = false;
    public bool canCancelWithBackButton = true;

    #region IPopup
    public virtual void onPopupOpen()
    {

    }

    public virtual void onPopupClose()
    {

    }

    public virtual System.Action onConfirm
    {
        get
        {
            return null;
        }

        set
        {

        }
    }

    public virtual System.Action onCancel
    {
        get
        {
            return null;
        }

        set
        {

        }
    }

    public virtual string setPopupMessage
    {
        get
        {
            return string.Empty;
        }

        set
        {

        }
    }

    public virtual void active(bool p_active)
    {
        // SetActive raises OnEnable or OnDisable, so active also runs the matching open or close
        // hook.
        m_updateOnce = true;
        gameObject.SetActive(p_active);
    }
    #endregion
    #region MonoBehaviour Function
    void OnEnable()
    {
        onPopupOpen();
    }

    /// <summary>
    /// Disabling the object fires onPopupClose.
    /// </summary>
    void OnDisable()
    {
        onPopupClose();
    }
    #endregion
}
