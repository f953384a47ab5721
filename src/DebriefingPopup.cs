/*
 * Drives the end-of-run results screen. initialized stores the run's results, seeds six
 * RollingNumber counters, picks cleared or failed art, clears leaderboard data and starts a
 * coroutine that submits the total score once the device is online and linked to Facebook. After
 * startRolling, Update rolls the counters one at a time, or a click finishes them all at once;
 * either path ends in the high-score check. The share buttons post the distance to Facebook or
 * Twitter. homeButton shows an interstitial if one is ready, then saves the coins, loads the main
 * menu, hides the popup and resets its state for the next run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Brilelia.ResourceCache;
using Tools.SNS;
using Tools.Advertisement;

public class DebriefingPopup : Popup
{
    #region Definitions

    const string ZERO = "0";

    [SerializeField]
    [Header("Sprite")]
    Sprite m_clearedBannerSprite;
    [SerializeField]
    Sprite m_failedBannerSprite;
    [SerializeField]
    Sprite m_clearedMissionSprite;
    [SerializeField]
    Sprite m_failedMissionSprite;

    [SerializeField]
    [Header("Game Objects")]
    GameObject m_banner;
    [SerializeField]
    GameObject m_missionTitle;

    //Leaderboards information.  
    [SerializeField]
    [Header("Leaderboards")]
    private DebriefingLeaderboards m_leaderboards;

    [SerializeField]
    GameObject m_highScoreTag;

    [SerializeField]
    [Header("UI")]
    Text m_distanceRun;
    [SerializeField]
    Text m_aerialSpinBonus;
    [SerializeField]
    Text m_friendBonus;
    [SerializeField]
    Text m_missionScore;
    [SerializeField]
    Text m_totalScore;
    [SerializeField]
    Text m_coins;
    [SerializeField]
    Button m_fbShareBtn;

    //The points that we have already Stored.
    float m_distanceRunInKMPoints;
    int m_aerialSpinBonusPoints;
    int m_friendBonusPoints;
    int m_missionScorePoints;
    int m_totalScorePoints;
    int m_coinsPoints;

    bool m_isMissionCompleted;

    /// <summary>
    /// Set by the first click or by the end of the sequenced roll; once true, neither Update branch
    /// runs again until reset.
    /// </summary>
    bool m_isInterrupted = false;
    /// <summary>
    /// Guards homeButton so that a second press during an ad or scene load does not start another
    /// close.
    /// </summary>
    bool m_isClosing = false;
    bool m_startRolling = false;
    /// <summary>
    /// Index into m_rollingNumber of the counter currently rolling; it equals the array length once
    /// all counters are done.
    /// </summary>
    int m_currentRollingNumber = 0;

    /// <summary>
    /// initialized fills these by index: 0 distance, 1 aerial spin bonus, 2 friend bonus, 3 mission
    /// score, 4 total score and 5 coins, so the array needs six entries in that order.
    /// </summary>
    [SerializeField]
    [Header("Rolling Numbers Component")]
    private RollingNumber[] m_rollingNumber = new RollingNumber[6]; //Is serialized for each value.

    /// <summary>
    /// Seconds left for the current counter before it is forced to its final value and the next one
    /// starts.
    /// </summary>
    private float m_rollingNumberTimer = 1f;

    #endregion Definitions

    #region IPopup

    /// <summary>
    /// Creates the Popup.
    /// </summary>
    public override void onPopupOpen()
    {
        base.onPopupOpen();
    }

    /// <summary>
    /// Destroys the Popup.
    /// </summary>
    public override void onPopupClose()
    {
        base.onPopupClose();
    }

     /// <summary>
    /// Starts to Roll the number to their respective text.
    /// </summary>
    public void startRolling()
    {
        m_startRolling = true;

        //Stop all BGM/SE and
        AudioManager.getInstance().stopBgm();
        AudioManager.getInstance().stopAllSfx();

        AudioManager.getInstance().playSfx( m_isMissionCompleted ? Sfx.SE_MISSIONSUCCESS : Sfx.SE_MISSIONFAILURE );
	}

    /// <summary>
    /// Stops the rolling.
    /// </summary>
    public void interrupRolling()
    {
        //goes through and checks to see if the entire rolling screen needs to be updated with final numbers.
        for (int i = 0; i < m_rollingNumber.Length; i++)
        {
            // Forcing every counter to its final value, including ones not yet started, shows the
            // full results at once.
            m_rollingNumber[i].interrupt();
        }
        // Update sets m_isInterrupted before calling this, so updateRollingNumbers no longer runs
        // and the high score is checked here instead.
        checkHighScore();
    }

    /// <summary>
    /// Shares the score over Facebook.
    /// </summary>
    public void fbShare()
    {

        if (!Globals.hasInternet())
        {
            OkPopup _generic = PopupManager.getInstance().showGenericPopup<OkPopup>(Constants.GenericPopup.OK_POPUP);
            _generic.setPopupMessage = LocalizationManager.getInstance().getStringValue("internetprompt_001");
        }
        else
        {
            SnsManager.setProvider(SnsType.SNS_FACEBOOK);
            // The callback is registered before the login branch, so it is in place whichever path
            // follows.
            SnsManager.registerCallback(SnsEventId.ON_POSTING_FINISHED, onFacebookShareSuccess);

            // When not logged in, only a login is started, with onFbLogin as its callback; no post
            // is made in this call.
            if (SnsManager.isLoggedIn() == false)
            {
                MainGameManager.getInstance().onFacebookLogginCallback = onFbLogin;
                StartCoroutine(MainGameManager.getInstance().facebookLogIn());
            
            } else {
                // The localized template receives the player's name and the distance as
                // fixed-point text; for example, 12.5 becomes "12.50" under the invariant culture.
                string content = string.Format(LocalizationManager.getInstance().getStringValue("sns_prompt_1"), SA_Singleton<SPFacebook>.Instance.userInfo.Name, m_distanceRunInKMPoints.ToString("F"));
                string title = LocalizationManager.getInstance().getStringValue("game_title");

                SnsManager.postFeedShare(title, title, content, "http://gaia.studio.example/redirect.php?00011205", "http://www.studio.example/assets/games/icons/1430203064_ic_xxhdpi.png");
            }
        }
    }

    /// <summary>
    /// Shares the score over Twitter.
    /// </summary>
    public void onTwitterShare()
    {
        if (!Globals.hasInternet())
        {
            OkPopup _generic = PopupManager.getInstance().showGenericPopup<OkPopup>(Constants.GenericPopup.OK_POPUP);
            _generic.setPopupMessage = LocalizationManager.getInstance().getStringValue("internetprompt_001");
        }
        else
        {
            SnsManager.setProvider(SnsType.SNS_TWITTER);
            SnsManager.registerCallback(SnsEventId.ON_POSTING_FINISHED, onTwitterShareSuccess);

            // The Twitter template takes the fixed-point distance and a redirect link as its two
            // arguments.
            string content = string.Format(LocalizationManager.getInstance().getStringValue("sns_prompt_2"), m_distanceRunInKMPoints.ToString("F"), "http://gaia.studio.example/redirect.php?00011205");
            SnsManager.postMessage(content);
        }
    }

	/// <summary>
	/// Back to main menu.
	/// </summary>
	public void homeButton()
	{
		// Ignores repeated presses once closing has begun; reset clears the flag after the main
		// menu has loaded.
		if (m_isClosing)
			return;
		m_isClosing = true;
		AudioManager.getInstance().playSfx(Sfx.SE_BACK);
        showAdsAndClose();
	}

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        resetDataUI();
        Globals.getTracking().sendLogScreenChange("DEBRIEFING_SCREEN");
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        // Any first click, even one before startRolling, sets m_isInterrupted and finalizes all
        // counters, so the sequenced roll below is skipped until reset.
        if(Input.GetMouseButtonDown(0) && !m_isInterrupted)
        {
            m_isInterrupted = true;
            interrupRolling();
        }

        if(m_startRolling && !m_isInterrupted)
        {
            updateRollingNumbers();
        }
    }

    void OnDestroy() 
    {
    }
    #endregion IPopup
    #region FB Callbacks
    //FB Log in
    void onFbLogin(bool p_value)
    {

    }

    #endregion FB Callbacks

    void resetDataUI()
    {
        m_distanceRun.text = ZERO;
        m_aerialSpinBonus.text = ZERO;
        m_friendBonus.text = ZERO;
        m_missionScore.text = ZERO;
        m_totalScore.text = ZERO;
        m_coins.text = ZERO;
    }

    /// <summary>
    /// First check if there are any ads to display before closing to Main Menu.
    /// </summary>
    void showAdsAndClose()
    {
        // Both ad callbacks end in onClose, and with no ad ready the popup closes at once, so
        // every path saves and returns to the main menu.
        if (Singleton<PluginManager>.instance.isInterstitialAdsReady())
        {
            Singleton<PluginManager>.instance.showInterstitialAds(onAdsSuccess, onFailedShowingAd);
        }
        else
        {
            onClose();
        }
    }

    /// <summary>
    /// Initialize debrief from end of game.
    /// </summary>
    /// <param name="p_isCompleted">If set to <c>true</c> mission is successful.</param>
    /// <param name="p_distanceRunInKM">Distance run in KM.</param>
    /// <param name="p_aerialSpin">Aerial spin points.</param>
    /// <param name="p_friendBonus">Friend bonus points.</param>
    /// <param name="p_missionScore">Mission score.</param>
    /// <param name="p_totalScore">Total score.</param>
    public void initialized(bool p_isCompleted, float p_distanceRunInKM = 0, int p_aerialSpin = 0, int p_friendBonus = 0, int p_missionScore = 0, int p_totalScore = 0, int p_coins = 0)
    {
        MissionHandler.getInstance().onPlaySeveralTimesValueChanged(SnoopyCostumeType.DEFAULT, Constants.CharacterIds.CHARID_NONE);

        m_isMissionCompleted = p_isCompleted;
        m_distanceRunInKMPoints = p_distanceRunInKM;
        m_aerialSpinBonusPoints = p_aerialSpin;
        m_friendBonusPoints = p_friendBonus;

        m_missionScorePoints = p_missionScore;
        m_totalScorePoints = p_totalScore;

        m_coinsPoints = p_coins;

        //Updates the Rolling Numbers.
        m_rollingNumber[0].initValues(m_distanceRunInKMPoints);
        m_rollingNumber[1].initValues((int)m_aerialSpinBonusPoints);
        m_rollingNumber[2].initValues((int)m_friendBonusPoints);
        m_rollingNumber[3].initValues((int)m_missionScorePoints);
        m_rollingNumber[4].initValues((int)m_totalScorePoints);
        m_rollingNumber[5].initValues((int)m_coinsPoints);

        if (m_isMissionCompleted == true) {
            m_banner.GetComponent<Image>().sprite = m_clearedBannerSprite;
            m_missionTitle.GetComponent<Image>().sprite = m_clearedMissionSprite;
        }
        else {
            m_banner.GetComponent<Image>().sprite = m_failedBannerSprite;
            m_missionTitle.GetComponent<Image>().sprite = m_failedMissionSprite;
        }

        //Initialize Gaia
        Singleton<PluginManager>.instance.gaiaSyncUp();

        //Reset Everything in the Leaderboard
        Gaia.clearAllLeaderboards();
        // Global and social leaderboard entries from the previous run are dropped before the new
        // score is submitted.
        MainGameManager.getInstance().leaderboardGlobalInfo.Clear();
        MainGameManager.getInstance().leaderboardSocialInfo.Clear();
        m_leaderboards.clearLeaderboards();

        refreshLeaderboardPanel();
        // The coroutine keeps polling until its conditions hold, so submission can come long after
        // the popup opened; if the popup is deactivated first, Unity stops the coroutine and no
        // score is sent.
        StartCoroutine(submitScore());
    }

    #region Updater
    /// <summary>
    /// Updates the rolling numbers.
    /// </summary>
    private void updateRollingNumbers()
    {
        // The timer starts at 1, and each frame subtracts deltaTime while the current counter
        // rolls. At zero, the counter is forced to its final value, the index advances and the
        // timer resets to 1, so each counter gets at most about a second. Because the timer test
        // comes first, after the last counter the reset timer lets the next frame reach the
        // completion branch.
        if (m_rollingNumberTimer <= 0)
        {
            m_rollingNumber[m_currentRollingNumber].interrupt();
            m_currentRollingNumber++;
            m_rollingNumberTimer = 1f;
        }
        else if (m_currentRollingNumber >= m_rollingNumber.Length)
        {
            // Runs once after all six counters have finished; setting m_isInterrupted also stops
            // the click path from checking the high score a second time.
            checkHighScore();
            m_startRolling = false;
            m_isInterrupted = true;
        }
        else
        {
            //rolling Null starts a timer before the next rolling starts so its a little more nicer to watch. 
            m_rollingNumberTimer -= Time.deltaTime;

            if (m_currentRollingNumber < m_rollingNumber.Length)
            {
                // A counter that is not yet rolling is started on the first frame it becomes
                // current.
                if (m_rollingNumber[m_currentRollingNumber].getIsRolling() == false)
                {
                    m_rollingNumber[m_currentRollingNumber].start();
                }
                else if (m_rollingNumber[m_currentRollingNumber].floatNumber <= 0 && m_rollingNumber[m_currentRollingNumber].number <= 0)
                {
                    // A counter whose floatNumber and number are both at or below zero is cut
                    // short by zeroing the timer, so the next frame advances without waiting out
                    // the second.
                    m_rollingNumberTimer = 0;
                }
            }
        }
    }


    private void checkHighScore()
    {
        // Only a strictly higher total counts; the new best is written into saveData, and the
        // high-score tag and Facebook share button are shown.
        if (m_totalScorePoints > SaveHandler.instance.saveData.currentHighScore)
        {
            AudioManager.getInstance().playSfx(Sfx.SE_NEWHIGHSCORE);

            SaveHandler.instance.saveData.currentHighScore = m_totalScorePoints;
            m_highScoreTag.SetActive(true);
            m_fbShareBtn.gameObject.SetActive(true);
        }
    }
    #endregion Updater
    
    #region Save & Load
    void onClose()
    {
        // Earned coins are added and saved before the main menu load begins.
        save();
        StartCoroutine(loadMainMenu());    
    }

    IEnumerator loadMainMenu()
    {
        // onConfirm is invoked before the scene load starts.
        if(null != onConfirm)
        {
            onConfirm();
        }

		MainGameManager.getInstance().scene = SCENE.MAIN_MENU;
		AsyncOperation async = MainGameManager.getInstance().loadSceneAsync(SCENE.MAIN_MENU, UnityEngine.SceneManagement.LoadSceneMode.Single);
        // The popup stays active until the main menu scene has finished loading; only then is it
        // hidden and reset.
        yield return new WaitUntil(() => { return async.isDone; });   

        active(false);

        reset();
    }

    void reset()
    {
        m_highScoreTag.SetActive(false);

        m_distanceRunInKMPoints = 0;
        m_aerialSpinBonusPoints = 0;
        m_friendBonusPoints = 0;
        m_missionScorePoints = 0;
        m_totalScorePoints = 0;
        m_coinsPoints = 0;
        m_isMissionCompleted = false;
        m_isInterrupted = false;
        m_isClosing = false;
        m_startRolling = false;
        m_currentRollingNumber = 0;
        m_rollingNumberTimer = 1f;

        m_distanceRun.text = ZERO;
        m_aerialSpinBonus.text = ZERO;
        m_friendBonus.text = ZERO;
        m_missionScore.text = ZERO;
        m_totalScore.text = ZERO;
        m_coins.text = ZERO;
        // The RollingNumber components on the Text objects are reset as well, so the next run
        // starts from zero.
        m_distanceRun.GetComponent<RollingNumber>().reset();
        m_aerialSpinBonus.GetComponent<RollingNumber>().reset();
        m_friendBonus.GetComponent<RollingNumber>().reset();
        m_missionScore.GetComponent<RollingNumber>().reset();
        m_totalScore.GetComponent<RollingNumber>().reset();
        m_coins.GetComponent<RollingNumber>().reset();

        m_fbShareBtn.gameObject.SetActive(false);
    }

    void save()
    {
        // Adds the run's coins to the saved inventory and writes the save through SaveHandler.
        SaveHandler.instance.saveData.inventoryCoins += m_coinsPoints;
        SaveHandler.instance.save(1);
    }
    #endregion Save & Load

    #region Leaderboards

    /// <summary>
    /// Checks whether the panel should be connecting to FB or showing FB Leaderboards.
    /// </summary>
    void refreshLeaderboardPanel()
    {
        // When there is no Facebook link, the panel offers to connect instead; submitScore
        // separately waits for the link before enabling the leaderboards.
        if(Singleton<Globals>.instance.isGaiaLinkedToFacebook == true)
        {
            m_leaderboards.enableLeaderboards();
        }
        else
        {
            m_leaderboards.showConnectToFacebook();
        }
    }

    /// <summary>
    /// Sends the Score to Gaia
    /// </summary>
    IEnumerator submitScore()
    {
        //Wait until ready
        while(Globals.hasInternet() == false || Singleton<Globals>.instance.isGaiaLinkedToFacebook == false)
        {
            // Polls about once a second, plus one extra frame, until the device is online and
            // linked to Facebook.
            yield return new WaitForSeconds(1f);
            yield return null;
        }

        m_leaderboards.enableLeaderboards();
        // The completion event is static, so the handler is added just before submitting and
        // removes itself when it fires.
        PluginManager.s_onGaiaSubmitScoreComplete += onSubmitScoreComplete;
        Singleton<PluginManager>.instance.gaiaSubmitScore(m_totalScorePoints, "DD_LEADERBOARDS_1", 1);
    }

    /// <summary>
    /// Updates the leaderboards
    /// </summary>
    /// <param name="p_isSuccess">If set to <c>true</c> is success.</param>
    void onSubmitScoreComplete(bool p_isSuccess)
    {
        // Unsubscribing first means each submission triggers this handler at most once, and the
        // event holds no reference to this popup afterwards.
        PluginManager.s_onGaiaSubmitScoreComplete -= onSubmitScoreComplete;

        if(p_isSuccess == true)
        {
            // Leaderboards are requested only after a successful submission; on failure nothing
            // more happens.
            m_leaderboards.requestLeaderboards(onRequestLeaderboardsComplete);
        }
        else
        {

        }
    }

    /// <summary>
    /// When the leaderboards have been requested.  
    /// </summary>
    void onRequestLeaderboardsComplete()
    {

    }


    #endregion Leaderboards

	#region Ad CallBacks
    //Ad done showing
    void onAdsSuccess()
    {
        // Starts loading the next interstitial before closing.
        AdsManager.loadInterstitial();
        onClose();
    }

    //Ad failed to show
    void onFailedShowingAd()
    {
        onClose();
    }
    #endregion Ad CallBacks
	
	#region SNS Callbacks
	
	/// <summary>
    /// When successfully shared the score to Facebook.
    /// </summary>
    void onFacebookShareSuccess()
    {
        Globals.getTracking().sendLogSocialNetworkFacebook();
    }

    /// <summary>
    /// When successfully shared the score to Twitter.
    /// </summary>
    void onTwitterShareSuccess()
    {
        Globals.getTracking().sendLogSocialNetworkTwitter();
    }
	
	#endregion SNS Callbacks
}
