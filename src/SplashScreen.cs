/*
 * Starts the game from the splash scene. It registers a loading-complete callback, initializes the
 * Gaia singleton, logs the app start and runs the daily progression check. Once loading completes,
 * the main menu loads only after the plugin manager's version check is done. The daily check
 * compares server time with the stored first-play midnight to grant one spin per new day and track
 * a consecutive-days streak. It then flags the reward popup when a forced spin reward is pending.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;
using Tools.Utils;

public class SplashScreen : MonoBehaviour
{
    AsyncOperation asyncOp;
    private bool m_firstFrame = true;

    // Use this for initialization
    void Start()
    {
        MainGameManager.getInstance().onLoadingComplete = onLoadingComplete;

        // Runs on the component Globals returns rather than on this screen.
        Globals.getActiveComponent().StartCoroutine(checkDailyProgression());

        Singleton<Gaia>.instance.initialize();

        Globals.getTracking().sendLogAppStart();
    }

    // Update is called once per frame
    void Update()
    {
        if (m_firstFrame)
        {
            m_firstFrame = false;
        }
    }

    private void onLoadingComplete()
    {
        StartCoroutine(loadMainMenu());
    }

    private IEnumerator loadMainMenu()
    {
        // Polls once per frame, so the scene load waits for as long as the version check is
        // unfinished.
        while(!Singleton<PluginManager>.instance.isVersionCheckDone)
        {
            yield return null;
        }

        MainGameManager.getInstance().loadScene(SCENE.MAIN_MENU, LoadSceneMode.Single);
    }

    public static IEnumerator checkDailyProgression()
    {
        // If either is not ready, this waits a single frame and then continues; it does not loop.
        if (!Singleton<PluginManager>.instance.isGaiaInitialized || SaveHandler.instance == null) yield return null;

        string serverTime = MainGameManager.getInstance().getServerTimeStamp();

        // Polls the server time every TIME_STAMP_CHECK_INTERVAL seconds until it is valid.
        while( !Globals.isValidTimeStamp(serverTime))
        {
            yield return new WaitForSeconds(Globals.TIME_STAMP_CHECK_INTERVAL);
            serverTime = MainGameManager.getInstance().getServerTimeStamp();
        }

        string lastPlayedTimestamp = SaveHandler.instance.appSaveData.firstPlayTimeStamp;
        long serverTimestamp = long.Parse(serverTime) / 10000;
        DateTime curTimestamp = ToolsUtils.convertFromUnixTimeStamp(Convert.ToDouble(serverTimestamp));

        if (!string.IsNullOrEmpty(lastPlayedTimestamp))
        { 
            //this is not the first play, do the check.
            DateTime lastPlayedTime = DateTime.Parse(lastPlayedTimestamp);
            TimeSpan resultTime = curTimestamp.Subtract(lastPlayedTime);

            double totalMinutes = resultTime.TotalMinutes;
            // Whole days since the first play's midnight, truncated: 3600 minutes gives 3600 /
            // 1440 = 2.
            int currentDaysPassed = (int)totalMinutes / 1440;
            int daysLastSaved = SaveHandler.instance.appSaveData.spinCountDaysPassed;

            // Only one spin is added however many days passed. With 2 days saved, a current count
            // of 3 is a gap of 1 and the streak grows. A current count of 5 is a gap of 3 and the
            // streak resets to 0.
            if (currentDaysPassed > daysLastSaved)
            {
                int daysSinceLastPlay = currentDaysPassed - daysLastSaved;

                SaveHandler.instance.saveData.inventorySpin++;
                SaveHandler.instance.appSaveData.spinCountDaysPassed = currentDaysPassed;
                SaveHandler.instance.appSaveData.spinAdAvailable = true;
                SaveHandler.instance.appSaveData.forcedSpinReward = true;

                if (daysSinceLastPlay == 1)
                {
                    SaveHandler.instance.appSaveData.consecutiveDaysCount++;
                }
                else
                {
                    SaveHandler.instance.appSaveData.consecutiveDaysCount = 0;
                }

                SaveHandler.instance.save(1);
                SaveHandler.instance.save(2);
            }
            //check, is the date changed, not the time.
            //will yield a day count

            //count the number of days since the previous play
            //add +1 for each day played
            //if the user did not play the previous day [:] set count to 0
        }
        else
        {
            // Dropping the time of day stores midnight, so later day counts change at midnight
            // rather than at the hour of first play.
            curTimestamp = curTimestamp.Subtract(curTimestamp.TimeOfDay);

            SaveHandler.instance.appSaveData.firstPlayTimeStamp = curTimestamp.ToString();
            SaveHandler.instance.appSaveData.consecutiveDaysCount = 0;
            SaveHandler.instance.appSaveData.spinCountDaysPassed = 0;
            SaveHandler.instance.appSaveData.spinAdAvailable = true;
            SaveHandler.instance.appSaveData.forcedSpinReward = true;
            SaveHandler.instance.saveData.inventorySpin = 1;
            SaveHandler.instance.save(1); //save immediately so we don't lose this value
            SaveHandler.instance.save(2);
        }

        if (SaveHandler.instance.saveData.inventorySpin > 0 && SaveHandler.instance.appSaveData.forcedSpinReward)
        {
            MainGameManager.getInstance().showRewardPopup = true;
        }
    }
}
