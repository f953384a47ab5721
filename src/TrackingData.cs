/*
 * Collects game analytics: per-session counters, the current and previous screen names, and the
 * powerups picked on the briefing screen. Each send method builds a dictionary of named string
 * parameters from these fields, save data, session data or mission state. It then passes the
 * dictionary to sendLog with one of three event ids. sendLog flattens the pairs into one
 * bar-separated string and hands it to Gaia.logEvents. Helpers append fixed groups of keys for
 * equipped powerups, passive effects and missions, and convert powerup ids to their tracking
 * names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class TrackingData
{
    /// <summary>
    /// The Id of the event logged to send events to different servers
    /// </summary>
    private enum EventId
    {
        GAME_SPECIFIC = 1,
        GENERIC = 2,
        EXTERNAL_CURRENCY = 3
    }

    /// <summary>
    /// The number of PowerUp slots written to every EquipBriefing log, whether or not that many are
    /// equipped.
    /// </summary>
    private const int TRACKING_POWER_UP_COUNT = 3;

    /// <summary>
    /// Because the current screen starts as MAIN_MENU, a first screen change to MAIN_MENU is
    /// dropped as a repeat.
    /// </summary>
    private string m_currentScreen = "MAIN_MENU";
    private string m_previousScreen = "MAIN_MENU";

    // GAME_SPECIFIC LOG
    private float m_sessionDistance;

    private int m_coinsEarnedNormally;
    private int m_coinsThroughMysteryGift;
    private int m_totalCoins;
    private Dictionary<Constants.PowerupIds, int> m_powerUpsSelected = new Dictionary<Constants.PowerupIds, int>();

    private CharacterFriendsIds m_purchasedFriend = CharacterFriendsIds.NONE; // Container for friend purchased from the briefing screen
    private int m_purchasedFriendPrice;

    private int m_rewardSpins; // Amount of spins player did in a single game

    #region Properties Setters

    /// <summary>
    /// From outside these session counters can only be written; inside the class they are read only
    /// by sendLogGameOver.
    /// </summary>
    public float sessionDistance
    {
        set { m_sessionDistance = value; }
    }

    public int coinsEarnedNormally
    {
        set { m_coinsEarnedNormally = value; }
    }

    public int coinsThroughMysteryGift
    {
        set { m_coinsThroughMysteryGift = value; }
    }

    public int totalCoins
    {
        set { m_totalCoins = value; }
    }

    public int rewardSpins
    {
        // sendLogSpin reads this value as TimesSpinned.
        get { return m_rewardSpins; }
        set { m_rewardSpins = value; }
    }

    #endregion Properties Setters

    public void addSelectedPowerUp(Constants.PowerupIds p_powerup, int price)
    {
        // Assignment through the indexer means a repeated id replaces its price instead of
        // throwing.
        m_powerUpsSelected[p_powerup] = price;
    }

    public void removeSelectedPowerUp(Constants.PowerupIds p_powerup)
    {
        // Removing an id that was never added does nothing.
        m_powerUpsSelected.Remove(p_powerup);
    }

    /// <summary>
    /// Stores the friend and price together; a later call replaces both.
    /// </summary>
    public void setPurchasedFriend(CharacterFriendsIds p_friend, int p_price)
    {
        m_purchasedFriend = p_friend;
        m_purchasedFriendPrice = p_price;
    }

    /// <summary>
    /// Clears only the distance and three coin counters; reward spins, picked powerups and the
    /// purchased friend keep their values.
    /// </summary>
    public void resetGameVariables()
    {
        m_sessionDistance = 0;
        m_coinsEarnedNormally = 0;
        m_coinsThroughMysteryGift = 0;
        m_totalCoins = 0;
    }

    public void sendLog(int p_eventId, Dictionary<string, string> p_params)
    {
        // Each pair becomes key|value, and the pairs are joined by the same bar, so EventName=Spin
        // and TimesSpinned=2 give EventName|Spin|TimesSpinned|2.
        string trackingParam = string.Join("|", p_params.Select(param => param.Key + "|" + param.Value).ToArray());
        // The id is zero-padded to three digits, so GAME_SPECIFIC (1) is sent as 001.
        Gaia.logEvents(p_eventId.ToString("D3"), trackingParam);
    }

    #region Generic Event

    public void sendLogEquipBriefing()
    {
        var trackingParams = new Dictionary<string, string>();
        trackingParams.Add("EventName", "EquipBriefing");

        // Adds PowerUp1 to PowerUp3 before the friend and coin entries.
        appendPowerUpEquippedLog(ref trackingParams);
        trackingParams.Add("Friends", SessionData.instance.briefingSession.equippedFriend.ToString());
        // The coin total comes from saved inventory, not from the session's m_totalCoins.
        trackingParams.Add("TotalCoins", SaveHandler.instance.saveData.inventoryCoins.ToString());

        sendLog((int)EventId.GAME_SPECIFIC, trackingParams);
    }

    public void sendLogGameOver(float p_sessionTimer, int p_terrainDifficulty)
    {
        var trackingParams = new Dictionary<string, string>();
        trackingParams.Add("EventName", "GameOver");
        // The timer is truncated, so 12.9 seconds is logged as 12.
        trackingParams.Add("SessionTime", ((int)p_sessionTimer).ToString());
        // Mission keys go right after SessionTime, and there are as many groups as there are
        // mission events, up to three.
        appendMissionLog(ref trackingParams);
        // Three decimals, so 12.3456 is written as 12.346.
        trackingParams.Add("CurrentDistance", m_sessionDistance.ToString("0.000"));
        trackingParams.Add("CoinsEarnedNormally", m_coinsEarnedNormally.ToString());
        trackingParams.Add("CoinsThroughMysteryGift", m_coinsThroughMysteryGift.ToString());
        trackingParams.Add("TotalCoins", m_totalCoins.ToString());
        // The terrain value is shifted down by one before the cast, so terrain 1 becomes the
        // enum's value 0.
        Constants.MissionDifficultyIds missionDifficulty = (Constants.MissionDifficultyIds)(p_terrainDifficulty - 1);
        trackingParams.Add("EndingDifficulty", missionDifficulty.ToString());
        sendLog((int)EventId.GAME_SPECIFIC, trackingParams);
    }

    public void sendLogMissionSkipped(Mission p_mission, Constants.MissionDifficultyIds p_difficulty)
    {
        var trackingParams = new Dictionary<string, string>();
        trackingParams.Add("EventName", "MissionSkipped");
        // Uses the same id scheme as the mission keys in the GameOver log.
        trackingParams.Add("Mission", getMissionId(p_mission, p_difficulty));
        trackingParams.Add("Type", p_mission.type.ToString());
        trackingParams.Add("MissionDifficulty", p_difficulty.ToString());
        sendLog((int)EventId.GAME_SPECIFIC, trackingParams);
    }

    public void sendLogUnlockCostume(SnoopyCostumeType p_costumeType)
    {
        var trackingParams = new Dictionary<string, string>();
        trackingParams.Add("EventName", "UnlockCostume");
        trackingParams.Add("Costume", p_costumeType.ToString());
        sendLog((int)EventId.GAME_SPECIFIC, trackingParams);
    }

    public void sendLogSpin(string p_reward)
    {
        var trackingParams = new Dictionary<string, string>();
        trackingParams.Add("EventName", "Spin");
        trackingParams.Add("TimesSpinned", m_rewardSpins.ToString());
        // The ad flag is inverted: YES is logged when spinAdAvailable is false.
        trackingParams.Add("VideoWatched", !SaveHandler.instance.appSaveData.spinAdAvailable ? "YES" : "NO");
        trackingParams.Add("RewardReceived", p_reward);
        sendLog((int)EventId.GAME_SPECIFIC, trackingParams);
    }

    public void sendLogEnterActionPhase()
    {
        var trackingParams = new Dictionary<string, string>();
        trackingParams.Add("EventName", "EnterActionPhase");
        // Adds DoubleCoinOn, PresentsGaloreOn and ActiveTrophy from save data.
        appendPassivePowerupsSelected(ref trackingParams);
        trackingParams.Add("EquippedCostume", SaveHandler.instance.saveData.currentCostume.ToString());
        sendLog((int)EventId.GAME_SPECIFIC, trackingParams);
    }

    public void sendLogUseContinueWithAdView()
    {
        var trackingParams = new Dictionary<string, string>();
        trackingParams.Add("EventName", "UseContinue");
        trackingParams.Add("Continue", "AD_VIEW");
        sendLog((int)EventId.GAME_SPECIFIC, trackingParams);
    }

    public void sendLogUseContinueWithSkip()
    {
        var trackingParams = new Dictionary<string, string>();
        trackingParams.Add("EventName", "UseContinue");
        trackingParams.Add("Continue", "SKIP");
        sendLog((int)EventId.GAME_SPECIFIC, trackingParams);
    }

    public void sendLogShowTutorial(string p_id)
    {
        var trackingParams = new Dictionary<string, string>();
        trackingParams.Add("EventName", "ShowTutorial");
        trackingParams.Add("TutorialShown", p_id);
        sendLog((int)EventId.GAME_SPECIFIC, trackingParams);
    }

    public void sendLogInteractiveTutorial(float p_timeSpent)
    {
        var trackingParams = new Dictionary<string, string>();
        trackingParams.Add("EventName", "InteractiveTutorial");
        trackingParams.Add("TimeSpent", ((int)p_timeSpent).ToString());
        sendLog((int)EventId.GAME_SPECIFIC, trackingParams);
    }

    #endregion Generic Event

    #region Generic Event

    public void sendLogScreenChange(string p_currentScreen)
    {
        // A repeat of the current non-empty screen is ignored; when the current screen is empty,
        // any call logs.
        if (m_currentScreen != string.Empty && m_currentScreen == p_currentScreen)
        {
            return;
        }

        // The old current screen becomes the previous one before the log is built, so MAIN_MENU
        // followed by SHOP logs PreviousScreen MAIN_MENU and CurrentScreen SHOP.
        m_previousScreen = m_currentScreen;
        m_currentScreen = p_currentScreen;

        var trackingParams = new Dictionary<string, string>();
        trackingParams.Add("EventName", "ScreenChange");
        trackingParams.Add("PreviousScreen", m_previousScreen);
        trackingParams.Add("CurrentScreen", m_currentScreen);
        sendLog((int)EventId.GENERIC, trackingParams);
    }

    public void sendLogSocialNetworkFacebook()
    {
        var trackingParams = new Dictionary<string, string>();
        trackingParams.Add("EventName", "SocialNetwork");
        trackingParams.Add("FB", "1");
        sendLog((int)EventId.GENERIC, trackingParams);
    }

    public void sendLogSocialNetworkTwitter()
    {
        var trackingParams = new Dictionary<string, string>();
        trackingParams.Add("EventName", "SocialNetwork");
        trackingParams.Add("TWITTER", "1");
        sendLog((int)EventId.GENERIC, trackingParams);
    }

    public void sendLogAppResume()
    {
        var trackingParams = new Dictionary<string, string>();
        trackingParams.Add("EventName", "AppResume");
        trackingParams.Add("AppResume", "1");
        sendLog((int)EventId.GENERIC, trackingParams);
    }

    public void sendLogAppStart()
    {
        var trackingParams = new Dictionary<string, string>();
        trackingParams.Add("EventName", "AppStart");
        trackingParams.Add("AppStart", "1");
        sendLog((int)EventId.GENERIC, trackingParams);
    }

    public void sendLogAppInterrupt()
    {
        var trackingParams = new Dictionary<string, string>();
        trackingParams.Add("EventName", "AppInterrupt");
        // Sends the screen name at the moment of the interruption instead of a constant flag.
        trackingParams.Add("AppInterrupt", m_currentScreen);
        sendLog((int)EventId.GENERIC, trackingParams);
    }

    public void sendLogAppExit()
    {
        var trackingParams = new Dictionary<string, string>();
        trackingParams.Add("EventName", "AppExit");
        trackingParams.Add("AppExit", "1");
        sendLog((int)EventId.GENERIC, trackingParams);
    }

    #endregion Generic Event

    #region External Currency Event

    public void sendLogShopPurchaseWithCoin(string p_itemName, int p_price)
    {
        var trackingParams = new Dictionary<string, string>();
        trackingParams.Add("EventName", "ShopPurchase");
        trackingParams.Add("PurchaseType", "PAY_COINS");
        trackingParams.Add("BoughtItem", p_itemName);
        trackingParams.Add("BoughtPrice", p_price.ToString());
        // TotalCoins is read from save data when the log is built, so it reflects the inventory at
        // that moment.
        trackingParams.Add("TotalCoins", SaveHandler.instance.saveData.inventoryCoins.ToString());
        sendLog((int)EventId.EXTERNAL_CURRENCY, trackingParams);
    }

    public void sendLogShopPurchaseWithAds(string p_itemName)
    {
        var trackingParams = new Dictionary<string, string>();
        trackingParams.Add("EventName", "ShopPurchase");
        trackingParams.Add("PurchaseType", "WATCH_VIDEO_AD");
        trackingParams.Add("BoughtItem", p_itemName);
        // Ad purchases always report a price of zero.
        trackingParams.Add("BoughtPrice", "0");
        trackingParams.Add("TotalCoins", SaveHandler.instance.saveData.inventoryCoins.ToString());
        sendLog((int)EventId.EXTERNAL_CURRENCY, trackingParams);
    }

    #endregion External Currency Event

    #region Utility Function

    private void appendPassivePowerupsSelected(ref Dictionary<string, string> p_paramList)
    {
        SaveHandler.SaveData appSaveData = SaveHandler.instance.saveData;
        // Any positive effect count reads as YES, and zero or less as NO.
        p_paramList.Add("DoubleCoinOn", appSaveData.inventoryDoubleCoinEffect > 0 ? "YES" : "NO");
        p_paramList.Add("PresentsGaloreOn", appSaveData.inventoryPresentGalloreEffect > 0 ? "YES" : "NO");
        switch (SaveHandler.instance.saveData.inventoryTrophy)
        {
            case Constants.TrophyTypeIds.BRONZE: p_paramList.Add("ActiveTrophy", "BRONZE_TROPHY"); break;
            case Constants.TrophyTypeIds.SILVER: p_paramList.Add("ActiveTrophy", "SILVER_TROPHY"); break;
            case Constants.TrophyTypeIds.GOLD: p_paramList.Add("ActiveTrophy", "GOLD_TROPHY"); break;
            // Trophy values other than bronze, silver and gold are logged as NONE.
            default: p_paramList.Add("ActiveTrophy", "NONE"); break;
        }
    }

    private void appendPowerUpEquippedLog(ref Dictionary<string, string> p_paramList)
    {
        // The equipped list comes from the briefing session, not from m_powerUpsSelected.
        var briefingPowerUps = SessionData.instance.briefingSession.equippedPowerups;
        // With two powerups equipped, PowerUp1 and PowerUp2 hold their tracking names and PowerUp3
        // is NONE; entries past the third are not logged.
        for (int powerUpIndex = 0; powerUpIndex < TRACKING_POWER_UP_COUNT; powerUpIndex++)
        {
            if (powerUpIndex < briefingPowerUps.Count)
            {
                p_paramList.Add("PowerUp" + (powerUpIndex + 1), convertPowerUpToTracking(briefingPowerUps[powerUpIndex]));
            }
            else
            {
                p_paramList.Add("PowerUp" + (powerUpIndex + 1), "NONE");
            }
        }
    }

    private void appendMissionLog(ref Dictionary<string, string> p_paramList)
    {
        // The three arrays are read by the same index, so for each block that runs, the mission
        // and difficulty lists need at least as many entries as the mission events.
        Mission[] missions = MissionHandler.getInstance().getCurrentMissionList().ToArray();
        Constants.MissionDifficultyIds[] missionsDifficulty = MissionHandler.getInstance().getCurrenDifficulty().ToArray();
        MissionEvent[] missionLogs = MissionHandler.getInstance().getMissionEvent();
        // Each block runs only when that many mission events exist, so with two events the
        // Mission1 and Mission2 keys are added and no Mission3 keys are.
        if (missionLogs.Length >= 1)
        {
            int idx = 0;
            // This block uses index 0; the blocks below repeat the same steps for indices 1 and 2.
            Constants.MissionDifficultyIds missionDifficulty = missionsDifficulty[idx];
            // The target is the mission's objective count at its current difficulty.
            float finalTarget = missions[idx].getObjectiveCount(missionDifficulty);
            float finalProgress = missionLogs[idx].progress;
            p_paramList.Add("Mission1", getMissionId(missions[idx], missionDifficulty));
            // Progress is formatted to two significant digits, so progress 7 against a target of
            // 10 gives (7/10), and progress 123 would print as 1.2E+02.
            p_paramList.Add("Mission1Progress", string.Format("({0}/{1})", finalProgress.ToString("g2"), finalTarget));
            p_paramList.Add("Mission1Type", missions[idx].type.ToString());
            p_paramList.Add("Mission1Difficulty", missionDifficulty.ToString());
        }
        if (missionLogs.Length >= 2)
        {
            int idx = 1;
            Constants.MissionDifficultyIds missionDifficulty = missionsDifficulty[idx];
            float finalTarget = missions[idx].getObjectiveCount(missionDifficulty);
            float finalProgress = missionLogs[idx].progress;
            p_paramList.Add("Mission2", getMissionId(missions[idx], missionDifficulty));
            p_paramList.Add("Mission2Progress", string.Format("({0}/{1})", finalProgress.ToString("g2"), finalTarget));
            p_paramList.Add("Mission2Type", missions[idx].type.ToString());
            p_paramList.Add("Mission2Difficulty", missionDifficulty.ToString());
        }
        if (missionLogs.Length >= 3)
        {
            int idx = 2;
            Constants.MissionDifficultyIds missionDifficulty = missionsDifficulty[idx];
            float finalTarget = missions[idx].getObjectiveCount(missionDifficulty);
            float finalProgress = missionLogs[idx].progress;
            p_paramList.Add("Mission3", getMissionId(missions[idx], missionDifficulty));
            p_paramList.Add("Mission3Progress", string.Format("({0}/{1})", finalProgress.ToString("g2"), finalTarget));
            p_paramList.Add("Mission3Type", missions[idx].type.ToString());
            p_paramList.Add("Mission3Difficulty", missionDifficulty.ToString());
        }
    }

    private static string getMissionId(Mission p_mission, Constants.MissionDifficultyIds p_difficulty)
    {
        // The difficulty's enum value is added to the mission id and padded to three digits, so id
        // 10 at difficulty value 2 gives MISSION_012.
        return "MISSION_" + (p_mission.missionId + (int)p_difficulty).ToString("D3");
    }

    public void applySlidingMenuTracking(int p_idx, Tab p_tab)
    {
        // Maps the garage screen index to a tab name for sendLogScreenChange; indices without a
        // case log nothing, and sendLogScreenChange still drops repeats.
        switch (p_idx)
        {
            case (int)GarageScreen.Screens.SHOP:
                {
                    Tab tab = p_tab;
                    ShopScreen shop = tab.GetComponent<ShopScreen>();
                    // The shop tab needs a ShopScreen component; coin mode logs ITEM_TAB and every
                    // other mode logs COSTUME_TAB.
                    if ((int)shop.shopMode == (int)ShopScreen.ShopMode.Coin)
                    {
                        sendLogScreenChange("ITEM_TAB");
                    }
                    else
                    {
                        sendLogScreenChange("COSTUME_TAB");
                    }
                }
                break;

            case (int)GarageScreen.Screens.MISSION:
                sendLogScreenChange("MISSIONS_TAB");
                break;

            case (int)GarageScreen.Screens.UPGRADE:
                sendLogScreenChange("BOOSTER_TAB"); break;

            case (int)GarageScreen.Screens.EXTRAS:
                sendLogScreenChange("EXTRAS_TAB"); break;
        }
    }

    #endregion Utility Function

    #region Conversion

    /// <summary>
    /// Ids outside the seven listed cases map to NONE.
    /// </summary>
    public static string convertPowerUpToTracking(Constants.PowerupIds p_powerUpID)
    {
        switch (p_powerUpID)
        {
            case Constants.PowerupIds.PWRUP_BFF: return "BEST_FRIENDS_FOREVER";
            case Constants.PowerupIds.PWRUP_SAFETYBLANKET: return "SAFETY_BLANKET";
            case Constants.PowerupIds.PWRUP_SPEEDBOOST: return "MORE_SPEED_BOOST";
            case Constants.PowerupIds.PWRUP_MAGNET: return "MONEY_MAGNET";
            case Constants.PowerupIds.PWRUP_FLYINGACE: return "CALL_MFA";
            case Constants.PowerupIds.PWRUP_SAFELANDING: return "SAFE_LANDING";
            case Constants.PowerupIds.PWRUP_TREASURE: return "TREASURE_HUNTER";
            default: return "NONE";
        }
    }

    #endregion Conversion
}
