/*
 * Runs the settings tab. It has sound, music, tutorial and notification toggles that mirror and
 * save the app save data, buttons for the EULA page, the credits and a support mail, and a
 * Facebook profile area. Labels are localized in Start. The screen listens for network status from
 * Start until OnDestroy and also applies the current status on each enable, disabling the
 * external-link buttons and hiding the Facebook group while offline.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class ExtraScreen : Tab, INetStatusListener
{
    [SerializeField]
    private CreditScreen m_creditTab;
    [Header("Square buttons")]
    [SerializeField]
    private Toggle m_sfxToogle;
    [SerializeField]
    private Toggle m_bgmToggle;

    [Header("Long buttons")]
    [SerializeField]
    private Toggle m_howToPlayToggle;
    [SerializeField]
    private Toggle m_notificationToggle;
    [SerializeField]
    private Button m_eulaButton;
    [SerializeField]
    private Button m_creditsButton;
    [SerializeField]
    private Button m_inquiryButton;

    [Header("Facebook group")]
    [SerializeField]
    private GameObject m_facebookGroup;
    [SerializeField]
    private FBProfilePicture m_profilePicture;

    /// <summary>
    /// True while OnEnable loads the saved values into the toggles, so the handlers skip their
    /// confirm sound.
    /// </summary>
    [HideInInspector]
    public bool isInitializing = false;

    private void Start()
    {
        Globals.addNetStatusListener(this);

        SetButtonText(m_inquiryButton.gameObject, "es_inquiry");
        SetButtonText(m_eulaButton.gameObject, "es_eula");
        SetButtonText(m_creditsButton.gameObject, "es_credits");
        
        SetButtonText(m_notificationToggle.gameObject, "es_notifications");
        SetButtonText(m_howToPlayToggle.gameObject, "es_tutorial");

        SetButtonText(m_profilePicture.gameObject, "mm_fb_not_you");
    }

    private void OnDestroy()
    {
        Globals.removeNetStatusListener(this);
    }

    private void OnEnable()
    {
        isInitializing = true;

        // Hides m_coinHolder whenever this tab is enabled.
        m_coinHolder.SetActive(false);

        // Setting isOn raises the toggle's value-changed event when the value differs, so any
        // handler wired to it runs and saves again here, kept silent by isInitializing.
        m_sfxToogle.isOn = SaveHandler.instance.appSaveData.isSFXEnabled;
        m_bgmToggle.isOn = SaveHandler.instance.appSaveData.isBGMEnabled;

        m_notificationToggle.isOn = SaveHandler.instance.appSaveData.isNotifyEnabled;
        m_howToPlayToggle.isOn = SaveHandler.instance.appSaveData.isTutorialEnabled;

        isInitializing = false;

        onNetStatusChange(Globals.hasInternet());
    }

    public override bool onBackButton()
    {
        // Returning true tells the caller the back press was used to close the credits; false
        // leaves the press to the caller.
        if (m_creditTab.gameObject.activeSelf)
        {
            m_creditTab.close();

            return true;
        }

        return false;
    }

    //With 'true/false'; changed to false/true since toggles "Sound" with ON; "Mute" with OFF
    public void onSfxToggle(bool p_value)
    {
        AudioManager.getInstance().muteSfx = !p_value;
        SaveHandler.instance.appSaveData.isSFXEnabled = p_value;
        SaveHandler.instance.save(SaveHandler.SAVE_APPDATA);

        if (!isInitializing)
        {
            AudioManager.getInstance().playSfx(Sfx.SE_CONFIRM);
        }
    }

    public void onBgmToggle(bool p_value)
    {
        AudioManager.getInstance().muteBgm = !p_value;
        SaveHandler.instance.appSaveData.isBGMEnabled = p_value;
        SaveHandler.instance.save(SaveHandler.SAVE_APPDATA);

        if (!isInitializing)
        {
            AudioManager.getInstance().playSfx(Sfx.SE_CONFIRM);
        }
    }

    public void onHowToPlayToggle(bool p_value)
    {
        SaveHandler.instance.appSaveData.isTutorialEnabled = p_value;
        SaveHandler.instance.save(SaveHandler.SAVE_APPDATA);

        if (!isInitializing)
        {
            AudioManager.getInstance().playSfx(Sfx.SE_CONFIRM);
        }
    }

    public void onNotificationToggle(bool p_value)
    {
        SaveHandler.instance.appSaveData.isNotifyEnabled = p_value;
        SaveHandler.instance.save(SaveHandler.SAVE_APPDATA);

        // Passes on the value just saved, keeping the notification service in step with the save
        // data.
        Gaia.setNotificationEnabled(SaveHandler.instance.appSaveData.isNotifyEnabled);

        if (!isInitializing)
        {
            AudioManager.getInstance().playSfx(Sfx.SE_CONFIRM);
        }
    }

    public void onEulaButton()
    {
        Application.OpenURL("http://eula.example/downhill_dash_eula.html");
        AudioManager.getInstance().playSfx(Sfx.SE_CONFIRM);
    }

    public void onCreditsButton()
    {
        // The credits open as an overlay, which onBackButton or the credit screen's close hides
        // again.
        m_creditTab.gameObject.SetActive(true);
        AudioManager.getInstance().playSfx(Sfx.SE_CONFIRM);
    }

    public void onInquiryButton()
	{
        // Opens the mail client with a prefilled subject and an empty body.
        Application.OpenURL("mailto:support@mail.example?subject=Inquiry <Snoopy Downhill Dash>&body=");
        AudioManager.getInstance().playSfx(Sfx.SE_CONFIRM);
	}

    private static void SetButtonText(GameObject p_button, string p_textLocId)
    {
        // Looks for the label on the object first, then on its children including inactive ones.
        // If none is found the label is left unchanged, and a missing localization key shows the
        // key itself.
        Text buttonText = p_button.GetComponent<Text>();
        if (!buttonText)
        {
            buttonText = p_button.GetComponentInChildren<Text>(true);
        }

        if (buttonText)
        {
            buttonText.text = LocalizationManager.getInstance().getStringValue(p_textLocId);
        }
    }

    private void refreshFbImage()
    {
        // When logged in the profile picture is downloaded; otherwise the image is cleared so an
        // earlier user's picture does not stay.
        if (Tools.SNS.SnsManager.isLoggedIn())
        {
            m_profilePicture.downloadFbImage();
        }
        else
        {
            m_profilePicture.clearImage();
        }
    }

    #region INetStatusListener
    public void onNetStatusChange(bool p_hasInternet)
    {
        m_eulaButton.interactable = p_hasInternet;
        m_inquiryButton.interactable = p_hasInternet;

        m_facebookGroup.SetActive(p_hasInternet);

        // The picture is refreshed only when online, since the Facebook group is hidden otherwise.
        if (p_hasInternet)
            refreshFbImage();
    }
    #endregion
}
