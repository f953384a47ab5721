using UnityEngine;

/// <summary>
/// Asset data for a friend that can be bought and equipped before a run; it is stored under the
/// "Friends" folder and named after the asset.
/// </summary>
public abstract class Friends : AbstractAssetData
{
    /// <summary>
    /// Friends's Enable Sprite.
    /// </summary>
    [SerializeField]
    protected Sprite m_enableSprite;

    /// <summary>
    /// Friends's Disable Sprite.
    /// </summary>
    [SerializeField]
    protected Sprite m_disableSprite;

    /// <summary>
    /// Friend's name
    /// </summary>
    [SerializeField]
    protected Sprite m_nameSprite;

    /// <summary>
    /// What Currency to be used to buy and equip this friend
    /// </summary>
    [SerializeField]
    protected Constants.Currency m_currencyType;

    /// <summary>
    /// Cost to buy and equippt this friend
    /// </summary>
    [SerializeField]
    protected int m_price;
    
    /// <summary>
    /// Gets or Sets Friend's Enable Sprite
    /// </summary>
    public Sprite enableSprite
    {
        get { return m_enableSprite; }
        set { m_enableSprite = value; }
    }
    
    /// <summary>
    /// Gets or Sets Friend's Disable Sprite
    /// </summary>
    public Sprite disableSprite
    {
        get { return m_disableSprite; }
        set { m_disableSprite = value; }
    }

    /// <summary>
    /// Gets or sets Friend's name sprite
    /// </summary>
    public Sprite nameSprite 
    {
        get { return m_nameSprite; }
        set { m_nameSprite = value; }
    }

    /// <summary>
    /// Price of the character
    /// </summary>
    public int price
    {
        get { return m_price; }
        set { m_price = value; }
    }

    /// <summary>
    /// Currency of this friend
    /// </summary>
    public Constants.Currency currency
    {
        get { return m_currencyType; }
        set { m_currencyType = value; }
    }
    #region AbstractAssetData
    public override string getAssetDataName()
    {
        return name;
    }

    public override string getFolder()
    {
        return "Friends";
    }

    /// <summary>
    /// Always reports success; there is no extra data to create.
    /// </summary>
    public override bool createAssetData()
    {
        return true;
    }
    #endregion AbstractAssetData
}
