/*
 * In-game menu popup showing the current missions with completion stars, sound toggles, and home
 * and retry actions. Each time it is enabled it reloads toggle states and mission data from
 * SaveHandler and MissionHandler and rebuilds the mission text. Home and retry open a yes/no
 * popup, set m_isConfirmationPopupOpen and make this menu non-interactive; cancelling restores
 * both, while confirming either loads the main menu asynchronously or loads the AP scene. The
 * three public callbacks let the owner react to close, retry and home.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;


public class IGMPopup : Popup {

    /// <summary>
    /// Runs on every reopen, so stars, mission text and toggles reflect progress made since the
    /// menu was last shown.
    /// </summary>
    private void OnEnable() {

        resetAllStars();
        updateMission();
        setMissionListDirty();
        updateOptionButtons();
    }

    // Use this for initialization
    void Start() {

        // Cached here because canvasGroup() reads it when a prompt opens or closes.
        m_canvasGrp = gameObject.GetComponent<CanvasGroup>();
        updateOptionButtons();
        updateMission();
        setMissionListDirty();
    }

    // Update is called once per frame
    void Update() {

        // Escape is ignored while a yes/no prompt is up, so it cannot close the menu beneath the
        // prompt.
        if (Input.GetKeyDown(KeyCode.Escape) && !m_isConfirmationPopupOpen) {
            closePopup();
        }
    }

    public override void onPopupOpen() {
        base.onPopupOpen();
    }

    public override void onPopupClose() {
        base.onPopupClose();
    }

    /// <summary>
    /// Only interactivity changes; the menu stays visible behind the prompt.
    /// </summary>
    private void canvasGroup(bool p_enable) {

        m_canvasGrp.interactable = p_enable;
    }

    private void updateOptionButtons() {

        m_bgmBtn.isOn = SaveHandler.instance.appSaveData.isBGMEnabled;
        m_sfxBtn.isOn = SaveHandler.instance.appSaveData.isSFXEnabled;
    }

    private void setStarIndicatorEnabled(int p_idx) {

        // Out-of-range indexes are ignored, so missions beyond the star array simply get no star.
        if (p_idx < 0 || p_idx >= m_starIndicator.Length) {
            return;
        }
        // GetComponentInParent also checks this object, so here it finds this popup's own sprites.
        m_starIndicator[p_idx].GetComponent<Image>().sprite = gameObject.GetComponentInParent<IGMPopup>().enabledStar;
    }

    private void resetAllStars() {

        foreach (GameObject _go in m_starIndicator) {
            _go.GetComponent<Image>().sprite = gameObject.GetComponentInParent<IGMPopup>().disabledStar;
        }
    }

    #region gettter
    public Sprite enabledStar {
        get {
            return m_enableStarSprite;
        }
    }

    public Sprite disabledStar {
        get {
            return m_disableStarSprite;
        }
    }
    #endregion

    #region public

    /// <summary>
    /// The close callback runs before the menu deactivates.
    /// </summary>
    public void closePopup() {

        if (onCloseCallback != null) {
            onCloseCallback();
        }

        AudioManager.getInstance().playSfx(Sfx.SE_BACK);
        Globals.getTracking().sendLogScreenChange("ACTION_PHASE");
        active(false);
    }

    public void home() {

        AudioManager.getInstance().playSfx(Sfx.SE_CONFIRM);
        // Set before the prompt opens so Update stops handling Escape.
        m_isConfirmationPopupOpen = true;
        YesNoPopup _popup = PopupManager.getInstance().showGenericPopup<YesNoPopup>(Constants.GenericPopup.YES_NO_POPUP);
        _popup.setPopupMessage = LocalizationManager.getInstance().getStringValue("igm_confirm_prompt_2");
        _popup.onConfirm = onConfirmQuit;
        _popup.onCancel = onCancelGenericPopup;
        canvasGroup(false);

    }

    public void retry() {

        AudioManager.getInstance().playSfx(Sfx.SE_CONFIRM);
        m_isConfirmationPopupOpen = true;
        YesNoPopup _popup = PopupManager.getInstance().showGenericPopup<YesNoPopup>(Constants.GenericPopup.YES_NO_POPUP);
        _popup.setPopupMessage = LocalizationManager.getInstance().getStringValue("igm_confirm_prompt_1");
        _popup.onConfirm = onResetConfirm;
        _popup.onCancel = onCancelGenericPopup;
        canvasGroup(false);
    }

    /// <summary>
    /// Updates the mute state and appSaveData; no save call is made here. The confirm sound plays
    /// after the mute change, so turning SFX on is audible at once.
    /// </summary>
    public void sfx(bool p_value) {
        AudioManager.getInstance().muteSfx = !p_value;
        SaveHandler.instance.appSaveData.isSFXEnabled = p_value;
        AudioManager.getInstance().playSfx(Sfx.SE_CONFIRM);
    }

    public void bgm(bool p_value) {
        AudioManager.getInstance().muteBgm = !p_value;
        SaveHandler.instance.appSaveData.isBGMEnabled = p_value;
        AudioManager.getInstance().playSfx(Sfx.SE_CONFIRM);
    }
    #endregion

    #region private

    private void onConfirmQuit() {

        StartCoroutine(loadMainMenu());
    }

    private void onResetConfirm() {

        loadAp();
        Globals.getTracking().sendLogScreenChange("ACTION_PHASE");

    }

    private void onCancelGenericPopup() {

        m_isConfirmationPopupOpen = false;
        canvasGroup(true);
        Globals.getTracking().sendLogScreenChange("IN_GAME_MENU");
    }

    /// <summary>
    /// Syncs with Gaia, then waits for the main menu scene to finish loading before hiding the
    /// menu, restoring input, notifying onHomeCallback and recording the new scene.
    /// </summary>
    private IEnumerator loadMainMenu() {

        m_isConfirmationPopupOpen = false;
        Singleton<PluginManager>.instance.gaiaSyncUp();

        AsyncOperation _async = MainGameManager.getInstance().loadSceneAsync(SCENE.MAIN_MENU);

        yield return new WaitUntil(() => _async.isDone);
        active(false);
        canvasGroup(true);
        if (onHomeCallback != null)
            onHomeCallback();

        MainGameManager.getInstance().scene = SCENE.MAIN_MENU;
    }

    /// <summary>
    /// Unlike the home path, the menu is hidden and onRetryCallback runs before the AP scene load
    /// is requested.
    /// </summary>
    private void loadAp() {

        m_isConfirmationPopupOpen = false;
        active(false);
        canvasGroup(true);
        if (onRetryCallback != null)
            onRetryCallback();

        MainGameManager.getInstance().loadScene(SCENE.AP);
    }


    private void updateMission() {

        // setMissionListDirty pairs these two arrays by index: difficulty i belongs to mission i.
        m_currentMission = MissionHandler.getInstance().getCurrentMissionList().ToArray();
        m_currentDifficulty = MissionHandler.getInstance().getCurrenDifficulty().ToArray();
    }

    private void setMissionListDirty() {

        MissionEvent[] _listOfMissionEvent = MissionHandler.getInstance().getMissionEvent();

        resetAllStars();

        // Text slot i reads mission i, difficulty i and mission event i, so each of those must
        // have at least as many entries as m_currentMissionText.
        for (int i = 0; i < m_currentMissionText.Length; ++i) {
            string _formatString = MissionHandler.getInstance().missionStringFormat(m_currentMission[i].type);
            string _descFormat = MissionHandler.getInstance().getMissionDescription(m_currentMission[i]);
            float _objCount = m_currentMission[i].getObjectiveCount(m_currentDifficulty[i]);
            float _currentProgressCount = _listOfMissionEvent[i].progress;

            string _missionDesc = string.Format(_descFormat, _objCount);
            // Progress uses the mission type's number format; e.g. progress 3 toward an objective
            // of 10 appends " (3/10)" to the description.
            string _missionProgress = string.Format(MISSION_PROGRESS_FORMAT, _currentProgressCount.ToString(_formatString), _objCount);
            m_currentMissionText[i].text = _missionDesc + _missionProgress;

            if (_listOfMissionEvent[i].isMissionCompleted) {
                setStarIndicatorEnabled(i);
            }
        }
    }
    #endregion

    #region variables
    [SerializeField]
    private Toggle m_sfxBtn;

    [SerializeField]
    private Toggle m_bgmBtn;

    [SerializeField]
    private Sprite m_enableStarSprite;

    [SerializeField]
    private Sprite m_disableStarSprite;

    [SerializeField]
    private GameObject[] m_starIndicator;

    [SerializeField]
    private Text[] m_currentMissionText;

    private CanvasGroup m_canvasGrp;

    public Action onRetryCallback;
    public Action onCloseCallback;
    public Action onHomeCallback;

    private Mission[] m_currentMission;
    private Constants.MissionDifficultyIds[] m_currentDifficulty;

    /// <summary>
    /// True while a home or retry prompt is open; blocks Escape in Update.
    /// </summary>
    private bool m_isConfirmationPopupOpen;
    #endregion

    private const string MISSION_PROGRESS_FORMAT = " ({0}/{1})";
}
