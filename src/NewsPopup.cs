/*
 * Scrollable news popup whose text area and scroll content grow to fit the message. The size is
 * recalculated when the popup opens, on Start and whenever setPopupMessage changes the text.
 * Closing, by button or Escape, hides the popup, plays the back sound and then runs the onConfirm
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewsPopup : Popup {
    #region variables

    [SerializeField]
    private Text m_text;

    [SerializeField]
    private Scrollbar m_scrollBar;

    [SerializeField]
    private RectTransform m_scrollHolder;

    [SerializeField]
    private Button m_closeButton;

    #endregion

    #region overrideFunction

    public override void onPopupOpen() {
        base.onPopupOpen();
        adjustScrollToText();
    }

    public override void onPopupClose() {
        base.onPopupClose();
    }

    #endregion

    #region public
    void Start() {
        m_closeButton.onClick.AddListener(() => onCloseButton());
        adjustScrollToText();
    }

    void Update() {
        // Forced to zero every frame, so the handle stays at its smallest size however long the
        // content is.
        m_scrollBar.size = 0.0f;

        if (Input.GetKeyDown(KeyCode.Escape)) {
            closePopup();
        }
    }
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
            return m_text.text;
        }
        set {
            m_text.text = value;
            adjustScrollToText();
        }
    }
    #endregion

    #region private
    private void onCloseButton() {
        closePopup();
    }

    private void closePopup() {
        active(false);
        AudioManager.getInstance().playSfx(Sfx.SE_BACK);

        // Every close runs onConfirm, so callers see closing as confirmation.
        if (m_onConfirm != null) {
            m_onConfirm();
        }
    }

    private void adjustScrollToText() {
        float _height;
        float _width;

        RectTransform _textRect = m_text.GetComponent<RectTransform>();

        // Height is the text's preferred height plus 15% of its current rect height, e.g. 400 +
        // 0.15 × 200 = 430; the scroll holder gets the same height with zero width delta.
        _height = m_text.preferredHeight + _textRect.rect.height * 0.15f;
        _width = _textRect.rect.width;

        Vector2 _textRectSize = new Vector2(_width, _height);

        _textRect.sizeDelta = _textRectSize;
        m_scrollHolder.sizeDelta = new Vector2(0.0f, _height);
    }
    #endregion

}
