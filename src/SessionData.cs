/*
 * Holds per-run data on a single persistent component. APSession counts score and coin sources,
 * BriefingData collects the loadout and its cost before a run, and DebriefingData holds the
 * results shown afterwards. The first SessionData to wake becomes the instance, survives scene
 * loads and creates the three objects; later copies destroy their GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class SessionData : MonoBehaviour
{
		public class APSession
		{
				public int score;
				public int coins;
				public int scoreFromSpins;
				public int scoreFromWoodstock;
				public float distance;

				// Social And Mystery.
				public int mysteryGift;

				// Costume Related.
				public int costumeRefundCoins;
				public int totalDuplicateFragments;

				public APSession ()
				{
				}

				public void reset ()
				{
						score = 0;
						coins = 0;
						scoreFromSpins = 0;
						scoreFromWoodstock = 0;
						distance = 0;

						mysteryGift = 0;
						costumeRefundCoins = 0;
						totalDuplicateFragments = 0;
				}
		}

		public class BriefingData
		{
				public List<Constants.PowerupIds> equippedPowerups;
				public CharacterFriendsIds equippedFriend;
				public int equipCost;

				public int availableCoins {
						// Not clamped: 100 coins with an equip cost of 150 gives -50.
						get { return SaveHandler.instance.saveData.inventoryCoins - equipCost; }
				}

				public BriefingData ()
				{
						// Created before reset because reset clears this list.
						equippedPowerups = new List<Constants.PowerupIds> ();
						reset ();
				}

				public void finalize ()
				{
						// Charges equipCost to the saved coin total, saves, then resets, so a
						// second call with no new equipment deducts nothing.
						SaveHandler.instance.saveData.inventoryCoins -= equipCost;
						SaveHandler.instance.save (SaveHandler.SAVE_SAVEDATA);
						reset ();
				}

				public void reset ()
				{
						equippedPowerups.Clear ();
						equippedFriend = CharacterFriendsIds.SNOOPY;
						equipCost = 0;
				}
		}

		public class DebriefingData
		{
				public bool m_missionCompleted;
				public float m_distanceRun;
				public int m_aerialSpin;
				public int m_friendBonus;
				public int m_missionScore;
				public int m_totalScore;
				public int m_coins;

				// Use this for initialization
				public DebriefingData ()
				{
						reset ();
				}

				public void reset ()
				{
						m_missionCompleted = false;
						m_distanceRun = 0;
						m_aerialSpin = 0;
						m_friendBonus = 0;
						m_missionScore = 0;
						m_totalScore = 0;
						m_coins = 0;
				}
		}

		public APSession apSession;
		public BriefingData briefingSession;
		public DebriefingData debriefingSession;

		private static SessionData s_instance = null;
		public static SessionData instance {
				// Null until some SessionData has run Awake.
				get { return s_instance; }
		}

		// Use this for initialization
		private void Awake ()
		{
				if (null == s_instance) {
						s_instance = this;
						DontDestroyOnLoad (this);
						apSession = new APSession ();
						briefingSession = new BriefingData ();
						debriefingSession = new DebriefingData ();
				} else {
						// Destroys the whole GameObject, not just this component.
						Destroy (this.gameObject);
				}
		}
}
