/*
 * Mission tab listing the three current missions, the daily mission with its reward and countdown,
 * and a skip button per mission. Enabling the tab shows its tutorial once, refreshes
 * MissionHandler's timestamp and rebuilds the local arrays; refresh then copies mission and
 * difficulty data into them and redraws all text. A skip press records which mission was pressed
 * and either spends a stored skip on a video ad or, with unlimited skips, goes straight to
 * onSuccessShowingAd, which performs the skip through skipMission and redraws. MissionHandler also
 * calls refresh when a new daily mission loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionPopup : Tab {
    /// <summary>
    /// Daily progress suffix, e.g. "(3/10)", inserted into the localized daily description.
    /// </summary>
    private static string DAILYMISSION_STRING_FORMAT = "({0}/{1})";

    /// <summary>
    /// Indexes into m_currentMissions and m_currentDifficulty for the three skip buttons.
    /// </summary>
    private const int MISSION_1 = 0;
    private const int MISSION_2 = 1;
    private const int MISSION_3 = 2;

    [SerializeField]
    private MenuTutorial m_missionTutorial;

    [SerializeField]
    private Image m_dailyMissionRewardIcon;

    [SerializeField]
    private Text m_dailyMissionRewardText;

    [SerializeField]
    private Text m_dailyMissionText;

    [SerializeField]
    private Text m_dailyMissionTimerText;

    [SerializeField]
    private Text[] m_missionText;

    [SerializeField]
    private Button m_missionSkipBtn_1;

    [SerializeField]
    private Button m_missionSkipBtn_2;

    [SerializeField]
    private Button m_missionSkipBtn_3;

    private DailyMission m_currentDailyMission;
    private Mission[] m_currentMissions;
    private Constants.MissionDifficultyIds[] m_currentDifficulty;

    /// <summary>
    /// Set by a successful ad (or by cheat mode inside skipMission) and cleared after one skip, so
    /// each success pays for a single skip.
    /// </summary>
    private bool m_skipMissionAvailable;
    /// <summary>
    /// -1 means no skip is pending; skipMission ignores it.
    /// </summary>
    private int m_missionToSkipId = -1;

    /// <summary>
    /// Reports the back press as handled while the tutorial is showing, unhandled otherwise.
    /// </summary>
    public override bool onBackButton() {

        if (m_missionTutorial.isShowing) {
            return true;
        }
        return false;
    }

    public void refresh() {
        checkInternet();
        updateMission();
        setMissionDirty();

        updateDailyMission();
        setDailyMissionDirty();
    }

    public void initMissions() {

        if (null != MissionHandler.getInstance()) {
            // Arrays are sized from the current mission list so CopyTo in updateMission fits; they
            // are rebuilt on every enable.
            m_currentMissions = new Mission[MissionHandler.getInstance().getCurrentMissionList().ToArray().Length];
            m_currentDifficulty = new Constants.MissionDifficultyIds[m_currentMissions.Length];

            updateDailyMission();
            // Replaces any earlier callback so a newly loaded daily mission redraws this tab.
            MissionHandler.getInstance().newDailyMissionLoadedCallback = refresh;
        }


        refresh();
    }

    private void OnEnable() {
        // Value 4 in tutorialsSeen records that the mission tutorial was shown; it is set and
        // saved before showing, so the tutorial appears only once.
        if ((SaveHandler.instance.appSaveData.tutorialsSeen & 4) == 0) {
            SaveHandler.instance.appSaveData.tutorialsSeen |= 4;
            SaveHandler.instance.save(SaveHandler.SAVE_APPDATA);

            m_missionTutorial.show();
        }

        m_coinHolder.SetActive(false);
        MissionHandler.getInstance().refreshTimestamp();
        initMissions();
    }

    void Update() {

        // While no daily mission is available, each frame starts another coroutine that rechecks
        // after two seconds; the countdown text updates every frame regardless.
        if (!(MissionHandler.getInstance().isDailyMissionAvailable())) {
            StartCoroutine(checkDailyMission());
        }

        updateDailyMissionCountdownTimer();
    }

    private IEnumerator checkDailyMission() {
        yield return new WaitForSeconds(2.0f);

        MissionHandler.getInstance().checkDailyMission();
        updateDailyMission();
        setDailyMissionDirty();
    }

    private void updateMission() {

        if (null == MissionHandler.getInstance()) {
            return;
        }

        // CopyTo needs destination arrays at least as long as MissionHandler's lists; initMissions
        // sizes them.
        MissionHandler.getInstance().getCurrentMissionList().CopyTo(m_currentMissions);
        MissionHandler.getInstance().getCurrenDifficulty().CopyTo(m_currentDifficulty);
    }

    private void updateDailyMission() {

        m_currentDailyMission = MissionHandler.getInstance().getCurrentDailyMission();
    }

    private void updateDailyMissionCountdownTimer() {

        m_dailyMissionTimerText.text = MissionHandler.getInstance().getDailyMissionTimerInString();
    }

    private void setMissionDirty() {
        if (null == m_currentMissions || m_currentMissions.Length <= 0) {
            return;
        }

        if (m_missionText.Length > 0) {

            // One text per mission, so m_missionText must not be longer than the mission and
            // difficulty arrays.
            for (int i = 0; i < m_missionText.Length; ++i) {

                float _objCount = m_currentMissions[i].getObjectiveCount(m_currentDifficulty[i]);
                string _descFormat = MissionHandler.getInstance().getMissionDescription(m_currentMissions[i]);

                m_missionText[i].text = string.Format(_descFormat, _objCount);
            }
        }
    }

    private void setDailyMissionDirty() {

        // Without an available daily mission, the reward icon is hidden and the "no internet" text
        // shown instead.
        if (MissionHandler.getInstance().isDailyMissionAvailable()) {

            string _formatString = MissionHandler.getInstance().missionStringFormat(m_currentDailyMission.type);
            float _currentDailyMissionCount = MissionHandler.getInstance().dailymissionProgress;

            string _missionProgress = string.Format(DAILYMISSION_STRING_FORMAT, _currentDailyMissionCount.ToString(_formatString), m_currentDailyMission.objectiveCount);

            // Once completed, the localized completed text replaces description and progress.
            if (MissionHandler.getInstance().isDailyMissionCompleted()) {
                m_dailyMissionText.text = LocalizationManager.getInstance().getStringValue("dm_completed_text");
            }
            else {
                string _dmText = MissionHandler.getInstance().getDailyMissionDescription(m_currentDailyMission);
                m_dailyMissionText.text = string.Format(_dmText, _missionProgress);
            }

            m_dailyMissionRewardIcon.gameObject.SetActive(true);
            m_dailyMissionRewardIcon.sprite = MissionHandler.getInstance().getDailyMissionRewardIcon();
            // E.g. coinReward 50 shows "50 coins"; zero coins with a double-coin reward clears the
            // text; other cases, such as coinReward 1, leave the previous text as it was.
            if (m_currentDailyMission.coinReward > 1) {
                m_dailyMissionRewardText.text = m_currentDailyMission.coinReward.ToString() + " coins";
            }
            else if (m_currentDailyMission.coinReward <= 0 && m_currentDailyMission.doubleCoinReward >= 1) {
                m_dailyMissionRewardText.text = string.Empty;
            }

        }
        else {
            m_dailyMissionRewardIcon.gameObject.SetActive(false);
            m_dailyMissionText.text = LocalizationManager.getInstance().getStringValue("dm_no_internet");
        }
    }

    public void skipMissionMission1() {

        AudioManager.getInstance().playSfx(Sfx.SE_CONFIRM);
        // The skip itself happens only when onSuccessShowingAd runs, which reads
        // m_missionToSkipId.
        checkSkipIfAvailable();
        m_missionToSkipId = MISSION_1;

        // With unlimited skips no ad is needed and the skip runs immediately.
        if (SaveHandler.instance.m_unliMissionSkipEnabled) {
            onSuccessShowingAd();
        }
    }

    public void skipMissionMission2() {

        AudioManager.getInstance().playSfx(Sfx.SE_CONFIRM);
        checkSkipIfAvailable();
        m_missionToSkipId = MISSION_2;

        if (SaveHandler.instance.m_unliMissionSkipEnabled) {
            onSuccessShowingAd();
        }
    }

    public void skipMissionMission3() {

        AudioManager.getInstance().playSfx(Sfx.SE_CONFIRM);
        checkSkipIfAvailable();
        m_missionToSkipId = MISSION_3;

        if (SaveHandler.instance.m_unliMissionSkipEnabled) {
            onSuccessShowingAd();
        }
    }

    private void checkInternet() {

        // Reads as (internet and at least one stored skip) or unlimited skips: offline with
        // unlimited skips enables the buttons, online with 0 stored skips and no unlimited
        // disables them.
        if (Globals.hasInternet() && SaveHandler.instance.saveData.m_availableMissionSkip > 0 || SaveHandler.instance.m_unliMissionSkipEnabled) {
            m_missionSkipBtn_1.interactable = true;
            m_missionSkipBtn_2.interactable = true;
            m_missionSkipBtn_3.interactable = true;
            return;
        }

        m_missionSkipBtn_1.interactable = false;
        m_missionSkipBtn_2.interactable = false;
        m_missionSkipBtn_3.interactable = false;
    }

    private void checkSkipIfAvailable() {

        // In cheat mode no stored skip is spent and no ad is shown.
        if (SaveHandler.instance.m_cheatOn) { //Disabled while on cheat
            return;
        }

        // The stored skip is spent and the ad shown in one step; onFailedShowingAd only clears the
        // availability flag.
        if (Singleton<PluginManager>.instance.isVideoAdsReady() && SaveHandler.instance.saveData.m_availableMissionSkip > 0) {
            SaveHandler.instance.saveData.m_availableMissionSkip--;
            Singleton<PluginManager>.instance.showVideoAds(onSuccessShowingAd, onFailedShowingAd);
        }
    }

    private void skipMission(int p_missionIdx) {

        if (-1 >= p_missionIdx) {
            return;
        }

        // In cheat mode availability follows the unlimited flag rather than the ad result.
        if (SaveHandler.instance.m_cheatOn) {
            m_skipMissionAvailable = SaveHandler.instance.m_unliMissionSkipEnabled;
        }

        if (!m_skipMissionAvailable) {
            return;
        }

        // Logged before the refresh, so this reports the skipped mission, not its replacement.
        Globals.getTracking().sendLogMissionSkipped(m_currentMissions[p_missionIdx], m_currentDifficulty[p_missionIdx]);

        MissionHandler.getInstance().skipMission(m_currentMissions[p_missionIdx]);

        updateMission();
        setMissionDirty();

        updateDailyMission();
        setDailyMissionDirty();

        m_skipMissionAvailable = false;
    }

    private void closePopup() {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Button states are refreshed and the spent skip saved first, then the flag lets skipMission
    /// run once, then the pending id is cleared.
    /// </summary>
    private void onSuccessShowingAd() {

        checkInternet();
        SaveHandler.instance.save(SaveHandler.SAVE_SAVEDATA);

        m_skipMissionAvailable = true;
        skipMission(m_missionToSkipId);
        m_missionToSkipId = -1;
    }

    private void onFailedShowingAd() {
        m_skipMissionAvailable = false;
    }

}
