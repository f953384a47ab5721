/*
 * Drives one product row in the shop. Write-only properties push a name sprite, description, price
 * text, ad timer text and icon into the serialized UI elements. The buy and watch-ad buttons are
 * exposed so other code can attach click handlers. Setting ItemType switches which set of controls
 * is visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopProductBar : MonoBehaviour
{
    [SerializeField] private Image m_productName;
    [SerializeField] private Text m_productDescription;
    [SerializeField] private Image m_itemIcon;

    [SerializeField] private Text m_coinPrice;
    [SerializeField] private Button m_buyButton;

    [SerializeField] private Text m_adTimerText;
    [SerializeField] private Button m_watchAdButton;

    private ShopItemType m_itemType;
    /// <summary>
    /// Kept for callers only; nothing in this class reads it.
    /// </summary>
    private long m_adsTimeStamp;

    public long AdsTimeStamp
    {
        get
        {
            return m_adsTimeStamp;
        }

        set
        {
            m_adsTimeStamp = value;
        }
    }

    public Sprite ProductName
    {
        set
        {
            m_productName.sprite = value;
        }
    }

    public string ProductDescription
    {
        set
        {
            m_productDescription.text = value;
        }
    }

    public string CoinPriceText
    {
        set
        {
            m_coinPrice.text = value;
        }
    }

    public string AdTimerText
    {
        set
        {
            m_adTimerText.text = value;
        }
    }

    public Sprite Icon
    {
        set
        {
            m_itemIcon.sprite = value;
        }
    }

    public Button WatchAdButton
    {
        get
        {
            return m_watchAdButton;
        }
    }

    public Button BuyButton
    {
        get
        {
            return m_buyButton;
        }
    }

    public ShopItemType ItemType
    {
        get
        {
            return m_itemType;
        }

        set
        {
            m_itemType = value;

            // COINS shows the price and buy button and hides the ad timer and watch-ad button; ADS
            // does the reverse. Any value other than these two only updates m_itemType and leaves
            // visibility as it was.
            switch (value)
            {
                case ShopItemType.COINS:
                    {
                        m_coinPrice.gameObject.SetActive(true);
                        m_buyButton.gameObject.SetActive(true);

                        m_adTimerText.gameObject.SetActive(false);
                        m_watchAdButton.gameObject.SetActive(false);
                        break;
                    }

                case ShopItemType.ADS:
                    {
                        m_coinPrice.gameObject.SetActive(false);
                        m_buyButton.gameObject.SetActive(false);

                        m_adTimerText.gameObject.SetActive(true);
                        m_watchAdButton.gameObject.SetActive(true);
                        break;
                    }
            }
        }
    }

}
