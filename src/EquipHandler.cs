/*
 * Lets the player pick a friend and up to three powerups before a run, while keeping a running
 * coin total. load reads the coin balance and the equipped friend and powerups from the briefing
 * session and marks the tab unsaved; Update then refreshes the friend display. Friend scrolling
 * and powerup button callbacks feed the same recomputation. The friend cost plus the coin-priced
 * powerup cost gives the total, which is subtracted from the balance for display. Buttons are then
 * enabled or disabled by what is still affordable. save, which also runs on disable, writes the
 * choices and total cost back to the session once per load.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Brilelia.ResourceCache;

public class EquipHandler : Tab
{
    private const int MAX_POWERUP = 3;

    [SerializeField]
    private ShopCoinIndicator m_coinTxt;

    [SerializeField]
    [Header("Friends")]
    private Sprite[] m_currencySprite = null;

    [SerializeField]
    private Image m_friendImage;
    [SerializeField]
    private Image m_friendName;
    [SerializeField]
    private Image m_checkImage;
    [SerializeField]
    private Image m_currency;
    [SerializeField]
    private Text m_priceTxt;

    [SerializeField]
    [Header("Powerups")]
    private Button[] m_powerUpBtns;
    [SerializeField]
    private Image m_descriptionBox;
    [SerializeField]
    private Text m_description;

    /// <summary>
    /// Parallel to m_selectedPowerupPriceList: index i in both lists refers to the same powerup, so
    /// removals must keep them aligned.
    /// </summary>
    private List<Constants.PowerupIds> m_selectedPowerupList;
    /// <summary>
    /// Each entry holds the currency value and the price passed by the button callback.
    /// </summary>
    private List<Tuple<int, int>> m_selectedPowerupPriceList;

    private bool m_updateUI = false;

    private int m_currentCoin = 0;
    /// <summary>
    /// Balance minus the total cost of the current choices; all affordability checks compare
    /// against this, not against the raw balance.
    /// </summary>
    private int m_displayedCoin = 0;
    private int m_totalCostCoin = 0;
    private int m_totalFriendCostCoin = 0;
    private int m_totalPowerupCostCoin = 0;

    private CharacterFriendsIds m_selectedFriend = CharacterFriendsIds.NONE;
    private List<CharacterFriend> m_friendsList = new List<CharacterFriend>();
    /// <summary>
    /// Index of the powerup button whose description pointer is shown, or -1 when none has been
    /// shown yet.
    /// </summary>
    private int m_showingDescription = -1;

    /// <summary>
    /// True means nothing is pending, so save returns early; load sets it to false.
    /// </summary>
    private bool m_infoSaved = true;

    public void next()
    {
        // Wraps past SHERMY back to SNOOPY; the display itself refreshes in the next Update.
        m_selectedFriend++;
        if (m_selectedFriend > CharacterFriendsIds.SHERMY)
        {
            m_selectedFriend = CharacterFriendsIds.SNOOPY;
        }

        AudioManager.getInstance().playSfx(Sfx.SE_CHARACTER_SCROLLING);
        m_updateUI = true;
    }

    public void previous()
    {
        // Wraps below SNOOPY to SHERMY, the upper bound next() uses.
        m_selectedFriend--;
        if (m_selectedFriend < CharacterFriendsIds.SNOOPY)
        {
            m_selectedFriend = CharacterFriendsIds.SHERMY;
        }

        AudioManager.getInstance().playSfx(Sfx.SE_CHARACTER_SCROLLING);
        m_updateUI = true;
    }

    public CharacterFriendsIds selectedFriend() { return m_selectedFriend; }

    public void reset()
    {
        m_friendImage.sprite = null;
        m_friendName.sprite = null;
        m_currency.sprite = null;
        m_priceTxt.text = string.Empty;

        m_selectedFriend = CharacterFriendsIds.SNOOPY;
    }

    public override void save()
    {
        if (m_infoSaved)
        {
            return;
        }

        // A friend other than SNOOPY is stored only when a coin cost was charged for it; otherwise
        // the session keeps its previously equipped friend.
        if (m_totalFriendCostCoin > 0 || m_selectedFriend == CharacterFriendsIds.SNOOPY)
        {
            SessionData.instance.briefingSession.equippedFriend = m_selectedFriend;
        }

        if (SessionData.instance.briefingSession.equippedPowerups.Count > 0)
        {
            SessionData.instance.briefingSession.equippedPowerups.Clear();
        }

        // The session's powerup list is replaced by the current selection, not merged with it.
        SessionData.instance.briefingSession.equippedPowerups.AddRange(m_selectedPowerupList);
        SessionData.instance.briefingSession.equipCost = m_totalCostCoin;

        for (int i = 0; i < m_powerUpBtns.Length; i++)
        {
            m_powerUpBtns[i].GetComponent<BriefingPowerupButton>().reset();
        }

        // Local lists and button states are cleared after copying, so the next load rebuilds them
        // from the session.
        m_selectedPowerupList.Clear();
        m_selectedPowerupPriceList.Clear();

        m_infoSaved = true;
    }

    public override void load()
    {
        m_currentCoin = SaveHandler.instance.saveData.inventoryCoins;

        m_selectedFriend = SessionData.instance.briefingSession.equippedFriend;

        if (m_selectedPowerupList == null)
        {
            m_selectedPowerupList = new List<Constants.PowerupIds>();
        }

        if (m_selectedPowerupPriceList == null)
        {
            m_selectedPowerupPriceList = new List<Tuple<int, int>>();
        }

        m_selectedPowerupList.Clear();
        m_selectedPowerupPriceList.Clear();

        for (int i = 0; i < m_powerUpBtns.Length; i++)
        {
            BriefingPowerupButton btn = m_powerUpBtns[i].GetComponent<BriefingPowerupButton>();
            if (SessionData.instance.briefingSession.equippedPowerups.Contains(btn.id) == true)
            {
                btn.select();
            }
        }

        m_updateUI = true;
        m_infoSaved = false;
    }

    void Awake()
    {
        // Works on a copy of the configured friend list, which is indexed by the
        // CharacterFriendsIds value, so its order must match that enum.
        m_friendsList = SingletonAsset<BriefingSettings>.instance.getFriendListDuplicate();
        
        for (int i = 0; i < m_powerUpBtns.Length; i++)
        {
            // Every powerup button reports its toggles through isSelected.
            m_powerUpBtns[i].gameObject.GetComponent<BriefingPowerupButton>().callback = isSelected;
        }
    }

    void OnEnable()
    {
        m_coinHolder.SetActive(true);
    }

    void OnDisable()
    {
        // Leaving the tab commits the selection before the coin indicator refreshes.
        save();
        m_coinTxt.refresh();
    }

    void Update()
    {
        if(m_updateUI)
        {
            updateFriend();
            m_updateUI = false;
        }
    }

    void updateCoins()
    {
        // Example: with 500 coins, a 300-coin friend and a 100-coin powerup chosen, the display
        // shows 100.
        m_displayedCoin = m_currentCoin - m_totalCostCoin;
        m_coinTxt.value = m_displayedCoin;
    }

    void resetFriendCost()
    {
        m_totalFriendCostCoin = 0;
        computeTotalCost();
    }

    void resetPowerupCost()
    {
        m_totalPowerupCostCoin = 0;
        computeTotalCost();
    }

    void computeTotalCost()
    {
        m_totalCostCoin = m_totalFriendCostCoin + m_totalPowerupCostCoin;
        updateCoins();
    }

    private void updateFriend()
    {
        // Clearing the friend cost first frees those coins, so the newly shown friend is judged
        // without the previous friend's price.
        resetFriendCost();
        checkAvailableCharacter();
        
        m_priceTxt.text = m_friendsList[(int)m_selectedFriend].price.ToString();
        m_friendName.sprite = m_friendsList[(int)m_selectedFriend].nameSprite;

        Globals.getTracking().setPurchasedFriend(m_selectedFriend, m_friendsList[(int)m_selectedFriend].price);
    }

    void checkAvailableCharacter()
    {
        updateCoins();
        
        for (int i = 0; i < m_friendsList.Count; i++)
        {
			Constants.Currency currencyContext = m_friendsList[(int)m_selectedFriend].currency;
			int priceContext = m_friendsList[(int)m_selectedFriend].price;
			
            switch (currencyContext)
            {
                case Constants.Currency.COIN:
                    m_currency.sprite = m_currencySprite[1];
                    // The loop repeats this for the selected friend, and the second test keeps the
                    // friend charged on later passes, once m_displayedCoin already has its price
                    // taken out. For example, with 400 coins displayed and a price of 300, the
                    // first pass charges 300.
                    if (m_displayedCoin >= priceContext || m_totalFriendCostCoin > 0)
                    {
                        m_totalFriendCostCoin = priceContext;
                        m_friendImage.sprite = m_friendsList[(int)m_selectedFriend].enableSprite;
                        m_checkImage.enabled = true;
                    }
                    else
                    {
                        m_friendImage.sprite = m_friendsList[(int)m_selectedFriend].disableSprite;
                        m_checkImage.enabled = false;
                    }
                    break;
                // A friend in any other currency is always shown as available and adds no coin
                // cost.
                default:
                    m_currency.sprite = m_currencySprite[0];
                    m_friendImage.sprite = m_friendsList[(int)m_selectedFriend].enableSprite;
                    m_checkImage.enabled = true;
                    break;
            }
            computeTotalCost();
            isPowerupSelectedMax();
            checkAvailablePowerups();
        }
    }

    /// <summary>
    /// Called by a powerup button with its id, currency value and price; it toggles the powerup in
    /// or out of the selection and then reruns every cost and availability check.
    /// </summary>
    private void isSelected(Constants.PowerupIds p_id, int p_currency, int p_price)
    {
        // Zeroing first is required because computePowerupCost adds onto the running total instead
        // of replacing it.
        resetPowerupCost();
        if (m_selectedPowerupList.Contains(p_id))
        {
            // The index is taken before Remove so that the matching entry can be removed from the
            // parallel price list.
            int _listIdx = m_selectedPowerupList.IndexOf(p_id);
            m_selectedPowerupList.Remove(p_id);
            m_selectedPowerupPriceList.RemoveAt(_listIdx);

            m_descriptionBox.enabled = false;

            foreach (Button btn in m_powerUpBtns)
            {
                btn.GetComponent<BriefingPowerupButton>().setPointerEnabled(false);
            }

            m_description.text = string.Empty;
        }
        else
        {
            m_selectedPowerupList.Add(p_id);
            m_selectedPowerupPriceList.Add(new Tuple<int, int>(p_currency, p_price));
            m_descriptionBox.enabled = true;

            if (m_showingDescription != -1)
            {
                m_powerUpBtns[m_showingDescription].GetComponent<BriefingPowerupButton>().setPointerEnabled(false);
            }

            // Buttons are looked up by the numeric value of the powerup id, so m_powerUpBtns must
            // be ordered by Constants.PowerupIds.
            BriefingPowerupButton _btn = m_powerUpBtns[(int)p_id].GetComponent<BriefingPowerupButton>();
            _btn.setPointerEnabled(true);
            m_showingDescription = (int)p_id;
			string strContext = LocalizationManager.getInstance().getStringValue(_btn.descriptionId);
			m_description.text = string.Format(strContext, _btn.descriptionValue);
        }

        computePowerupCost();
        isPowerupSelectedMax();
        checkAvailablePowerups();
        checkAvailableCharacter();
    }

    void isPowerupSelectedMax()
    {
        // Below three selections every button is enabled, and at three or more every button is
        // disabled; checkAvailablePowerups then refines the coin-priced ones.
        if (m_selectedPowerupList.Count < MAX_POWERUP)
        {
            enabledButtons();
        }

        if (m_selectedPowerupList.Count >= MAX_POWERUP)
        {
            disabledButtons();
        }
    }

    void computePowerupCost()
    {
        for (int i = 0; i < m_selectedPowerupPriceList.Count; i++)
        {
            // Only entries whose currency value is 1 add to the coin cost.
            if (m_selectedPowerupPriceList[i].First == 1)
            {
                m_totalPowerupCostCoin += m_selectedPowerupPriceList[i].Second;
            }
        }
        computeTotalCost();
    }

    void checkAvailablePowerups()
    {
        updateCoins();

        for (int i = 0; i < m_powerUpBtns.Length; i++)
        {
			Constants.Currency currencyContext = m_powerUpBtns[i].gameObject.GetComponent<BriefingPowerupButton>().getCurrency();
			int priceContext = m_powerUpBtns[i].gameObject.GetComponent<BriefingPowerupButton>().getPrice();

            // Buttons in any other currency are not touched here and keep the state set by
            // isPowerupSelectedMax.
            switch (currencyContext)
            {
                case Constants.Currency.COIN:
                    BriefingPowerupButton briefingPowerUpButton = m_powerUpBtns[i].GetComponent<BriefingPowerupButton>();
                    // && binds tighter than ||, so a selected button always stays enabled for
                    // deselection, while an unselected one needs enough coins and fewer than three
                    // selections.
                    bool context = briefingPowerUpButton.isSelected || m_displayedCoin >= priceContext && totalSelectedPowerups() < MAX_POWERUP;
                    briefingPowerUpButton.setEnabled(context);
                    break;
            }
        }
    }

    private int totalSelectedPowerups()
    {
        return m_selectedPowerupList.Count;
    }

    private void disabledButtons()
    {
        for (int i = 0; i < m_powerUpBtns.Length; i++)
        {
            m_powerUpBtns[i].GetComponent<BriefingPowerupButton>().setEnabled(false);
        }
    }

    private void enabledButtons()
    {
        for (int i = 0; i < m_powerUpBtns.Length; i++)
        {
            m_powerUpBtns[i].GetComponent<BriefingPowerupButton>().setEnabled(true);
        }
    }
}
