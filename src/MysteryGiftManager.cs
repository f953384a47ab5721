/*
 * Hands out one random mystery gift per awardGift call and keeps session totals. At Start it
 * copies the gift list from MysteryGiftSettings, and initGiftList sorts the list positions into
 * locked-fragment, coin, refresh and spin indexes. generateGift rolls a number against cumulative
 * bands built from one of two rate tables, and awardGift applies the chosen item through the save
 * data, powerup, coin and popup managers. A fragment index is removed once it is drawn, so each
 * fragment is offered at most once per instance. OnDestroy copies the three totals into the
 * session data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class MysteryGiftManager : MonoBehaviour {
	public const int SPIN_TO_COIN				= 50;

	/// <summary>
	/// Index 3 is the only entry read here, and it is the text for a fragment that was already
	/// unlocked.
	/// </summary>
	private static string[] GIFT_DESCRIPTION 			= new string[]	{"You got {0} coins!", "Your powerups are available again!", "You got a costume fragment!", "You got a duplicate fragment!", "You got an Earned Spin!"};

	// NORMAL: used while costume fragments are still missing
	private static float[] GIFT_ITEM_SPAWN_RATE_NORMAL		= new float[]{0.05f, 0.10f, 0.225f, 0.2f, 0.175f, 0.15f, 0.10f};

	// used once all costume fragments are unlocked: no fragment gifts
	private static float[] GIFT_ITEM_SPAWN_RATE			= new float[]{0f, 0.125f, 0.225f, 0.2f, 0.175f, 0.15f, 0.125f};	// Costume Fragment, Refresh, Coin Pool

	/// <summary>
	/// Copy of the settings list, whose positions are the gift indexes stored in the fields below
	/// and returned by generateGift.
	/// </summary>
	private List<MysteryGiftItem> m_giftAvailableList;
	private List<Tuple<SnoopyCostumeType, CostumeFragment>> m_availableFragments;		// item1: costume type   item2: fragment

	/// <summary>
	/// Holds only fragments that were still locked at Start, and shrinks as fragments are drawn.
	/// </summary>
	private List<int> m_costumeFragmentIdxList;		// index of each fragment gift in list
	private List<int> m_coinGifIdxtList;			// index of all coin gifts
	/// <summary>
	/// Stays -1 until initGiftList finds a gift of that type; if the list holds several, the last
	/// one is kept.
	/// </summary>
	private int m_refreshPowerupGiftIdx				= -1;
	private int m_spinGiftIdx 						= -1;

	private int m_totalMysteryGiftCollected 		= 0;	// used for AP
	private int m_totalRefundCoins					= 0;	// used for AP
	private int m_totalDuplicateFragments			= 0;	// used for AP

	// Events..
	private UnityAction<int> m_onGiftValueChanged;

	/// <summary>
	/// Static, so it applies to every roll until other code sets it back to NONE; generateGift
	/// turns each forced type into a fixed roll.
	/// </summary>
	public static MysteryGiftType forcedReward 		= MysteryGiftType.NONE;

	//---------------------------------------------------------------------------------------//
	// singleton
	public static MysteryGiftManager s_instance = null;
	public static MysteryGiftManager getInstance()
	{
		return s_instance;
	}

	//---------------------------------------------------------------------------------------//
	// Event for value changed
	public void addGiftReceivedEvent(UnityAction<int> p_action)
	{
		m_onGiftValueChanged += p_action;
	}

	public void removeGiftReceivedEvent(UnityAction<int> p_action)
	{
		m_onGiftValueChanged -= p_action;
	}

	//---------------------------------------------------------------------------------------//
	public void awardGift()
	{
		// The counter and its listeners are updated before the gift is chosen, so the event fires
		// even when the gift has no effect.
		addMysteryGiftCollected(1);
		int giftIdx 		= generateGift();
		string description 	= string.Empty;

		MysteryGiftItem item = m_giftAvailableList[giftIdx];
		switch(item.giftType)
		{
		case MysteryGiftType.COSTUME_FRAGMENT:
			// A true result takes the duplicate branch, where the refund is only added to the
			// session tally in this method.
			bool isDuplicate 	= SaveHandler.instance.saveData.unlockCostumeFragment(item.costumeType, item.costumeFragment);
			int refund 			= getCostumeRefund(item.costumeType);
			if(isDuplicate)
			{
				m_totalDuplicateFragments++;
				m_totalRefundCoins	+= refund;
				description 		= GIFT_DESCRIPTION[3];
			}
			else
			{
				description 		= LocalizationManager.getInstance().getStringValue("ap_mysterygift_fragment");
				// Checked after the unlock, so tracking is sent by the gift that completes the
				// costume.
				if(SaveHandler.instance.saveData.isCostumeFragmentsComplete(item.costumeType))
				{
					Globals.getTracking().sendLogUnlockCostume(item.costumeType);	
				}
			}
			break;

		case MysteryGiftType.POWER_UP_REFRESH:
			// With nothing equipped, the gift is used up without effect and the empty message is
			// shown.
			if(PowerupHandler.instance.hasPowerupsEquipped)
			{
				PowerupHandler.instance.refresh();
				description = LocalizationManager.getInstance().getStringValue("ap_mysterygift_refresh");
			}
			else
				description = LocalizationManager.getInstance().getStringValue("ap_mysterygift_empty");
			break;

		case MysteryGiftType.COINS_150:
		case MysteryGiftType.COINS_300:
		case MysteryGiftType.COINS_500:
		case MysteryGiftType.COINS_750:
			CoinManager.getInstance().addCoinsFromMysteryGift(item.coinReward);
			description = string.Format(LocalizationManager.getInstance().getStringValue("ap_mysterygift_coins"), item.coinReward);
			break;

		case MysteryGiftType.SPIN:
			// Spin inventory is capped at 3; at the cap the gift is used up and the empty message
			// is shown instead.
			if(SaveHandler.instance.saveData.inventorySpin >= 3)	// PowerUp Full!
				description = LocalizationManager.getInstance().getStringValue("ap_mysterygift_empty");
			else
			{
				SaveHandler.instance.saveData.inventorySpin++;
				description = LocalizationManager.getInstance().getStringValue("ap_mysterygift_spin");
			}
			break;

		// Any other type leaves the description empty, and the popup is still shown with it.
		default:
			break;
		}

		showSlidingPopup(description);
	}

	/// <summary>
	/// Listeners receive the increment p_val, not the running total.
	/// </summary>
	public void addMysteryGiftCollected(int p_val)
	{
		m_totalMysteryGiftCollected += p_val;
		if(m_onGiftValueChanged != null)
			m_onGiftValueChanged(p_val);
	}

	private void showSlidingPopup(string p_description)
	{
		// The popup is skipped when no PopupManager exists, so a gift can still be awarded.
		if(null == PopupManager.getInstance())
			return;

		PopupManager.getInstance().showSlidingPopup(p_description, false);
	}

	/// <summary>
	/// MAGICIAN_SNOOPY and any other type fall to the default and refund 0 coins.
	/// </summary>
	private int getCostumeRefund(SnoopyCostumeType p_type)
	{
		int refundCoins = 0;
		switch(p_type)
		{
		case SnoopyCostumeType.SNOOPY_SCOUT:
			refundCoins = 250;
			break;

		case SnoopyCostumeType.SECRET_AGENT_SNOOPY:
			refundCoins = 375;
			break;

		case SnoopyCostumeType.PIRATE_CAPTAIN_SNOOPY:
			refundCoins = 500;
			break;

		default:
			break;
		}

		return refundCoins;
	} 

	//---------------------------------------------------------------------------------------//
	private void Awake()
	{
		// The first instance claims the singleton. Later ones destroy their whole GameObject, and
		// their OnDestroy skips the session write because s_instance is not them.
		if(null == s_instance)
		{
			s_instance = this;
		}
		else
		{
			Destroy(gameObject);
		}
	}

	//---------------------------------------------------------------------------------------//
	private void Start()
	{
		// Reseeds Unity's global generator, which also affects every other user of
		// UnityEngine.Random.
		Random.seed = Random.Range(int.MinValue, int.MaxValue);
		initGiftList();
	}
	//---------------------------------------------------------------------------------------//
	private void OnDestroy()
	{
		if(s_instance == this)
		{
			// Totals are written only when SessionData exists; otherwise they are dropped.
			if(null != SessionData.instance)
			{ 
				SessionData.instance.apSession.mysteryGift 				= m_totalMysteryGiftCollected;
				SessionData.instance.apSession.costumeRefundCoins		= m_totalRefundCoins;
				SessionData.instance.apSession.totalDuplicateFragments	= m_totalDuplicateFragments;
			}
		}
	}
	//---------------------------------------------------------------------------------------//
	private void initGiftList()
	{
		// The list is copied so that removals here leave the settings list unchanged, but the
		// items themselves are shared.
		m_giftAvailableList 						= new List<MysteryGiftItem>(SingletonAsset<MysteryGiftSettings>.instance.getGiftList());
		
		m_availableFragments 						= new List<Tuple<SnoopyCostumeType, CostumeFragment>>();
		loadAvailableFragments();

		// filter all ..
		m_costumeFragmentIdxList					= new List<int>();
		m_coinGifIdxtList							= new List<int>();
		m_refreshPowerupGiftIdx 					= -1;
		m_spinGiftIdx 								= -1;
		for(int count=0; count < m_giftAvailableList.Count; count++)
		{
			MysteryGiftType type 					= m_giftAvailableList[count].giftType;
			if(type == MysteryGiftType.COSTUME_FRAGMENT)
			{
				// The offsets assume each costume's fragments sit in a block of five starting at
				// 0, 5, 10 and 15, with the fragment's enum value equal to its slot in the block.
				// For example, slot 12 holding a MAGICIAN_SNOOPY gift checks fragment value 2.
				if(m_giftAvailableList[count].costumeType == SnoopyCostumeType.SNOOPY_SCOUT)
				{
					if(isFragmentAvailable(SnoopyCostumeType.SNOOPY_SCOUT, count))
						m_costumeFragmentIdxList.Add(count);
				}
				else if(m_giftAvailableList[count].costumeType == SnoopyCostumeType.SECRET_AGENT_SNOOPY)
				{
					if(isFragmentAvailable(SnoopyCostumeType.SECRET_AGENT_SNOOPY, count - 5))
						m_costumeFragmentIdxList.Add(count);
				}
				else if(m_giftAvailableList[count].costumeType == SnoopyCostumeType.MAGICIAN_SNOOPY)
				{
					if(isFragmentAvailable(SnoopyCostumeType.MAGICIAN_SNOOPY, count - 10))
						m_costumeFragmentIdxList.Add(count);
				}
				else if(m_giftAvailableList[count].costumeType == SnoopyCostumeType.PIRATE_CAPTAIN_SNOOPY)
				{
					if(isFragmentAvailable(SnoopyCostumeType.PIRATE_CAPTAIN_SNOOPY, count - 15))
						m_costumeFragmentIdxList.Add(count);
				}
			}
			else if(type == MysteryGiftType.COINS_150 || type == MysteryGiftType.COINS_300 ||
			   		type == MysteryGiftType.COINS_500 || type == MysteryGiftType.COINS_750)
			{
				m_coinGifIdxtList.Add(count);
			}
			else if(type == MysteryGiftType.POWER_UP_REFRESH)
			{
				m_refreshPowerupGiftIdx = count;
			}
			else if(type == MysteryGiftType.SPIN)
			{
				m_spinGiftIdx = count;
			}
		}
	}
	//---------------------------------------------------------------------------------------//
	private int generateGift()
	{
    	float chanceRate;
    	int spotIdx 	= -1;
		// Each rate adds the previous one, giving cumulative upper edges in this order; with
		// fragments still locked, coin300Rate is 0.05 + 0.10 + 0.225 = 0.375.
		float costumeRate	= getGiftChanceRate(0);
		float refreshRate	= getGiftChanceRate(1) + costumeRate;
		float coin300Rate	= getGiftChanceRate(2) + refreshRate;
		float coin500Rate	= getGiftChanceRate(3) + coin300Rate;
		float coin750Rate	= getGiftChanceRate(4) + coin500Rate;
		float coin150Rate	= getGiftChanceRate(5) + coin750Rate;
		float spinRate		= getGiftChanceRate(6) + coin150Rate;
    	if(forcedReward == MysteryGiftType.NONE)
    	{
			chanceRate 		= Random.value;
		} 
    	else
    	{
    		// A forced fragment uses the middle of its band, and the other types use a band edge.
    		// Each forced coin value lands in the shared coin band, where the exact type is then
    		// looked up. Once all fragments are unlocked costumeRate is 0, so a forced fragment
    		// roll is 0 and ends in the final coin branch.
    		if(forcedReward == MysteryGiftType.COSTUME_FRAGMENT)
    		{
    			chanceRate 	= costumeRate * 0.5f;
    		}
    		else if(forcedReward == MysteryGiftType.POWER_UP_REFRESH)
    		{
    			chanceRate 	= refreshRate;
    		}
    		else if(forcedReward == MysteryGiftType.SPIN)
    		{
    			chanceRate 	= spinRate;
    		}
    		else if(forcedReward == MysteryGiftType.COINS_150)
    		{
    			chanceRate 	= coin300Rate;
    		}
    		else if(forcedReward == MysteryGiftType.COINS_300)
    		{
    			chanceRate 	= coin500Rate;
    		}
    		else if(forcedReward == MysteryGiftType.COINS_500)
    		{
    			chanceRate 	= coin750Rate;
    		}
    		else if(forcedReward == MysteryGiftType.COINS_750)
    		{
    			chanceRate 	= coin150Rate;
    		}
    		else
    		{
    			chanceRate 	= Random.value;
    		}
    	}


    	// A roll of exactly 0 fails the "> 0f" test and falls through to the final coin branch, as
    	// does a roll in the costume band once no fragment gift is left to draw.
    	if(chanceRate > 0f && chanceRate < costumeRate && m_costumeFragmentIdxList.Count > 0)
    	{
    		// The integer Random.Range excludes its upper bound, so every stored index can be
    		// picked; removing the index keeps that fragment from being drawn again.
    		int randFragment 	= m_costumeFragmentIdxList[Random.Range(0, m_costumeFragmentIdxList.Count)];
    		spotIdx 			= randFragment;
    		m_costumeFragmentIdxList.Remove(randFragment);
    	}
    	else if(chanceRate >= costumeRate && chanceRate <= refreshRate)
    	{
    		spotIdx 			= m_refreshPowerupGiftIdx;
    	}
    	else if(chanceRate > refreshRate && chanceRate <= coin150Rate)
    	{
    		// All four coin bands share this branch, so an unforced roll here picks any coin gift
    		// with equal odds; the band widths only add up to the total coin chance, 0.75 while
    		// fragments are locked.
    		int randGift 		= m_coinGifIdxtList[Random.Range(0, m_coinGifIdxtList.Count)];
    		// A forced coin gift is the one of that amount.
    		if(forcedReward != MysteryGiftType.NONE)
    			randGift 		= m_giftAvailableList.FindIndex(p_item => p_item.giftType == forcedReward);
    		spotIdx 			= randGift;
    	}
    	else if(chanceRate > coin150Rate && chanceRate <= spinRate)
    	{
    		// With spinRate at 1, a roll of exactly 1 also lands here.
    		spotIdx 			= m_spinGiftIdx;
    	}
    	else
    	{
    		int randGift 		= m_coinGifIdxtList[Random.Range(0, m_coinGifIdxtList.Count)];
    		spotIdx 			= randGift;
    	}
    	return spotIdx;
    }
	//---------------------------------------------------------------------------------------//
	private float getGiftChanceRate(int p_idx)
	{
		float chanceRate = 0;
		// The table is looked up on every call, so it switches as soon as the save reports all
		// fragments unlocked; generateGift calls this seven times per roll.
		if(SaveHandler.instance.saveData.allCostumesFragmentsUnlocked())
		{
			chanceRate = GIFT_ITEM_SPAWN_RATE[p_idx];
		}
		else
		{
			chanceRate = GIFT_ITEM_SPAWN_RATE_NORMAL[p_idx];
		}
		return chanceRate;
	}
	//---------------------------------------------------------------------------------------//
	private void loadAvailableFragments()
	{
		// Casts 0 to 3 to costume types, so the first four enum values must be the costumes;
		// completed costumes are skipped entirely.
		for(int i=0; i<4; i++)
		{
			SnoopyCostumeType costumeType = (SnoopyCostumeType)i;
			if(SaveHandler.instance.saveData.isCostumeFragmentsComplete(costumeType) == false)
			{
				SaveHandler.SnoopyCostume costume = SaveHandler.instance.saveData.getCostume(costumeType);
				foreach (Tuple<CostumeFragment, bool> f in costume.m_fragments)
				{
					// Only fragments whose flag is false are listed, and isFragmentAvailable
					// matches against these.
					if(f.Second == false)
						m_availableFragments.Add(new Tuple<SnoopyCostumeType, CostumeFragment>(costumeType, f.First));
				}
			}
		}
	}

	private int randomFragment()
	{
		// Returns a position in m_availableFragments from 0 to Count - 1, or 0 when the list is
		// empty.
		int idx = Random.Range(0, m_availableFragments.Count);
		return idx;
	}
	//---------------------------------------------------------------------------------------//
	private bool isFragmentAvailable(SnoopyCostumeType p_type, int fragIdx)
	{
		// Linear search that compares the costume type and the fragment's integer value.
		for(int i=0; i<m_availableFragments.Count; i++)
		{
			if(m_availableFragments[i].First == p_type && (int)m_availableFragments[i].Second == fragIdx)
				return true;
		}
		return false;
	}



	//---------------------------------------------------------------------------------------//
}
