using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop and settings panel that slides in and out through Animator triggers and hosts tabs.
/// </summary>
public class SlidingMenu : MonoBehaviour
{
    [SerializeField]
    private ShopCoinIndicator m_coinIndicator;
	[SerializeField]
    private Button m_toggleButton = null;
	[SerializeField]
    private Sprite m_buttonOutImage = null;
	[SerializeField]
    private Sprite m_buttonInImage = null;
    private bool m_isShowing = false;

    public System.Action toggleCallback;

	[SerializeField]
	private List<Button> m_tabButtons = new List<Button>();
    [SerializeField]
	private List<Tab> m_tabs = new List<Tab>();
	/// <summary>
	/// -1 means no tab chosen yet; Start sets it to 0 before any toggle.
	/// </summary>
	private int m_currentTab = -1;

	public bool isShowing
	{
		get { return m_isShowing; }
	}

    /// <summary>
    /// Called after the slide in animation is complete.
    /// </summary>
	public void onSlideIn()
	{
		// Runs when the slide-in animation finishes, so isShowing turns true only then; Escape is
		// ignored while sliding in.
		if (m_currentTab != -1)
			m_tabs[m_currentTab].onShow();
        m_toggleButton.GetComponent<Image>().sprite = m_buttonOutImage;
        m_isShowing = true;
	}

	public void onSlideOut()
	{
		m_toggleButton.GetComponent<Image>().sprite = m_buttonInImage;
		m_isShowing = false;
	}

    /// <summary>
    /// Toggles if the menu is shown or not.
    /// </summary>
    public void toggle()
    {
        if (m_isShowing)
        {
            // Tabs are saved when hiding starts, not when the slide-out ends, so edits persist
            // even if the animation is interrupted.
            GetComponent<Animator>().SetTrigger("Hide");

            // Save tabs
            foreach (Tab tab in m_tabs)
                tab.save();

            if (toggleCallback != null)
                toggleCallback();
            AudioManager.getInstance().playSfx( Sfx.SE_MENU_SLIDING );
            Globals.getTracking().sendLogScreenChange("MAIN_MENU");
        }
        else
        {
            // Relies on Start having set a valid tab; a toggle before Start would index with -1.
            m_tabs[m_currentTab].load();
            if (null != m_coinIndicator)
                m_coinIndicator.refresh();
            GetComponent<Animator>().SetTrigger("Show");
            AudioManager.getInstance().playSfx( Sfx.SE_MENU_SLIDING );
            Globals.getTracking().applySlidingMenuTracking(m_currentTab, m_tabs[m_currentTab]);
            checkForUnlockedCostume();
        }
    }

    /// <summary>
    /// Called when pressing the tab buttons to toggle the tabs.
    /// </summary>
    /// <param name="p_tab">Tab.</param>
    public void toggleTab(int p_tab)
    {
        AudioManager.getInstance().playSfx( Sfx.SE_MENU_TAB );

        // The outgoing tab saves before it is hidden so its changes are kept when switching.
        if (m_currentTab != -1)
        {
            m_tabs[m_currentTab].save();
            m_tabs[m_currentTab].gameObject.SetActive(false);
            m_tabButtons[m_currentTab].interactable = true;
        }

        m_tabs[p_tab].load();
        m_tabs[p_tab].gameObject.SetActive(true);
        // The active tab's button is made non-interactive so it cannot be re-selected.
        m_tabButtons[p_tab].interactable = false;
        m_currentTab = p_tab;

        Globals.getTracking().applySlidingMenuTracking(m_currentTab, m_tabs[m_currentTab]);
        checkForUnlockedCostume();
    }

	void Start()
	{
		m_currentTab = 0;
		m_tabs[m_currentTab].gameObject.SetActive(true);
		m_tabButtons[m_currentTab].interactable = false;
	}

	private void OnEnable()
	{
		SaveHandler.instance.saveData.onInventoryCoinsUpdated += onInventoryCoinChanged;
	}

	private void OnDisable()
	{
		SaveHandler.instance.saveData.onInventoryCoinsUpdated -= onInventoryCoinChanged;
	}

    /// <summary>
    /// Perform checks if the escape key has been pressed.
    /// </summary>
    void Update()
    {
        if ( m_isShowing && Input.GetKeyDown( KeyCode.Escape ) )
        {
            // check if a generic popup is open
            bool processPressedEsc = false;
            // An open generic popup takes the Escape press, so the menu stays open behind it.
            if ( PopupManager.getInstance().isGenericPopupOpen() )
            {
                processPressedEsc = true;
            }
            else if ( m_currentTab != -1 && m_tabs[m_currentTab].onBackButton() )
            {
                processPressedEsc = true;
            }

            // If any childen of the menu did not handle the back button, close the 
            // sliding menu.
            if ( !processPressedEsc )
            {
                // Closes the menu only when neither a popup nor the current tab handled Escape.
                toggle();
            }      
        }
    }

    /// <summary>
    /// Check if the new character is unlocked and attach it in shop 
    /// </summary>
    private void checkForUnlockedCostume()
    {
        // Tab 0 is treated as the shop; other tabs skip the costume check.
        if (m_currentTab == 0)
        {
            var m = m_tabs[m_currentTab];
            var shop = m.GetComponent<ShopScreen>();
            if (shop)
            {
                shop.checkCostumeUnlocked();
            }
        }
    }

	private void onInventoryCoinChanged()
	{
        if(null != m_coinIndicator)        
            m_coinIndicator.refresh();
	}
}
