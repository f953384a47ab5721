using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Modal message box for the shop with two layouts: a single OK state and a yes/no state that runs
/// a callback on confirm.
/// </summary>
public class ShopDialogPopup : MonoBehaviour
{
    public delegate void ConfirmCallback();

    [SerializeField] private Text m_messageText;
    [SerializeField] private Button m_confirmButton;
    [SerializeField] private List<Button> m_backButtonList;

    [SerializeField] private GameObject m_okStateObject;
    [SerializeField] private GameObject m_yesNoStateObject;

    private ConfirmCallback m_confirmCallback;

    public void closePopup()
    {
        AudioManager.getInstance().playSfx(Sfx.SE_BACK);
        gameObject.SetActive(false);
    }

    void Start()
    {
        //continue button listener
        m_confirmButton.onClick.AddListener(onConfirmButton);
        foreach (Button iButton in m_backButtonList)
        {
            //back button listener
            iButton.onClick.AddListener(onBackClickButton);
            // Every back button gets both the close handler and the back sound; the handler only
            // hides, so the back sound plays once.
            iButton.onClick.AddListener(
                () =>
                {
                    AudioManager.getInstance().playSfx(Sfx.SE_BACK);
                }
            );
        }
    }

    public void showOkPopup(string p_text)
    {
        gameObject.SetActive(true);
        hideAllStates();
        m_okStateObject.SetActive(true);

        m_messageText.text = p_text;

        // An OK popup never confirms anything, so a callback left over from an earlier yes/no
        // popup must be cleared here.
        m_confirmCallback = null;
    }

    public void showYesNoPopup(string p_text, ConfirmCallback p_callback)
    {
        gameObject.SetActive(true);
        hideAllStates();
        m_yesNoStateObject.SetActive(true);

        m_messageText.text = p_text;

        m_confirmCallback = p_callback;
    }

    private void hideAllStates()
    {
        m_okStateObject.SetActive(false);
        m_yesNoStateObject.SetActive(false);
    }

    private void onBackClickButton()
    {
        gameObject.SetActive(false);
    }

    private void onConfirmButton()
    {
        // The popup is hidden before the callback runs, so the callback can open this popup again
        // without being hidden afterwards.
        closePopup();

        if (m_confirmCallback != null)
        {
            ConfirmCallback callback = m_confirmCallback;

            // Cleared before use so a later confirm without a new yes/no popup runs nothing, and a
            // yes/no popup the callback opens keeps its own callback.
            m_confirmCallback = null;
            callback();
        }
    }
}
