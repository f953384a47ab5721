/*
 * Holds the shop catalog and turns a bought product's script into save-data changes. Scripts are
 * "Kind:Param" strings: Coin adds coins, Action:CostumeFragment rolls a costume piece, and Game
 * grants in-game effects or a trophy. Costume entries are found by the costume name after the
 * colon. The costume-piece roll weights each costume by how many of its five pieces are still
 * missing. The settings load as a singleton asset through SingletonAsset.
 */
using UnityEngine;

public enum ShopItemType
{
    COINS, ADS
}

[System.Serializable]
public class ShopSettings : SingletonAsset<ShopSettings>, IInspectorGUI
{
    [SerializeField] private ShopData[] m_coinPanelShopData;
    [SerializeField] private ShopData[] m_adsPanelShopData;
    [SerializeField] private ShopData[] m_costumePanelShopData;

    private ShopData[] m_curShopData;

    private ShopItemType m_shopToggleButtonType;

    private ShopData m_createdShopData;

    public ShopData[] coinPanelShopData
    {
        get
        {
            return m_coinPanelShopData;
        }
    }

    public ShopData[] costumePanelShopData
    {
        get
        {
            return m_costumePanelShopData;
        }
    }

    public ShopData[] adsPanelShopData
    {
        get
        {
            return m_adsPanelShopData;
        }
    }

    /// <summary>
    /// Returns the first costume entry whose script's second part maps to p_type, or null if none
    /// does. Scripts without a colon are skipped, and a name stringToCostumeType does not know maps
    /// to DEFAULT.
    /// </summary>
    public ShopData getCostumeWithType(SnoopyCostumeType p_type)
    {
        foreach(ShopData costume in m_costumePanelShopData)
        {
            string[] args = costume.shopScript.Split(':');
            if (args.Length < 2)
            {
                continue;
            }
            if (stringToCostumeType(args[1]) == p_type)
            {
                return costume;
            }
        }

        return null;
    }

    public void applyProductScript(string p_script)
    {
        //Parsing the arguments
        string[] args = p_script.Split(':');
        // Only the part before the first colon picks the branch, and only the second part is used.
        // An unknown kind does nothing, while a known kind without a colon throws
        // IndexOutOfRangeException. A Coin amount goes through int.Parse, so "Coin:abc" throws
        // FormatException.
        switch(args[0])
        {
            case "Coin":
                SaveHandler.instance.saveData.inventoryCoins += int.Parse(args[1]);
                break;
            case "Action":
                doAppCommand(args[1]);
                break;
            case "Game":
                doInGameCommand(args[1]);
                break;
        }
    }

    private void doAppCommand(string p_param)
    {
        switch(p_param)
        {
            case "CostumeFragment":
                unlockRandomCostumeFragment();
                break;
        }  
    }

    private void doInGameCommand(string p_param)
    {
        switch(p_param)
        {
            case "DoubleCoin":
                // Effects stack as counts, while a trophy replaces the one already held.
                SaveHandler.instance.saveData.inventoryDoubleCoinEffect++;
                break;
            case "PresentsGalore":
                SaveHandler.instance.saveData.inventoryPresentGalloreEffect++;
                break;
            case "Bronze":
                SaveHandler.instance.saveData.inventoryTrophy = Constants.TrophyTypeIds.BRONZE;
                break;
            case "Silver":
                SaveHandler.instance.saveData.inventoryTrophy = Constants.TrophyTypeIds.SILVER;
                break;
            case "Gold":
                SaveHandler.instance.saveData.inventoryTrophy = Constants.TrophyTypeIds.GOLD;
                break;
        }

        // The save runs after the switch, so it also happens when the parameter matches no case.
        SaveHandler.instance.save(1);
    }

    public static SnoopyCostumeType stringToCostumeType(string p_string)
    {
        switch(p_string)
        {
            case "SnoopyScout":
                return SnoopyCostumeType.SNOOPY_SCOUT;
            case "SecretAgentSnoopy":
                return SnoopyCostumeType.SECRET_AGENT_SNOOPY;
            case "SnoopyTheMagician":
                return SnoopyCostumeType.MAGICIAN_SNOOPY;
            case "MaskedMarvel":
                return SnoopyCostumeType.MASKED_MARVEL_SNOOPY;
            case "PirateSnoopy":
                return SnoopyCostumeType.PIRATE_CAPTAIN_SNOOPY;
            default:
                return SnoopyCostumeType.DEFAULT;
        }
    }

    private void unlockRandomCostumeFragment()
    {
        // Weights are listed in costume-type order, so the returned index is cast straight back to
        // a costume type. -1 is treated as nothing left to roll.
        System.Collections.Generic.List<int> costumeRandomWeight = getCostumeFragmentWeights();
        RandomArray costumeRand = new RandomArray(costumeRandomWeight.ToArray());
        int randomIndex = costumeRand.rand();

        if(randomIndex == -1)
        {
            //All costume fragments complete!
            return;
        }

        SnoopyCostumeType randomCostumeType = (SnoopyCostumeType)randomIndex;

        // The rolled costume receives whichever piece getNextUnattainedCostumeFragment returns,
        // and the result is saved at once.
        CostumeFragment nextFrag = SaveHandler.instance.saveData.getNextUnattainedCostumeFragment(randomCostumeType);

        SaveHandler.instance.saveData.unlockCostumeFragment(randomCostumeType, nextFrag);
        SaveHandler.instance.save(1);

        costumeRandomWeight.Clear();
    }

    /// <summary>
    /// Whether the costume-piece roll can give a piece: some costume it can pick is not finished.
    /// </summary>
    public bool isCostumeFragmentLeft()
    {
        return getCostumeFragmentWeights().Exists(p_weight => p_weight > 0);
    }

    /// <summary>
    /// The costume-piece roll's weight for each costume type.
    /// </summary>
    private System.Collections.Generic.List<int> getCostumeFragmentWeights()
    {
        //Chances are based on the number of remaining costume fragments
        System.Collections.Generic.List<int> costumeRandomWeight = new System.Collections.Generic.List<int>();
        // Pieces per costume. A costume with progress 2 weighs 5 - 2 = 3 and a finished one weighs
        // 0, so weights [3, 0, 5, 0, 1] give the third costume the largest weight.
        int completeFragCount = 5;

        for(int i = 0, length = 5; i < length; ++i)
        {
            // Looked up through the singleton rather than this instance. Missing and
            // non-attainable costumes still add a 0 so that list index matches costume type.
            ShopData costume = SingletonAsset<ShopSettings>.instance.getCostumeWithType((SnoopyCostumeType)i);

            if(costume == null)
            {
                //Non-existent costume shouldn't be rolled
                costumeRandomWeight.Add(0);
                continue;
            }

            if(!costume.isFragmentAttainable)
            {
                //If the costume fragment is not attainable, it shouldn't be rolled
                costumeRandomWeight.Add(0);
                continue;
            }

            int fragmentProgress = SaveHandler.instance.saveData.getCostumeFragmentProgress((SnoopyCostumeType)i);
            costumeRandomWeight.Add(completeFragCount - fragmentProgress);
        }

        return costumeRandomWeight;
    }
}
