/*
 * Single-button message popup: the button, or Escape when canCancelWithBackButton allows it, plays
 * a sound, runs onConfirm and then hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;


public class OkPopup : GenericPopup {

    #region variables
    [SerializeField]
    private Button m_confirmButton;

    [SerializeField]
    private Text m_popupMessage;
    #endregion


    #region getter setter
    public override System.Action onConfirm {
        get {
            return m_onConfirm;
        }
        set {
            m_onConfirm = value;
        }
    }

    public override string setPopupMessage {
        get {
            return m_popupMessage.text;
        }
        set {
            m_popupMessage.text = value;
        }
    }
    #endregion

    #region private
    void Start() {
        m_confirmButton.onClick.AddListener(delegate { confirm(); });
        // The confirm sound is a separate button listener, so the Escape path can play the back
        // sound instead.
        m_confirmButton.onClick.AddListener(delegate { AudioManager.getInstance().playSfx(Sfx.SE_CONFIRM); });
    }

    void Update() {

        if (canCancelWithBackButton && Input.GetKeyDown(KeyCode.Escape)) {
            AudioManager.getInstance().playSfx(Sfx.SE_BACK);

            confirm();
        }
    }

    /// <summary>
    /// The callback runs before the popup deactivates.
    /// </summary>
    void confirm() {
        if (m_onConfirm != null) {
            m_onConfirm();
        }

        active(false);
    }
    #endregion


}
