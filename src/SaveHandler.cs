using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;

public delegate void OnInventoryValueChanged();
public class SaveHandler : MonoBehaviour
{
		/// <summary>
		/// Copies of this struct share the same m_fragments list, so changing a fragment through
		/// any copy changes the stored costume.
		/// </summary>
		[System.Serializable]
		public struct SnoopyCostume
		{
				public string name;
				public List<Tuple<CostumeFragment, bool>> m_fragments;

				public SnoopyCostume (string p_name)
				{
						name = p_name;
						m_fragments = new List<Tuple<CostumeFragment, bool>> ();
				}
		}

		[System.Serializable]
		public class AppSaveData
		{
				public int version;

				// App settings.
				public bool isForceUpdateDetected;
				public string updateUrl = string.Empty;
				public bool isBGMEnabled = true;
				public bool isSFXEnabled = true;
				public bool isNotifyEnabled = true;
				public int tutorialsSeen;
				public bool isTutorialEnabled;
				public Constants.Themes lastPlayedTheme;
				public string facebookID = string.Empty;
				public string seenNews = string.Empty;
				public string firstPlayTimeStamp = string.Empty;

				//Spin wheel local save data
				public int spinCountDaysPassed;
				public int consecutiveDaysCount;
				public bool spinAdAvailable;
				public bool forcedSpinReward;

				// Constructor
				public AppSaveData ()
				{
				}

				//Reset data for app save.
				public void reset ()
				{
						isTutorialEnabled = true;
						tutorialsSeen = 0;

						// Default app settings.
						lastPlayedTheme = Constants.Themes.THEME_AUTUMN;
						isBGMEnabled = true;
						isSFXEnabled = true;
						isNotifyEnabled = true;
						facebookID = string.Empty;
						firstPlayTimeStamp = string.Empty;

						//Spin Wheel data
						spinCountDaysPassed = 0;
						consecutiveDaysCount = 0;
						spinAdAvailable = false;
				}
		}

		[System.Serializable]
		public class SaveData
		{
				[NonSerialized]
				public OnInventoryValueChanged onInventoryCoinsUpdated;
				[NonSerialized]
				public OnInventoryValueChanged onDoubleCoinAmountUpdated;
				[NonSerialized]
				public OnInventoryValueChanged onPresentsGaloreAmountUpdated;
				[NonSerialized]
				public OnInventoryValueChanged onTrophyUpdated;
				[NonSerialized]
				public OnInventoryValueChanged onSpinAmountUpdated;

				private int m_inventoryCoins;
				private int m_inventoryDoubleCoinEffect;
				private int m_inventoryPresentGalloreEffect;
				private Constants.TrophyTypeIds m_inventoryTrophy = Constants.TrophyTypeIds.NONE;

				public List<SaveHandler.SnoopyCostume> m_snoopyCostumes;
				public SnoopyCostumeType currentCostume = SnoopyCostumeType.DEFAULT;
				public bool[] m_hasShownUnlockedCostume;

				public int currentHighScore;
				public int playerExp;

				public int[] m_currentMissionIdList;
				public Constants.MissionDifficultyIds[] m_currentMissionDiffList;

				private int spinCountAvailable;
				public string[] m_shopAdsTimeStamp;

				public int oldSaveLevelReached;
	
				public string m_dailyMissionTimeStamp = string.Empty;
				public int m_previousDailyMissionId = -1;
				public float m_dailyMissionProgress;
				public bool m_dailyMissionCompleted;
				public int[] m_rideAllCharactersProgress;
				public int m_availableMissionSkip = 3;

				public int inventoryCoins {
						get { return m_inventoryCoins; }
						set {
								m_inventoryCoins = value;
								if (onInventoryCoinsUpdated != null) {
										onInventoryCoinsUpdated ();
								}
						}
				}

				public int inventoryDoubleCoinEffect {
						get { return m_inventoryDoubleCoinEffect; }
						set {
								m_inventoryDoubleCoinEffect = value;
								if (onDoubleCoinAmountUpdated != null) {
										onDoubleCoinAmountUpdated ();			
								}
						}
				}

				public int inventoryPresentGalloreEffect {
						get { return m_inventoryPresentGalloreEffect; }
						set {
								m_inventoryPresentGalloreEffect = value;
								if (onPresentsGaloreAmountUpdated != null) {
										onPresentsGaloreAmountUpdated ();
								}
						}
				}

				public Constants.TrophyTypeIds inventoryTrophy {
						get { return m_inventoryTrophy; }
						set {
								m_inventoryTrophy = value;
								if (onTrophyUpdated != null) {
										onTrophyUpdated ();
								}
						}
				}

				public int inventorySpin {
						// With the cheat on, reads report 999. The setter still stores the real
						// count.
						get { return SaveHandler.s_instance.m_unliSpinCheatEnabled ? 999 : spinCountAvailable; }
						set {
								spinCountAvailable = value;
								if (onSpinAmountUpdated != null) {
										onSpinAmountUpdated ();
								}
						}
				}

				// Constructor.
				public SaveData ()
				{
						m_snoopyCostumes = new List<SnoopyCostume> ();
						// These sizes (3 missions, 5 ad stamps, 5 costume flags) must match the
						// fixed loop bounds in reset and the CopyTo calls in copy.
						m_currentMissionIdList = new int[3];
						m_currentMissionDiffList = new Constants.MissionDifficultyIds[3];
						m_shopAdsTimeStamp = new string[5];
						m_hasShownUnlockedCostume = new bool[5];
						reset ();
				}

				public void copy (SaveData p_data)
				{
						// Backing fields are written directly, so copying fires no update
						// callbacks.
						m_inventoryCoins = p_data.inventoryCoins;
						m_inventoryDoubleCoinEffect = p_data.inventoryDoubleCoinEffect;
						m_inventoryPresentGalloreEffect = p_data.inventoryPresentGalloreEffect;
						m_inventoryTrophy = p_data.inventoryTrophy;

						currentHighScore = p_data.currentHighScore;
						playerExp = p_data.playerExp;
			
						// The spin count is only ever raised by a copy, never lowered.
						if (p_data.spinCountAvailable > spinCountAvailable) {
								spinCountAvailable = p_data.spinCountAvailable;
						}

						// The list is new, but each costume's fragment list is still shared with
						// p_data.
						m_snoopyCostumes = new List<SnoopyCostume> (p_data.m_snoopyCostumes.ToArray ());
						currentCostume = p_data.currentCostume;

						// CopyTo throws ArgumentException if the source array is longer than the
						// destination.
						p_data.m_shopAdsTimeStamp.CopyTo (m_shopAdsTimeStamp, 0);

						p_data.m_currentMissionIdList.CopyTo (m_currentMissionIdList, 0);
						p_data.m_currentMissionDiffList.CopyTo (m_currentMissionDiffList, 0);
						p_data.m_hasShownUnlockedCostume.CopyTo (m_hasShownUnlockedCostume, 0);

						m_previousDailyMissionId = p_data.m_previousDailyMissionId;
						m_dailyMissionProgress = p_data.m_dailyMissionProgress;
						m_dailyMissionCompleted = p_data.m_dailyMissionCompleted;
						m_availableMissionSkip = p_data.m_availableMissionSkip;

						oldSaveLevelReached = p_data.oldSaveLevelReached;
				}

				// Reset to default value for game start.
				public void reset ()
				{
						playerExp = 0;
						currentHighScore = 0;
						// A new game starts with 1000 coins. This goes through the property, so
						// onInventoryCoinsUpdated fires if set.
						inventoryCoins = 1000;
						inventoryDoubleCoinEffect = 0;
						inventoryPresentGalloreEffect = 0;
						inventoryTrophy = Constants.TrophyTypeIds.NONE;
						currentCostume = SnoopyCostumeType.DEFAULT;

						SnoopyCostumeType[] enumValue = (SnoopyCostumeType[])Enum.GetValues (typeof(SnoopyCostumeType));
						// Uses the first five SnoopyCostumeType values, so the enum needs at least
						// five members. Each costume gets fragments 0 to 4, all locked.
						for (int i = 0; i < 5; i++) {
								string name = enumValue [i].ToString ();
								SnoopyCostume costume = new SnoopyCostume (name);
								for (int j = 0; j < 5; j++) {
										costume.m_fragments.Add (new Tuple<CostumeFragment, bool> ((CostumeFragment)j, false));
								}

								m_snoopyCostumes.Add (costume);
						}

						// Reset mission properties.
						for (int i = 0; i < 3; i++) {
								m_currentMissionIdList [i] = -1;
								m_currentMissionDiffList [i] = Constants.MissionDifficultyIds.NONE;
						}

						// Reset ad timestamp.
						for (int i = 0, count = 5; i < count; i++) {
								m_shopAdsTimeStamp [i] = string.Empty;
						}

						// Reset other values.
						oldSaveLevelReached = 0;
						m_dailyMissionTimeStamp = string.Empty;
						m_previousDailyMissionId = -1;
						m_dailyMissionProgress = 0;
						m_dailyMissionCompleted = false;
						// A new 8-entry array replaces any loaded one.
						m_rideAllCharactersProgress = new int[8];
						m_availableMissionSkip = 3;

						for (int i = 0; i < 8; i++) {
								m_rideAllCharactersProgress [i] = 0;
						}

						for (int i = 0; i < 5; i++) {
								m_hasShownUnlockedCostume [i] = false;
						}
				}

				/// <summary>
				/// Returns true when the fragment was already unlocked (a duplicate), and false
				/// when it is newly unlocked or not found.
				/// </summary>
				public bool unlockCostumeFragment (SnoopyCostumeType p_type, CostumeFragment p_fragmentId)
				{
						bool valueFound = false;
						SnoopyCostume costume = getCostume (p_type);
						foreach (Tuple<CostumeFragment, bool> fragment in costume.m_fragments) {
								if (p_fragmentId == fragment.First) {
										// if the flag is unlocked already, we send true to indicate positive unlock hit.
										valueFound = fragment.Second;
										// Tuple is a reference type here, so this writes into the
										// stored list.
										fragment.Second = true;
										return valueFound;
								}
						}

						return valueFound;

				}

				public bool isCostumeFragmentsComplete (SnoopyCostumeType p_type)
				{
						SnoopyCostume costume = getCostume (p_type);
						foreach (Tuple<CostumeFragment, bool> fragment in costume.m_fragments) {
								if (!fragment.Second) {
										return false;
								}
						}
						// return true if every costume is unlocked.
						return true;
				}

				public void unlockCostume (SnoopyCostumeType p_type)
				{
						// No need to unlock a costume if it is already unlocked.
						if (isCostumeFragmentsComplete (p_type)) {
								return;
						}

						SnoopyCostume costume = getCostume (p_type);
						foreach (Tuple<CostumeFragment, bool> fragment in costume.m_fragments) {
								fragment.Second = true;
						}
						// Send tracking data.
						Globals.getTracking ().sendLogUnlockCostume (p_type);
				}

				public int getCostumeFragmentProgress (SnoopyCostumeType p_type)
				{
						SnoopyCostume costume = getCostume (p_type);
						int index = 0;
						foreach (Tuple<CostumeFragment, bool> fragment in costume.m_fragments) {
								if (fragment.Second) {
										index++;
								}
						}

						return index;
				}

				/// <summary>
				/// Returns the first locked fragment in list order, or NONE when all are unlocked.
				/// </summary>
				public CostumeFragment getNextUnattainedCostumeFragment (SnoopyCostumeType p_type)
				{
						SnoopyCostume costume = getCostume (p_type);
						foreach (Tuple<CostumeFragment, bool> fragment in costume.m_fragments) {
								if (!fragment.Second) {
										return fragment.First;
								}
						}
						// Return a "NONE" value to indicate that it is full.
						return CostumeFragment.NONE;
				}

				public SnoopyCostume getCostume (SnoopyCostumeType p_type)
				{
						// With no match this stays default, with a null name and null m_fragments,
						// so callers that loop over the fragments throw NullReferenceException.
						SnoopyCostume costume = new SnoopyCostume ();

						foreach (SnoopyCostume costumes in m_snoopyCostumes) {
								if (string.Compare (costumes.name, p_type.ToString ()) == 0) {
										// No break, so the last entry with a matching name wins.
										costume = costumes;
								}
						}

						return costume;
				}

				public bool allCostumesFragmentsUnlocked ()
				{
						// Checks only enum values 0 to 3, even though reset creates five costumes.
						for (int i = 0; i < 4; i++) {
								if (!isCostumeFragmentsComplete ((SnoopyCostumeType)i)) {
										return false;
								}
						}

						return true;
				}

				public void resetDailyMissionProgress ()
				{
						for (int i = 0; i < 8; i++) {
								m_rideAllCharactersProgress [i] = 0;
						}
						m_dailyMissionProgress = 0;
						m_dailyMissionCompleted = false;
				}

				public void resetAllTimerstamps ()
				{
						if (!Globals.hasInternet ()) {
								return;
						}
						string dateTime = MainGameManager.getInstance ().getServerTimeStamp ();

						// long.Parse throws on a non-numeric stamp. Example: "17000000000000" /
						// 10000 = 1700000000, then read as Unix seconds.
						long x = long.Parse (dateTime) / 10000;
						DateTime dtDateTime = Tools.Utils.ToolsUtils.convertFromUnixTimeStamp (Convert.ToDouble (x));
						// 1439.5 minutes is 24 hours less 30 seconds, so the stamps land just
						// under one day before server time.
						DateTime temp = dtDateTime.AddMinutes (-1439.5);

						// DateTime.ToString uses the current culture's format, so reading it back
						// must parse with the same culture.
						m_dailyMissionTimeStamp = temp.ToString ();

						for (int i = 0; i < 5; i++) {
								m_shopAdsTimeStamp [i] = temp.ToString ();
						}
				}
		}

		public const int SAVE_SAVEDATA = 1 << 0;
		public const int SAVE_APPDATA = 1 << 1;
		/// <summary>
		/// The flags combine bitwise: SAVE_SAVEDATA is 1, SAVE_APPDATA is 2, and SAVE_BOTH is 3.
		/// </summary>
		public const int SAVE_BOTH = SAVE_SAVEDATA | SAVE_APPDATA;

		private const string SAVEPATH = "/save.dat";
		private const string APP_SAVEPATH = "/app_save.dat";
		private const string SAVEPATH_OLD = "/downhillDash.sav";
	
		private static SaveHandler s_instance = null;
		public static SaveHandler instance {
				get { return s_instance; }
		}

		/// <summary>
		/// While this is on, save writes nothing at all.
		/// </summary>
		public bool m_cheatOn;
	
		public bool m_unliSpinCheatEnabled;
		public bool m_unliMissionSkipEnabled;
		public bool m_chronologicalSkip;
	
		public SaveData saveData;
		public AppSaveData appSaveData;
	
		private void Awake ()
		{
				if (s_instance != null) {
						// Only this component is destroyed, not its GameObject. The first instance
						// is kept.
						Destroy (this);
						return;
				}
				s_instance = this;
				DontDestroyOnLoad (s_instance);
		}

		// Use this for initialization
		void Start ()
		{
				// Both objects must exist before load, because load may call resetData, which
				// resets and saves both.
				saveData = new SaveData ();
				appSaveData = new AppSaveData ();

				// Load the game for the first time.
				load ();
		}

		public void resetData ()
		{
				// Reset data.
				saveData.reset ();
				appSaveData.reset ();
				save (SAVE_BOTH);
		}

		public void save (int p_saveType)
		{
				if (m_cheatOn) {
						return;
				}

				if ((p_saveType & SAVE_SAVEDATA) != 0) {
						// FileMode.Create replaces any existing file.
						FileStream fs = File.Open (Application.persistentDataPath + SAVEPATH, FileMode.Create, FileAccess.Write);
						BinaryFormatter formatter = new BinaryFormatter ();

						formatter.Serialize (fs, saveData);
						fs.Close ();
				}

				if ((p_saveType & SAVE_APPDATA) != 0) {
						FileStream fs = File.Open (Application.persistentDataPath + APP_SAVEPATH, FileMode.Create, FileAccess.Write);
						BinaryFormatter formatter = new BinaryFormatter ();

						formatter.Serialize (fs, appSaveData);
						fs.Close ();
				}
		}

		public void load ()
		{
				FileStream fs = null;

				try {
						fs = File.Open (Application.persistentDataPath + SAVEPATH, FileMode.Open, FileAccess.Read);
						BinaryFormatter formatter = new BinaryFormatter ();

						// The "as" cast yields null when the file holds some other type, instead
						// of throwing.
						saveData = formatter.Deserialize (fs) as SaveData;
						fs.Close ();
						if (saveData == null) {	
								// if in case save data is preset but value of saveData comes back null,
								// we start from new data and reset to prevent crashing.
								saveData = new SaveData ();
								// resetData also resets appSaveData and writes both files before
								// the app save is read below.
								resetData ();
						}
				} catch (FileNotFoundException) {
						// Reset data upon exception.
						resetData ();
				} catch (SerializationException) {
						// On a corrupt file, saveData keeps the fresh object from Start, and
						// nothing is rewritten.
						fs.Close ();
				}
		
				try {
						fs = File.Open (Application.persistentDataPath + APP_SAVEPATH, FileMode.Open, FileAccess.Read);
						BinaryFormatter formatter = new BinaryFormatter ();

						// If the file is missing, the AppSaveData from Start stays with only its
						// field initializers, because reset is not called.
						appSaveData = formatter.Deserialize (fs) as AppSaveData;
						fs.Close ();
				} catch (FileNotFoundException) {
				} catch (SerializationException) {
						fs.Close ();
				}
		}

		/// <summary>
		/// Expects at least 26 entries, with entries 6 to 25 as per-level completion flags. Fewer
		/// entries throw IndexOutOfRangeException.
		/// </summary>
		public void parseOldCloudData (string[] p_dataList)
		{
				// 0 -> silent identifier
				// 1 -> coins
				// 2 -> crowns
				// 3 -> levelInfo_
				// 4 -> platform
				// 5 -> version
				int coins = int.Parse (p_dataList [1]);
				int levelReached = 0;

				// get level reached.
				for (levelReached = 0; levelReached < 20; levelReached++) {
						// Stops at the first non-zero flag, so levelReached is that flag's offset.
						// Example: flags 0,0,1 give 2, and all zeros give 20.
						int completed = int.Parse (p_dataList [6 + levelReached]);
						if (completed != 0) {
								break;
						}
				}
		
				saveData.oldSaveLevelReached = levelReached;

				// Compile compensation.
				// Popup dialog.
				string message = string.Empty;

				// Compute compensation

				int coinsConversion = coins * 100;

				// 500 snobucks for reaching level second island.
				int snobuckLevelBonus = saveData.oldSaveLevelReached > 0 ? 500 : 0;
				// True only when all 20 flags parsed as zero.
				bool isMaxLevel = saveData.oldSaveLevelReached >= 20;
		
				// Add all the int values.
				int totalSnoBucks = coinsConversion + snobuckLevelBonus;

				string delimiter = "\n\n";
				// Add messages.
				if (totalSnoBucks > 0) {
						// The localized text must contain a {0} placeholder for the amount.
						message += string.Format (LocalizationManager.getInstance ().getStringValue ("compensation_message_2") + delimiter, totalSnoBucks); 
				}

				// Add to save.
				saveData.inventoryCoins += totalSnoBucks;

				// Snoopy's Costume
				if (isMaxLevel) {
						if (!saveData.isCostumeFragmentsComplete (SnoopyCostumeType.MASKED_MARVEL_SNOOPY)) {
								saveData.unlockCostume (SnoopyCostumeType.MASKED_MARVEL_SNOOPY);
								message += LocalizationManager.getInstance ().getStringValue ("compensation_message_3") + delimiter;
						}
				}

				// Save data.
				save (SAVE_SAVEDATA);

				// Show the dialog.
				if (message != string.Empty) {
						// The header is added only when there is at least one compensation line.
						message = LocalizationManager.getInstance ().getStringValue ("compensation_message_1") + delimiter + message;
						OkPopup dialog = PopupManager.getInstance ().showGenericPopup<OkPopup> (Constants.GenericPopup.OK_POPUP);
						dialog.setPopupMessage = message;
				}
		}
}
