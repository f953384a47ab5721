using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One panel of the shop tab. It makes a ShopProductBar row for each ShopData of its lists (the
/// coin panel: the coin and ads lists; the costume panel: the costume list), keeps the rows' texts
/// up to date and handles their buttons.
/// </summary>
public class ShopPanel : MonoBehaviour
{
    /// <summary>
    /// An ads row can be watched again one day after its last video.
    /// </summary>
    private const int ADS_COOLDOWN_MINUTES = 1440;

    /// <summary>
    /// Index of the coins icon in the transaction popup.
    /// </summary>
    private const int TRANSACTION_COINS_ICON = 0;

    [SerializeField] private ShopScreen.ShopMode m_shopMode;
    [SerializeField] private ShopProductBar m_productBarPrefab;
    [SerializeField] private ShopDialogPopup m_dialogPopup;
    [SerializeField] private ShopScreen m_shopScreen;

    private List<ShopProductBar> m_bars = new List<ShopProductBar>();
    private List<ShopData> m_barData = new List<ShopData>();

    /// <summary>
    /// Server time in 1/10000 s, read when the panel opens and then moved on by frame time; 0
    /// while the server cannot tell it.
    /// </summary>
    private long m_serverTime;

    void Start()
    {
        ShopSettings settings = SingletonAsset<ShopSettings>.instance;
        if (m_shopMode == ShopScreen.ShopMode.Coin)
        {
            createBars(settings.coinPanelShopData);
            createBars(settings.adsPanelShopData);
        }
        else
        {
            createBars(settings.costumePanelShopData);
        }
    }

    void OnEnable()
    {
        string timestamp = MainGameManager.getInstance().getServerTimeStamp();
        m_serverTime = Globals.isValidTimeStamp(timestamp) ? long.Parse(timestamp) : 0;

        // The store's item list gives the coin packs their prices.
        if (m_shopMode == ShopScreen.ShopMode.Coin && Singleton<PluginManager>.instance.isGaiaInitialized)
        {
            Singleton<PluginManager>.instance.updateIapItems();
        }
    }

    void Update()
    {
        if (m_serverTime != 0)
        {
            m_serverTime += (long)(10000f * Time.deltaTime);
        }

        for (int i = 0; i < m_bars.Count; ++i)
        {
            refreshBar(m_bars[i], m_barData[i]);
        }
    }

    private void createBars(ShopData[] p_list)
    {
        foreach (ShopData data in p_list)
        {
            ShopProductBar bar = Instantiate(m_productBarPrefab);
            // Rows come from one prefab, so each is named after its item to be told apart.
            bar.name = data.itemName;
            bar.transform.SetParent(transform, false);
            bar.gameObject.SetActive(true);
            bar.ItemType = data.itemType;
            bar.ProductName = createSprite(data.itemNameIcon);
            bar.Icon = createSprite(data.itemIcon);
            bar.ProductDescription = LocalizationManager.getInstance().getStringValue(data.itemDescId);

            int adsIndex = Array.IndexOf(SingletonAsset<ShopSettings>.instance.adsPanelShopData, data);
            if (adsIndex != -1)
            {
                bar.AdsTimeStamp = getAdsAvailableTime(adsIndex);
            }

            bar.BuyButton.onClick.AddListener(() => { onBuyButton(data); });
            bar.WatchAdButton.onClick.AddListener(() => { onWatchAdButton(bar, data, adsIndex); });

            m_bars.Add(bar);
            m_barData.Add(data);
        }
    }

    private Sprite createSprite(Texture2D p_texture)
    {
        Sprite sprite = Sprite.Create(p_texture, new Rect(0, 0, p_texture.width, p_texture.height), Vector2.one * 0.5f);
        sprite.name = p_texture.name;
        return sprite;
    }

    private void refreshBar(ShopProductBar p_bar, ShopData p_data)
    {
        LocalizationManager loc = LocalizationManager.getInstance();
        SaveHandler.SaveData save = SaveHandler.instance.saveData;

        if (p_data.itemType == ShopItemType.ADS)
        {
            // Unix seconds, as AdsTimeStamp holds them.
            long secondsLeft = p_bar.AdsTimeStamp - m_serverTime / 10000;
            if (m_serverTime == 0)
            {
                p_bar.AdTimerText = string.Format(loc.getStringValue("shop_ads_timer"), "??:??:??");
            }
            else if (secondsLeft > 0)
            {
                p_bar.AdTimerText = string.Format(loc.getStringValue("shop_ads_timer"), TimeSpan.FromSeconds(secondsLeft).ToString());
            }
            else
            {
                p_bar.AdTimerText = loc.getStringValue("shop_ads_ready");
            }
            p_bar.WatchAdButton.interactable = m_serverTime != 0 && secondsLeft <= 0;
        }
        else if (m_shopMode == ShopScreen.ShopMode.Costume)
        {
            SnoopyCostumeType type = getCostumeType(p_data);
            string name = loc.getStringValue(p_data.itemName);
            if (save.isCostumeFragmentsComplete(type))
            {
                p_bar.ProductDescription = string.Format(loc.getStringValue(p_data.itemUnlockId), name);
                p_bar.CoinPriceText = loc.getStringValue(save.currentCostume == type ? "shop_costume_take_off" : "shop_costume_wear");
            }
            else
            {
                int progress = save.getCostumeFragmentProgress(type);
                p_bar.ProductDescription = string.Format(loc.getStringValue(p_data.itemProgressId), name, progress);
                p_bar.CoinPriceText = p_data.getItemPrice(progress).ToString();
            }
        }
        else if (isCoinPack(p_data))
        {
            p_bar.CoinPriceText = getStorePrice(p_data.itemId);
        }
        else
        {
            p_bar.CoinPriceText = p_data.itemPrice.ToString();
        }
    }

    /// <summary>
    /// A coin pack ("Coin:N") is bought with money through the store; every other row costs coins.
    /// </summary>
    private bool isCoinPack(ShopData p_data)
    {
        return p_data.shopScript.StartsWith("Coin:");
    }

    private SnoopyCostumeType getCostumeType(ShopData p_data)
    {
        return ShopSettings.stringToCostumeType(p_data.shopScript.Split(':')[1]);
    }

    /// <summary>
    /// The price in the store's item list, or an empty text while the list does not hold the item.
    /// </summary>
    private string getStorePrice(string p_itemId)
    {
        if (Singleton<PluginManager>.instance.isGaiaInitialized)
        {
            foreach (AltaRex.ItemData item in Gaia.getItemList())
            {
                if (item.itemId.ToString() == p_itemId)
                {
                    return item.itemPrice;
                }
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Unix seconds at which the ads row's video can be watched again; 0 when it never was.
    /// </summary>
    private long getAdsAvailableTime(int p_adsIndex)
    {
        string watched = SaveHandler.instance.saveData.m_shopAdsTimeStamp[p_adsIndex];
        if (watched == string.Empty)
        {
            return 0;
        }

        TimeSpan available = DateTime.Parse(watched).AddMinutes(ADS_COOLDOWN_MINUTES).Subtract(Tools.Utils.ToolsUtils.convertFromUnixTimeStamp(0));
        return (long)available.TotalSeconds;
    }

    private void onBuyButton(ShopData p_data)
    {
        AudioManager.getInstance().playSfx(Sfx.SE_CONFIRM);
        SaveHandler.SaveData save = SaveHandler.instance.saveData;

        if (m_shopMode == ShopScreen.ShopMode.Costume)
        {
            SnoopyCostumeType type = getCostumeType(p_data);
            if (save.isCostumeFragmentsComplete(type))
            {
                // Wearing the costume already worn takes it off, back to the default costume.
                save.currentCostume = save.currentCostume == type ? SnoopyCostumeType.DEFAULT : type;
                SaveHandler.instance.save(SaveHandler.SAVE_SAVEDATA);
            }
            else
            {
                buyWithCoins(p_data, p_data.getItemPrice(save.getCostumeFragmentProgress(type)),
                    () => { save.unlockCostumeFragment(type, save.getNextUnattainedCostumeFragment(type)); });
            }
        }
        else if (isCoinPack(p_data))
        {
            buyWithMoney(p_data);
        }
        else if (p_data.shopScript == "Action:CostumeFragment" && !SingletonAsset<ShopSettings>.instance.isCostumeFragmentLeft())
        {
            m_dialogPopup.showOkPopup(LocalizationManager.getInstance().getStringValue("shop_costume_pieces_done"));
        }
        else
        {
            buyWithCoins(p_data, p_data.itemPrice, () => { SingletonAsset<ShopSettings>.instance.applyProductScript(p_data.shopScript); });
        }
    }

    /// <summary>
    /// Asks first; on Yes the price is taken, p_grant runs and the save is written. With too few
    /// coins it only says so.
    /// </summary>
    private void buyWithCoins(ShopData p_data, int p_price, Action p_grant)
    {
        LocalizationManager loc = LocalizationManager.getInstance();
        string name = loc.getStringValue(p_data.itemName);

        // Coins already set aside for the next run's equipment are not spent here.
        if (SessionData.instance.briefingSession.availableCoins < p_price)
        {
            m_dialogPopup.showOkPopup(string.Format(loc.getStringValue("shop_not_enough_coins"), name, p_price));
            return;
        }

        string confirmId = m_shopMode == ShopScreen.ShopMode.Costume ? "shop_confirm_piece" : "shop_confirm_coins";
        m_dialogPopup.showYesNoPopup(string.Format(loc.getStringValue(confirmId), name, p_price),
            () =>
            {
                SaveHandler.instance.saveData.inventoryCoins -= p_price;
                p_grant();
                SaveHandler.instance.save(SaveHandler.SAVE_SAVEDATA);
                Globals.getTracking().sendLogShopPurchaseWithCoin(p_data.trackingID, p_price);

                m_shopScreen.checkCostumeUnlocked();
            }
        );
    }

    /// <summary>
    /// The store is asked only after the transaction popup is confirmed; the item is granted only
    /// when the store answers that it was paid.
    /// </summary>
    private void buyWithMoney(ShopData p_data)
    {
        LocalizationManager loc = LocalizationManager.getInstance();
        if (!Globals.hasInternet() || !Singleton<PluginManager>.instance.isGaiaInitialized)
        {
            m_dialogPopup.showOkPopup(loc.getStringValue("internetprompt_001"));
            return;
        }

        TransactionPopup popup = PopupManager.getInstance().showGenericPopup<TransactionPopup>(Constants.GenericPopup.TRANSACTION_POPUP);
        popup.setItemId = TRANSACTION_COINS_ICON;
        popup.setPopupMessage = string.Format(loc.getStringValue("shop_confirm_money"), loc.getStringValue(p_data.itemName));
        popup.onConfirm = () =>
        {
            Singleton<Globals>.instance.gaiaListener.callbackIap = (p_status) => { return onPurchaseResult(p_data, p_status); };
            Gaia.buyItem(p_data.itemId);
        };
    }

    private bool onPurchaseResult(ShopData p_data, AltaRex.PurchaseStatus p_status)
    {
        if (p_status == AltaRex.PurchaseStatus.PURCHASE_WAITING)
        {
            return false;
        }

        if (p_status == AltaRex.PurchaseStatus.PURCHASE_SUCCEDED)
        {
            SingletonAsset<ShopSettings>.instance.applyProductScript(p_data.shopScript);
            SaveHandler.instance.save(SaveHandler.SAVE_SAVEDATA);
        }
        else
        {
            m_dialogPopup.showOkPopup(LocalizationManager.getInstance().getStringValue("shop_purchase_failed"));
        }

        return true;
    }

    private void onWatchAdButton(ShopProductBar p_bar, ShopData p_data, int p_adsIndex)
    {
        AudioManager.getInstance().playSfx(Sfx.SE_CONFIRM);

        if (!Singleton<PluginManager>.instance.isVideoAdsReady(string.Empty))
        {
            onAdFailed();
            return;
        }

        Singleton<PluginManager>.instance.showVideoAds(() => { onAdFinished(p_bar, p_data, p_adsIndex); }, onAdFailed, null);
    }

    private void onAdFinished(ShopProductBar p_bar, ShopData p_data, int p_adsIndex)
    {
        // load next ad video
        Tools.Advertisement.AdsManager.loadVideo(null);

        SingletonAsset<ShopSettings>.instance.applyProductScript(p_data.shopScript);
        SaveHandler.instance.saveData.m_shopAdsTimeStamp[p_adsIndex] = Tools.Utils.ToolsUtils.convertFromUnixTimeStamp(m_serverTime / 10000).ToString();
        SaveHandler.instance.save(SaveHandler.SAVE_SAVEDATA);
        p_bar.AdsTimeStamp = getAdsAvailableTime(p_adsIndex);
        Globals.getTracking().sendLogShopPurchaseWithAds(p_data.trackingID);

        m_shopScreen.checkCostumeUnlocked();
    }

    private void onAdFailed()
    {
        m_dialogPopup.showOkPopup(LocalizationManager.getInstance().getStringValue("shop_ads_failed"));
    }
}
