using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public const int ONE_DAY_IN_MINUTES = 1440;

    [SerializeField]
    private SlidingMenu m_menu = null;
    [SerializeField]
    private Button m_fbButton = null;
    [SerializeField]
    private FBProfilePicture m_profileImage = null;
    [SerializeField]
    private Image m_spinCountIndicator = null;
    [SerializeField]
    private Text m_spinCountText = null;
    [SerializeField]
    private Image m_backgroundImage = null;

    // powerups
    [SerializeField]
    private  Text m_presentGallore = null;
    private  int m_numPresentsGalore = 0;
    [SerializeField]
    private  Text m_doubleCoin = null;
    private  int m_numDoubleCoin = 0;

    //trophies
    [SerializeField]
    private Image m_trophy = null;
    [SerializeField]
    private Sprite m_bronzeTrophySprite = null;
    [SerializeField]
    private Sprite m_silverTrophySprite = null;
    [SerializeField]
    private Sprite m_goldTrophySprite = null;
    private Constants.TrophyTypeIds m_showingTrophy = Constants.TrophyTypeIds.NONE;

#if !BACKEND_TANGO
    [SerializeField, TooltipAttribute("Cheat System submodule prefab. give it to us!")]
    private GameObject m_cheatSystem = null;
#endif

    private enum MainMenuPhase
    {
        PHASE_UPDATE,
        PHASE_NEWS,
        PHASE_REWARDS,
        PHASE_TUTORIAL,
        PHASE_DONE,
    }
    private MainMenuPhase m_currentPhase;
    private bool m_showingUpdateOrNews;
    private bool m_showingTutorialPopup;
    private bool m_showingRewardPopup = false;
    private bool m_apIsLoading = false;

    void OnEnable()
    {
        Time.timeScale = 1.0f;
        SaveHandler.instance.saveData.onDoubleCoinAmountUpdated += doublCoinSetDirty;
        SaveHandler.instance.saveData.onPresentsGaloreAmountUpdated += presentGalloreSetDirty;
        SaveHandler.instance.saveData.onTrophyUpdated += TrophySetDirty;
        SaveHandler.instance.saveData.onSpinAmountUpdated += spinCountSetDirty;
        Singleton<Globals>.instance.noInternetCallback += showNoInternetDialog;
        Singleton<Globals>.instance.isCheckingInternet = true;
    }

    void OnDisable()
    {
        SaveHandler.instance.saveData.onDoubleCoinAmountUpdated -= doublCoinSetDirty;
        SaveHandler.instance.saveData.onPresentsGaloreAmountUpdated -= presentGalloreSetDirty;
        SaveHandler.instance.saveData.onTrophyUpdated -= TrophySetDirty;
        SaveHandler.instance.saveData.onSpinAmountUpdated -= spinCountSetDirty;
        Singleton<Globals>.instance.noInternetCallback -= showNoInternetDialog;
    }

    void Awake()
    {
        initEffectorsUI();

        AudioManager.getInstance().loadAudioSettings();
        AudioManager.getInstance().playBgm(Bgm.TITLE_SCREEN);
    }

	void Start ()
	{
        m_apIsLoading = false;

        Globals.getTracking().sendLogScreenChange("MAIN_MENU");

        // show banner ad (hidden on play)
        Singleton<PluginManager>.instance.showBannerAd();

        // Facebook login callback
        MainGameManager.getInstance().onFacebookLogginCallback = showFbButton;

        // Reset mission progress
        MissionHandler.getInstance().resetMissionProgress();

        initMainTitleTextures();

        StartCoroutine(checkFbIfLoggedIn());

#if !BACKEND_TANGO
        if ( m_cheatSystem )
        {
            GameObject cheatSystem = GameObject.Instantiate(m_cheatSystem);
            cheatSystem.SetActive(true);
        }
#endif
    }

    void Update()
    {
        if ( Input.GetKeyDown( KeyCode.Escape ) && !m_menu.isShowing && !PopupManager.getInstance().getPopup<RewardPopup>().gameObject.activeSelf )
        {
            AudioManager.getInstance().playSfx( Sfx.SE_BACK );
            var yesNoPopup = PopupManager.getInstance().showGenericPopup<YesNoPopup>( Constants.GenericPopup.YES_NO_POPUP );
            yesNoPopup.setPopupMessage = LocalizationManager.getInstance().getStringValue( "exitconfirm_001" );
            yesNoPopup.onConfirm = Globals.QuitApplication;
        }

        switch ( m_currentPhase )
        {
            case MainMenuPhase.PHASE_UPDATE:
                if ( !m_showingUpdateOrNews )
                {
                    if ( MainGameManager.getInstance().showUpdate )
                    {
                        var okPopup = PopupManager.getInstance().showGenericPopup<YesNoPopup>( Constants.GenericPopup.YES_NO_POPUP );
                        okPopup.setPopupMessage = LocalizationManager.getInstance().getStringValue("update_prompt_2");
                        okPopup.onConfirm = onUpdateClick;
                        okPopup.onCancel = Globals.QuitApplication;
                        m_showingUpdateOrNews = true;
                    }
                    else
                    {
                        m_currentPhase = MainMenuPhase.PHASE_NEWS;
                    }
                }
                break;

            case MainMenuPhase.PHASE_NEWS:
                if ( !m_showingUpdateOrNews )
                {
                    string newsMessage = MainGameManager.getInstance().newsMessage;
                    if ( !string.IsNullOrEmpty( newsMessage ) )
                    {
                        var newsPopup = PopupManager.getInstance().showPopup<NewsPopup>( Constants.Popups.NEWS_POPUP );
                        newsPopup.setPopupMessage = newsMessage;
                        newsPopup.onConfirm = closeNewsPopup;
                        m_showingUpdateOrNews = true;
                    }
                    else
                    {
                        m_currentPhase = MainMenuPhase.PHASE_REWARDS;
                    }
                }
                break;

            case MainMenuPhase.PHASE_REWARDS:
                if ( !m_showingRewardPopup )
                {
                    forceRewardPopup();
                }
                break;

            case MainMenuPhase.PHASE_TUTORIAL:
                if ( !m_showingTutorialPopup && (SaveHandler.instance.appSaveData.tutorialsSeen & 1) == 0 )
                {
                    SaveHandler.instance.appSaveData.tutorialsSeen |= 1; // mark menuscene tutorial(s) as seen
                    m_showingTutorialPopup = true;
                    var yesNoPopup = PopupManager.getInstance().showGenericPopup<YesNoPopup>( Constants.GenericPopup.YES_NO_POPUP );
                    yesNoPopup.setPopupMessage = LocalizationManager.getInstance().getStringValue("firstlaunch_tutorial_popup");
                    yesNoPopup.onConfirm = confirmTutorials;
                    yesNoPopup.onCancel = disableTutorials;
                    yesNoPopup.active( true );
                }
                else
                {
                    m_currentPhase = MainMenuPhase.PHASE_DONE;
                }
                break;

            default:
                break;
        }
    }

    public void play()
    {
        if ( m_apIsLoading )
        {
            return;
        }
        m_apIsLoading = true;

        AudioManager.getInstance().playSfx(Sfx.SE_PLAY);
        StartCoroutine( loadApScene() );

        // hide banner ad
        Singleton<PluginManager>.instance.hideBannerAd();
        Singleton<Globals>.instance.isCheckingInternet = false;
    }

    public void confirmTutorials()
    {
        m_showingTutorialPopup = false;
        SaveHandler.instance.appSaveData.isTutorialEnabled = true;
        SaveHandler.instance.save(2);
        play();
    }

    public void disableTutorials()
    {
        m_showingTutorialPopup = false;
        SaveHandler.instance.appSaveData.isTutorialEnabled = false;
        SaveHandler.instance.save(2);
        m_currentPhase = MainMenuPhase.PHASE_DONE;
    }

    /// <summary>
    /// Calls facebook logged-in screen and changes "login" button to "profile" button
    /// </summary>
    public void facebookButtonLogin()
    {
        AudioManager.getInstance().playSfx(Sfx.SE_CONFIRM);

        // check if SNSManager user is logged-in
        if ( Tools.SNS.SnsManager.isLoggedIn() ) // if logged-in, no need to call facebookLogin()
        {
            showFbButton( false );
        }

        MainGameManager.getInstance().onFacebookLogginCallback = showFbButton;
        StartCoroutine( MainGameManager.getInstance().facebookLogIn() );
    }

    public void showRewardPopup()
    {
        AudioManager.getInstance().playSfx(Sfx.SE_CONFIRM);
        var rewardPopup = PopupManager.getInstance().showPopup<RewardPopup>( Constants.Popups.REWARD_POPUP );
        rewardPopup.onCancel = closeRewardPopup;
        m_showingRewardPopup = true;
        spinCountSetDirty();
    }

    public void forceRewardPopup()
    {
        if ( !MainGameManager.getInstance().showRewardPopup )
        {
            if ( m_currentPhase == MainMenuPhase.PHASE_REWARDS )
            {
                m_currentPhase = MainMenuPhase.PHASE_TUTORIAL;
            }
            return;
        }

        AudioManager.getInstance().playSfx(Sfx.SE_CONFIRM);
        var rewardPopup = PopupManager.getInstance().showPopup<RewardPopup>( Constants.Popups.REWARD_POPUP );
        m_showingRewardPopup = true;
        spinCountSetDirty();

        rewardPopup.onCancel = closeRewardPopup;
        rewardPopup.forceDailySpin();
        MainGameManager.getInstance().showRewardPopup = false;
        SaveHandler.instance.appSaveData.forcedSpinReward = false;
        SaveHandler.instance.save(2);
    }

    public void closeRewardPopup()
    {
        if ( m_currentPhase == MainMenuPhase.PHASE_REWARDS )
        {
            m_currentPhase = MainMenuPhase.PHASE_TUTORIAL;
        }

        m_showingRewardPopup = false;
        spinCountSetDirty();
    }
    
    /// <summary>
    /// redirects to the store specific update
    /// </summary>
    public void onUpdateClick()
    {
        if ( !string.IsNullOrEmpty(SaveHandler.instance.appSaveData.updateUrl ) )
            Gaia.openNativeURL(SaveHandler.instance.appSaveData.updateUrl);

        Application.Quit();
    }

    /// <summary>
    ///  called when closing the news popup, calls for the daily reward
    /// </summary>
    public void closeNewsPopup()
    {
        if ( m_currentPhase == MainMenuPhase.PHASE_NEWS )
        {
            m_currentPhase = MainMenuPhase.PHASE_REWARDS;
        }

        MainGameManager.getInstance().newsMessage = string.Empty;
        m_showingUpdateOrNews = false;
    }

    /// <summary>
    /// toggles facebook login button to profile button or vice versa
    /// </summary>
    /// <param name="p_show">If set to <c>true</c> show.</param>
    public void showFbButton( bool p_show )
    {
        m_profileImage.gameObject.SetActive( !p_show );
        m_fbButton.GetComponent<Image>().color = p_show ? new Color( 1f, 1f, 1f, 1f ) : new Color( 1.0f, 1.0f, 1.0f, 0.0f );

        if ( !p_show ) // show profile pic
        {
            m_profileImage.downloadFbImage();
        }
        else // hide profile pic
        {
            m_profileImage.clearImage();
        }
    }

    /// <summary>
    /// Initialize trophy, and PowerUps indicators.
    /// </summary>
    private void initEffectorsUI()
    {
        TrophySetDirty();
        presentGalloreSetDirty();
        doublCoinSetDirty();
        spinCountSetDirty();
    }

    /// <summary>
    /// Updating trophy
    /// </summary>
    private void TrophySetDirty()
    {
        m_showingTrophy = SaveHandler.instance.saveData.inventoryTrophy;
        switch (m_showingTrophy)
        {
            case Constants.TrophyTypeIds.BRONZE:
                m_trophy.sprite = m_bronzeTrophySprite;
                m_trophy.enabled = true;
                break;
            case Constants.TrophyTypeIds.SILVER:
                m_trophy.sprite = m_silverTrophySprite;
                m_trophy.enabled = true;
                break;
            case Constants.TrophyTypeIds.GOLD:
                m_trophy.sprite = m_goldTrophySprite;
                m_trophy.enabled = true;
                break;
            default:
                m_trophy.enabled = false;
                break;
        }
    }

    /// <summary>
    /// Updating Powerup Present Gallore inventory count.
    /// </summary>
    private void presentGalloreSetDirty()
    {
        m_numPresentsGalore = SaveHandler.instance.saveData.inventoryPresentGalloreEffect;
        m_presentGallore.text = "x" + m_numPresentsGalore.ToString();
    }

    /// <summary>
    /// Updating Powerup Double Coin inventory count.
    /// </summary>
    private void doublCoinSetDirty()
    {
        m_numDoubleCoin = SaveHandler.instance.saveData.inventoryDoubleCoinEffect;
        m_doubleCoin.text = "x" + m_numDoubleCoin.ToString();
    }

    private void spinCountSetDirty()
    {
        int count = SaveHandler.instance.saveData.inventorySpin;
        if (count > 0 && !m_showingRewardPopup)
        {
            m_spinCountText.text = count.ToString();
            m_spinCountIndicator.enabled = true;
        }
        else
        {
            m_spinCountText.text = string.Empty;
            m_spinCountIndicator.enabled = false;
        }
    }

    private void initMainTitleTextures()
    {
        m_backgroundImage.sprite = MainGameManager.getInstance().mainMenuTerrainSprite;
    }

    /// <summary>
    /// Lets user to check facebooklogin function already proceeded.
    /// </summary>
    private IEnumerator checkFbIfLoggedIn()
    {
        yield return new WaitForSeconds(0.5f);

        while (MainGameManager.getInstance().pluginSettingsLoaded == false)
            yield return null;

        showFbButton(!MainGameManager.getInstance().fbLoggedIn);
    }

	private IEnumerator loadApScene()
	{
		string sceneName = "APScene";
		SCENE sceneID = SCENE.AP;

        if ( SaveHandler.instance.appSaveData.isTutorialEnabled )
		{
			sceneName = "TutorialScene";
			sceneID = SCENE.TUTORIAL;
		}

        AsyncOperation op = SceneManager.LoadSceneAsync( sceneName, LoadSceneMode.Single );

        MainGameManager.getInstance().scene = sceneID;
        yield return new WaitUntil( () => op.isDone );
    }

    private void showNoInternetDialog()
    {
        if ( !Globals.hasInternet() )
        {
            OkPopup okPopup = PopupManager.getInstance().showGenericPopup<OkPopup>( Constants.GenericPopup.OK_POPUP );
            string internetPromptMessage = LocalizationManager.getInstance().getStringValue( "internetprompt_001" );
            okPopup.setPopupMessage = internetPromptMessage;
        }
    }
}
