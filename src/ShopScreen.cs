/*
 * Runs the shop menu tab, switching between a coin panel and a costume panel. It shows the shop
 * tutorial once and routes the back button to the dialog popup or the tutorial. setShopMode sends
 * a tracking event only on a real mode change, but always refreshes the tab buttons and panels.
 * checkCostumeUnlocked announces newly completed costumes one popup at a time and re-runs after
 * each confirmation until none are left.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopScreen : Tab
{
    public enum ShopMode
    {
        Coin, Costume
    }

    [SerializeField] private MenuTutorial m_shopTutorial;

    [SerializeField] private Button m_coinTabButton;
    [SerializeField] private Button m_costumeTabButton;

    [SerializeField] private GameObject m_coinTab;
    [SerializeField] private GameObject m_costumeTab;

    [SerializeField] private ShopDialogPopup m_dialogPopup;

    private ShopMode m_shopMode;

    /// <summary>
    /// Integer entry point for setShopMode: 0 is Coin, 1 is Costume, and any other value is
    /// ignored.
    /// </summary>
    public void setShopMode(int p_mode)
    {
        if(p_mode == 0) setShopMode(ShopMode.Coin);
        else if(p_mode == 1) setShopMode(ShopMode.Costume);
    }

    public ShopMode shopMode
    {
        get
        {
            return m_shopMode;
        }
    }

    public override void onShow()
    {
        // Bit 2 of tutorialsSeen marks the shop tutorial. It is set and saved before the tutorial
        // is shown, so it appears only on the first visit.
        if ((SaveHandler.instance.appSaveData.tutorialsSeen & 2) == 0)
        {
            SaveHandler.instance.appSaveData.tutorialsSeen |= 2;
            SaveHandler.instance.save(2);

            m_shopTutorial.show();
        }
    }

    /// <summary>
    /// Returns true when the shop handled the press: an open dialog is closed, and a showing
    /// tutorial swallows the press. Returning false leaves the press to the caller.
    /// </summary>
    public override bool onBackButton()
    {
        if (m_dialogPopup.gameObject.activeSelf)
        {
            m_dialogPopup.closePopup();

            return true;
        }
        else if (m_shopTutorial.isShowing)
        {
            return true;
        }

        return false;
    }

    public void checkCostumeUnlocked()
    {
        for(int i = 0; i < 5; ++i)
        {
            // The costume is marked as announced and saved before the popup, so a repeated check
            // never shows it twice. The break limits each pass to one popup.
            if(SaveHandler.instance.saveData.isCostumeFragmentsComplete((SnoopyCostumeType)i) && !SaveHandler.instance.saveData.m_hasShownUnlockedCostume[i])
            {
                SaveHandler.instance.saveData.m_hasShownUnlockedCostume[i] = true;
                SaveHandler.instance.save(1);
                ShopData newCostume = SingletonAsset<ShopSettings>.instance.getCostumeWithType((SnoopyCostumeType)i);
                OkPopup popup = PopupManager.getInstance().showGenericPopup<OkPopup>(Constants.GenericPopup.OK_POPUP);
                string unlockedText = string.Format(LocalizationManager.getInstance().getStringValue("shop_congratulations"), LocalizationManager.getInstance().getStringValue(newCostume.itemName));
                popup.setPopupMessage = unlockedText;
                // Confirming waits 0.5 seconds and scans again, so the next completed costume, if
                // any, gets its own popup.
                popup.onConfirm = recheckCostumeUnlocked;

                break;
            }
        }
    }

    private void recheckCostumeUnlocked()
    {
        StartCoroutine(costumeCoroutineCheck());
    }

    private System.Collections.IEnumerator costumeCoroutineCheck()
    {
        yield return new WaitForSeconds(0.5f);

        checkCostumeUnlocked();
    }

    // Use this for initialization
    void Start()
    {
        m_coinTabButton.onClick.AddListener(
            () =>
            {
                setShopMode(ShopMode.Coin);
            }
        );
        m_coinTabButton.onClick.AddListener(
            () =>
            {
                AudioManager.getInstance().playSfx(Sfx.SE_CONFIRM);
            }
        );
        m_costumeTabButton.onClick.AddListener(
            () =>
            {
                setShopMode(ShopMode.Costume);
            }
        );
        m_costumeTabButton.onClick.AddListener(
            () =>
            {
                AudioManager.getInstance().playSfx(Sfx.SE_CONFIRM);
            }
        );

        m_dialogPopup.gameObject.SetActive(false);
    }

    void OnEnable() {
        // Both panels are hidden first and setShopMode turns the coin panel back on. Since
        // m_shopMode starts as Coin, entering on the coin tab sends no tracking event.
        m_coinTab.SetActive(false);
        m_costumeTab.SetActive(false);
        m_coinHolder.SetActive(true);

        setShopMode(ShopMode.Coin); // set to coin first because there's some logic in there
    }

    void OnDisable() {
        m_coinTab.SetActive(false);
        m_costumeTab.SetActive(false);
    }

    private void setShopMode(ShopMode p_mode)
    {
        if (m_shopMode != p_mode)
        {
            if (p_mode == ShopMode.Coin)
            {
                Globals.getTracking().sendLogScreenChange("ITEM_TAB");
            }
            else
            {
                Globals.getTracking().sendLogScreenChange("COSTUME_TAB");
            }
        }

        // The visual state is applied even when the mode is unchanged, which OnEnable relies on
        // after hiding both panels.
        m_shopMode = p_mode;

        if(m_shopMode == ShopMode.Coin)
        {
            // The active tab's button is made non-interactable so it cannot be pressed again.
            m_coinTabButton.interactable = false;
            m_costumeTabButton.interactable = true;

            m_coinTab.SetActive(true);
            m_costumeTab.SetActive(false);
        }
        else if(m_shopMode == ShopMode.Costume)
        {
            m_coinTabButton.interactable = true;
            m_costumeTabButton.interactable = false;

            m_coinTab.SetActive(false);
            m_costumeTab.SetActive(true);
        }   
    }
}
