/*
 * Describes one shop product as an editor-created asset, with text keys, icons, an item type, a
 * block of prices and a script string that ShopSettings interprets. ShopSettings keeps arrays of
 * these assets for each panel. It finds costume entries by the name after the first colon in the
 * script and applies bought scripts through applyProductScript. The properties only read and write
 * the serialized fields. OnEnable pads the price array so that indexed price reads stay in range
 * for older assets.
 */
using System;
using UnityEngine;

[CreateAssetMenu (fileName = "ShopData", menuName = "Game/Shop Data", order = 1)]
public class ShopData : AbstractAssetData
{
    /// <summary>
    /// Minimum length of the price array; OnEnable grows shorter serialized arrays to this size.
    /// </summary>
    public const int COSTUME_PRICE_COUNT = 5;

    [SerializeField]
    private string m_itemId;
    [SerializeField]
    private string m_itemName;
    [SerializeField]
    private Texture2D m_itemNameIcon;
    [SerializeField]
    private string m_itemDescriptionId;
    [SerializeField]
    private string m_itemProgressId;
    [SerializeField]
    private string m_itemUnlockId;
    [SerializeField]
    private Texture2D m_itemIcon;
    [SerializeField]
    private Texture2D m_itemPreview;
    [SerializeField]
    private ShopItemType m_itemType;
    /// <summary>
    /// itemPrice reads and writes slot 0 only; getItemPrice reads any slot.
    /// </summary>
    [SerializeField]
    private int[] m_itemPrice = new int[COSTUME_PRICE_COUNT];

    /// <summary>
    /// Colon-separated command read by ShopSettings, such as "Coin:50" to add 50 coins or
    /// "Game:Gold". For costume entries, the second part is the costume name that
    /// getCostumeWithType matches.
    /// </summary>
    [SerializeField]
    private string m_shopScript = string.Empty;
    [SerializeField]
    private string m_trackingID = string.Empty;

    [SerializeField]
    private bool m_isFragmentAbtainable = true;

    public string itemName
    {
        get
        {
            return m_itemName;
        }
        set
        {
            m_itemName = value;
        }
    }

    public Texture2D itemNameIcon
    {
        get
        {
            return m_itemNameIcon;
        }
        set
        {
            m_itemNameIcon = value;
        }
    }

    public string itemId
    {
        get
        {
            return m_itemId;
        }
        set
        {
            m_itemId = value;
        }
    }

    public string itemDescId
    {
        get
        {
            return m_itemDescriptionId;
        }
        set
        {
            m_itemDescriptionId = value;
        }
    }

    public string itemProgressId
    {
        get
        {
            return m_itemProgressId;
        }
        set
        {
            m_itemProgressId = value;
        }
    }

    public string itemUnlockId
    {
        get
        {
            return m_itemUnlockId;
        }
        set
        {
            m_itemUnlockId = value;
        }
    }

    public Texture2D itemIcon
    {
        get
        {
            return m_itemIcon;
        }
        set
        {
            m_itemIcon = value;
        }
    }

    public Texture2D itemPreview
    {
        get
        {
            return m_itemPreview;
        }
        set
        {
            m_itemPreview = value;
        }
    }

    public ShopItemType itemType
    {
        get
        {
            return m_itemType;
        }
        set
        {
            m_itemType = value;
        }
    }

    public int itemPrice
    {
        get
        {
            return m_itemPrice[0];
        }
        set
        {
            m_itemPrice[0] = value;
        }
    }

    public string shopScript
    {
        get
        {
            return m_shopScript;
        }
        set
        {
            m_shopScript = value;
        }
    }

    public string trackingID
    {
        get
        {
            return m_trackingID;
        }
        set
        {
            m_trackingID = value;
        }
    }

    public bool isFragmentAttainable
    {
        get {
            return m_isFragmentAbtainable;
        }
        set
        {
            m_isFragmentAbtainable = value;
        }
    }

    /// <summary>
    /// Throws IndexOutOfRangeException when i is negative or past the array end, so slots 0 to 4
    /// are only guaranteed after OnEnable has run.
    /// </summary>
    public int getItemPrice(int i)
    {
        return m_itemPrice[i];
    }

    public override string getAssetDataName()
    {
        return "Shop Data";
    }

    public override bool createAssetData()
    {
        return false;
    }

    public void OnEnable()
    {
        if(m_itemPrice == null)
        {
            m_itemPrice = new int[COSTUME_PRICE_COUNT];
        }
        else if(m_itemPrice.Length < COSTUME_PRICE_COUNT)
        {
            // Array.Resize keeps the existing prices and fills the new slots with 0, so a 3-entry
            // array becomes [a, b, c, 0, 0]; longer arrays are left as they are.
            Array.Resize(ref m_itemPrice, COSTUME_PRICE_COUNT);
        }
    }

    public override AbstractAssetData clone()
    {
        ShopData newShopData = ScriptableObject.CreateInstance<ShopData>();
        newShopData.m_itemName = m_itemName;
        newShopData.m_itemDescriptionId = m_itemDescriptionId;
        newShopData.m_itemIcon = m_itemIcon;
        return newShopData;
    }
}
