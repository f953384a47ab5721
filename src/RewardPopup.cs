/*
 * Runs a daily roulette. On opening it checks connectivity and server time, lays each reward's
 * icon into its slot frame, and counts down to the next daily spin. Pressing spin consumes one
 * stored spin and rolls the winning slot from weighted percentages. Update then steps a highlight
 * around the slots, slowing in the second half, until it stops on the winner. After a two-second
 * pause the reward script is applied and saved, and a result panel appears that can offer a
 * rewarded video for an extra spin. The spinner state (IDLE, SPINNING, REWARDING) gates the
 * buttons, closing and ads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using AssetConstants;

public class RewardPopup : Popup
{	
	// =============================================================
	// consts
	// =============================================================
	private const float UPDATE_COUNTER_INTERVAL_SEC	= 0.3f;
	/// <summary>
	/// Minutes per day; the next spin opens this many minutes times (spinCountDaysPassed + 1) after
	/// the first play time.
	/// </summary>
	private const int ONE_DAY_IN_MINUTES 			= 1440;

	/// <summary>
	/// Icon sizes as a fraction of the slot frame's rect: resting icons fill 70 percent, and the
	/// winner's icon inside the reward highlight fills 90 percent.
	/// </summary>
	private const float SLOT_ICON_SIZE_DEFAULT 		= 0.7f;
	private const float SLOT_ICON_SIZE_SELECTED 	= 0.9f;

	// =============================================================
	// fields
	// =============================================================

	[Header("Spin Settings")]

	[SerializeField]
	private float m_delayStart		= 0.02f;
	
	/// <summary>
	/// Seconds added to the step delay on each highlight move once fewer than half the steps
	/// remain, so the roll slows toward the end.
	/// </summary>
	[SerializeField]
	private float m_delayDecel		= 0.007f;
	
	/// <summary>
	/// Full laps around the slots per spin; with 7 slots and 9 cycles a spin takes 63 highlight
	/// steps.
	/// </summary>
	[SerializeField]
	private int m_cycleCount		= 9;
	
	/// <summary>
	/// Current seconds between highlight steps, reset to m_delayStart on every spin.
	/// </summary>
	private float m_spinDelay		= 0.01f;
	
	/// <summary>
	/// Weighted picker built in Start from the per-slot roll percentages; the result of rand() is
	/// used as the winning slot index.
	/// </summary>
	private RandomArray m_rewardPercentages;
	/// <summary>
	/// Index of the rolled slot, or -1 before any spin, in which case giveReward does nothing.
	/// </summary>
	private int m_selectedReward 	= -1;
	
	/// <summary>
	/// Highlight steps left in the current spin; m_rollCountMid is half the starting count and
	/// marks where slowing begins, and m_rollPointer is the slot currently highlighted.
	/// </summary>
	private int m_rollCounter;
	private int m_rollCountMid;
	private int m_rollPointer;
	
	/// <summary>
	/// IDLE allows spinning, ads and closing; SPINNING covers the moving highlight; REWARDING
	/// covers the two-second pause before the reward is given.
	/// </summary>
	enum SpinnerState
	{
		IDLE = 0,
		SPINNING,
		REWARDING
	}
	
	SpinnerState m_spinnerState;

	/// <summary>
	/// Seconds left until the next highlight step; m_spinSlotsTotal is the slot count, set from
	/// m_dayImageObjectList in loadRewardIcons.
	/// </summary>
	private float m_spinTimer;
	private int m_spinSlotsTotal;
	
	/// <summary>
	/// m_forceSpin hides the close button and stops Escape from closing until a spin starts;
	/// m_hasInternet false makes the countdown return early and leaves the placeholder in the timer
	/// text.
	/// </summary>
	private bool m_forceSpin			= false;
	private bool m_hasInternet			= true;

	// =============================================================
	// SerializedField
	// =============================================================

	[SerializeField]
	List<Image> m_dayImageObjectList;
	[SerializeField]
	Text m_spinCountText;
	[SerializeField]
	Text m_rewardTimerText;
	[SerializeField]
	Button m_closeButton;
	[SerializeField]
	Button m_spinButton;
	[SerializeField]
	Button m_spinAdsButton;
	[SerializeField]
	Image m_spinHighlight;
	[SerializeField]
	Image m_rewardHighlight;
	[Header("Popup")]
	[SerializeField]
	GameObject m_popupObject;
	[SerializeField]
	Button m_popupOkButton;
	[SerializeField]
	Text m_popupDescription;
	[SerializeField]
	Image m_popupIcon;
	[SerializeField]
	Button m_rewardAdsButton;
	
	/// <summary>
	/// Clock value taken from the server timestamp on enable and advanced by frame time in
	/// updateCountdownTimer.
	/// </summary>
	private long        m_serverTime;       // Server time	


	/// <summary>
	/// Callback run after close() has deactivated the popup.
	/// </summary>
	public override Action onCancel
	{
		get				{	return m_onCancel;		}
		set				{	m_onCancel = value;		}
	}
	
	/// <summary>
	/// Opens the roulette in forced mode, which lasts until the player spins.
	/// </summary>
	public void forceDailySpin()
	{
		forceSpin(true);
	}
	
	/// <summary>
	/// Each activation re-reads connectivity: a usable server time needs internet, an initialized
	/// plugin and a valid timestamp, otherwise the timer shows the placeholder. Icons are reloaded
	/// only when idle, so an activation during a spin leaves the current slots and highlight alone.
	/// On the first activation this runs before Start.
	/// </summary>
	private void OnEnable()
	{
		if (Globals.hasInternet())
		{
			if(Singleton<PluginManager>.instance.isGaiaInitialized == true)
			{
				string serverTimestamp = MainGameManager.getInstance().getServerTimeStamp();
				if(Globals.isValidTimeStamp(serverTimestamp) == true)
				{
					m_serverTime = long.Parse(serverTimestamp);
					setInternetState(true);
				}else
				{
					setInternetState(false);
				}
			}else
			{
				setInternetState(false);
			}
		}else
		{
			setInternetState(false);
		}
				
		if (m_spinnerState == SpinnerState.IDLE)
			loadRewardIcons();
		
		updateCountdownTimer();
		refreshRemainingSpinsDisplay();
		updateButtonStates();
	}

	/// <summary>
	/// When offline this also writes "??:??:??" into the sr_text_2 format, since
	/// updateCountdownTimer will return early and never overwrite it.
	/// </summary>
	private void setInternetState(bool p_hasInternet)
	{
		m_hasInternet = p_hasInternet;
		if(p_hasInternet == false)
		{
			string message = LocalizationManager.getInstance().getStringValue("sr_text_2");
			m_rewardTimerText.text = string.Format(message, "??:??:??");
		}
	}
	
	/// <summary>
	/// Hides the result panel and highlights, wires the buttons, then refreshes reward
	/// availabilities and builds the weighted picker with one percentage per slot frame.
	/// </summary>
	private void Start ()
	{
		m_popupObject.gameObject.SetActive(false);
		hideHighlighters();
		
		m_closeButton.onClick.AddListener(()				=> { close(); 					});
		m_spinButton.onClick.AddListener(()					=> { spinReward(); 				});
		m_spinAdsButton.onClick.AddListener(()				=> { onSpinAdsButton(); 		});
		m_rewardAdsButton.onClick.AddListener(()			=> { onRewardAdsButton(); 		});
		m_popupOkButton.onClick.AddListener(()				=> { closeGivenRewardPopup(); 	});
		
		SingletonAsset<DailyRewardSettings>.instance.refreshRewardAvailabilities();
		m_rewardPercentages = new RandomArray(SingletonAsset<DailyRewardSettings>.instance.getRollPercentages(m_dayImageObjectList.Count));
		
		refreshRemainingSpinsDisplay();
		updateButtonStates();
		loadRewardIcons();
	}
	
	/// <summary>
	/// Also toggles the close button, which stays hidden while a spin is forced.
	/// </summary>
	private void forceSpin(bool p_flag)
	{
		m_forceSpin = p_flag;
		m_closeButton.gameObject.SetActive(!m_forceSpin);
	}

	/// <summary>
	/// Rebuilds every slot: for each index it makes a centre-pivot sprite from the reward texture,
	/// clears the frame's existing children, parents a new Image at the frame's position, and sizes
	/// it to 70 percent of the frame rect. A 200 by 100 frame gives a 140 by 70 size delta, and
	/// preserveAspect keeps the sprite's shape.
	/// </summary>
	private void loadRewardIcons()
	{
		SingletonAsset<DailyRewardSettings>.instance.refreshRewardAvailabilities();		


		
		m_spinSlotsTotal = m_dayImageObjectList.Count;
		for (int i = 0; i < m_spinSlotsTotal; i++)
		{

			SpinRewardData data = SingletonAsset<DailyRewardSettings>.instance.getRewardData(i);
			Sprite rewardSprite = Sprite.Create(data.Icon, new Rect(0, 0, data.Icon.width, data.Icon.height), Vector2.one * 0.5f);
			if (rewardSprite == null)
				continue;
			
			Image iconUI = createImageUI("icon_" + i);
			iconUI.sprite = rewardSprite;

			Image frame = m_dayImageObjectList[i];
			
			// remove children
			foreach (Transform child in frame.transform)
			{
				Destroy(child.gameObject);
			}
			
			iconUI.transform.SetParent(frame.transform);
			
			// set position
			iconUI.transform.position = frame.transform.position;

			RectTransform iconRectTransform = frame.gameObject.GetComponent<RectTransform>();
			RectTransform iconUIRectTransform = iconUI.gameObject.GetComponent<RectTransform>();
			iconUIRectTransform.sizeDelta = new Vector2(iconRectTransform.rect.width * SLOT_ICON_SIZE_DEFAULT, iconRectTransform.rect.height * SLOT_ICON_SIZE_DEFAULT);

			iconUI.transform.localScale = frame.transform.localScale;
		}
	}
	
	private void hideHighlighters()
	{
		m_spinHighlight.gameObject.SetActive(false);
		m_rewardHighlight.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Builds a bare, unparented UI object with a renderer, a RectTransform and an
	/// aspect-preserving Image; callers attach it to a frame or to the highlight.
	/// </summary>
	private Image createImageUI(string p_name)
	{
		GameObject iconObject = new GameObject(p_name);
		iconObject.AddComponent<CanvasRenderer>();
		iconObject.AddComponent<RectTransform>();
		
		Image imageUI = iconObject.AddComponent<Image>();
		imageUI.preserveAspect = true;

		return imageUI;
	}
	
	/// <summary>
	/// Escape closes the result panel first if it is showing; otherwise it closes the roulette
	/// unless a spin is forced, and close() itself refuses while not idle.
	/// </summary>
	private void Update()
	{
		updateCountdownTimer();
		updateSpin();
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (m_popupObject.gameObject.activeSelf)
			{
				closeGivenRewardPopup();
			}
			else
			{			
				if (!m_forceSpin)
				{
					close();
				}
			}
		}
	}
	
	/// <summary>
	/// One highlight step fires each time m_spinTimer runs out, advancing m_rollPointer with
	/// wraparound. The pointer starts on the selected slot and the step count is slots times
	/// cycles, so it ends back on that slot: 7 slots and 9 cycles give 63 steps, and 63 mod 7 is 0.
	/// Once fewer than half the steps remain, each step adds m_delayDecel, so with the defaults the
	/// gap grows from 0.02 s by 0.007 s on each of the last 31 steps.
	/// </summary>
	private void updateSpin()
	{
		if (m_spinnerState == SpinnerState.SPINNING)
		{
			if (m_rollCounter > 0)
			{
				m_spinTimer -= Time.deltaTime;

				if (m_spinTimer <= 0)
				{
					// The timer is reloaded before the delay grows, so a longer delay takes effect
					// from the following step.
					m_spinTimer = m_spinDelay;

					m_rollCounter--;
					if (m_rollCounter < m_rollCountMid)
					{
						m_spinDelay += m_delayDecel;
					}

					m_rollPointer++;
					if (m_rollPointer >= m_spinSlotsTotal)
						m_rollPointer = 0;

					showSpinAtSlot(m_rollPointer);
				}
			}
			else
			{
				// When the steps run out, the winner is highlighted and the state moves to
				// REWARDING, so this branch runs only once per spin.
				highlightSelectedReward();
				StartCoroutine(delayRewardPopup());
				m_spinnerState = SpinnerState.REWARDING;	
			}
		}
	}
	
	/// <summary>
	/// Waits two seconds, applies the reward, shows the result panel with that reward's icon and
	/// name, then returns to IDLE and re-enables the buttons.
	/// </summary>
	private IEnumerator delayRewardPopup()
	{
		yield return new WaitForSeconds(2f);
		
		giveReward();
		
		SpinRewardData data = SingletonAsset<DailyRewardSettings>.instance.getRewardData(m_selectedReward);
		showGivenRewardPopup(data.Icon, data.RewardName);
		
		m_spinnerState = SpinnerState.IDLE;
		updateButtonStates();
	}

	private bool canCloseSpinReward()
	{
		return m_spinnerState == SpinnerState.IDLE;
	}

	/// <summary>
	/// Ignored unless idle, so the popup cannot close during a spin or before the reward is given.
	/// </summary>
	private void close()
	{
		if (!canCloseSpinReward())
			return;
		
		gameObject.SetActive(false);
		
		if (m_onCancel != null)
		{
			m_onCancel();
		}
		
		AudioManager.getInstance().playSfx(Sfx.SE_BACK);
	}
	
	/// <summary>
	/// Applies the rolled slot's reward script through the shop settings, saves, and logs the
	/// reward id in upper case.
	/// </summary>
	public void giveReward()
	{
		if (m_selectedReward == -1)
		{
			return;
		}

		SpinRewardData data = SingletonAsset<DailyRewardSettings>.instance.getRewardData(m_selectedReward);
		string rewardScript = data.RewardScript;
		
		SingletonAsset<ShopSettings>.instance.applyProductScript(rewardScript);
		SaveHandler.instance.save(SaveHandler.SAVE_SAVEDATA);
		
		Globals.getTracking().sendLogSpin(data.RewardID.ToUpper());
	}
	
	private void onSpinAdsButton()
	{
		AudioManager.getInstance().playSfx(Sfx.SE_CONFIRM);
		showAd();
	}

	private void onRewardAdsButton()
	{
		AudioManager.getInstance().playSfx(Sfx.SE_CONFIRM);
		m_popupObject.gameObject.SetActive(false);
		showAd();
	}

	/// <summary>
	/// Plays a video only when the one-time spin ad is still available, the spinner is idle and an
	/// ad is ready; success and failure go to the callbacks below.
	/// </summary>
	private void showAd()
	{
		if (!SaveHandler.instance.appSaveData.spinAdAvailable)
			return;

		if (m_spinnerState != SpinnerState.IDLE)
			return;

		if (Singleton<PluginManager>.instance.isVideoAdsReady(string.Empty))
		{
			Singleton<PluginManager>.instance.showVideoAds(onAdShowSuccess, onAdShowFailed, null);
		}
	}

	/// <summary>
	/// Clears the spin ad flag, grants one stored spin, and saves both save data and app data so
	/// the grant and the used ad are stored together.
	/// </summary>
	private void onAdShowSuccess()
	{
		// load next ad video
		Tools.Advertisement.AdsManager.loadVideo(null);
		
		// consume the ad
		SaveHandler.instance.appSaveData.spinAdAvailable = false;

		// give the spin as reward and save
		SaveHandler.instance.saveData.inventorySpin ++;
		SaveHandler.instance.save(SaveHandler.SAVE_SAVEDATA);
		SaveHandler.instance.save(SaveHandler.SAVE_APPDATA);

		refreshRemainingSpinsDisplay();
		updateButtonStates();
	}

	private void onAdShowFailed()
	{
		refreshRemainingSpinsDisplay();
		updateButtonStates();
	}

	// handle the functionality for actually spinning the roulette
	private void spinReward()
	{
		// Starting a spin ends forced mode and shows the close button again, though close() stays
		// blocked until the spinner is idle.
		forceSpin(false);
		Globals.getTracking().rewardSpins++;
		
		// reduce spin count
		SaveHandler.instance.saveData.inventorySpin--;
		// The count is clamped at zero; the spin button is interactable only with a positive
		// count.
		if (SaveHandler.instance.saveData.inventorySpin < 0)
			SaveHandler.instance.saveData.inventorySpin = 0;

		refreshRemainingSpinsDisplay();

		// roll for the reward
		m_selectedReward = m_rewardPercentages.rand();
		// The highlight starts on the winning slot, and the full-lap step count brings it back
		// there.
		m_rollPointer = m_selectedReward;

		// setup spin speeds
		
		m_rollCounter = m_spinSlotsTotal * m_cycleCount;
		// Integer half; with 63 steps the midpoint is 31.
		m_rollCountMid = m_rollCounter/2;
		
		m_spinDelay = m_delayStart;
		m_spinnerState = SpinnerState.SPINNING;
		
		m_spinHighlight.gameObject.SetActive(false);
		m_rewardHighlight.gameObject.SetActive(false);
		
		updateButtonStates();
	}

	// reset highlight position to another slot
	void showSpinAtSlot(int p_idx)
	{
		Image day = m_dayImageObjectList[p_idx];
		
		m_spinHighlight.gameObject.SetActive(true);
		m_spinHighlight.transform.position = day.transform.position;
		
		AudioManager.getInstance().playSfx(Sfx.SE_SPIN_REWARD_HIGHLIGHT);
	}
	
	// the selected reward will get highlighted along with displaying its corresponding icon
	void highlightSelectedReward()
	{
		AudioManager.getInstance().playSfx(Sfx.SE_SPIN_REWARD_HIGHLIGHT);
		m_rewardHighlight.gameObject.SetActive(true);
		
		// Removes at most one previous reward_icon child before adding the new one, so repeated
		// spins do not stack icons in the highlight.
		foreach (Transform child in m_rewardHighlight.transform)
		{
			if (child.name == "reward_icon")
			{
				Destroy(child.gameObject);
				break;
			}
		}

		SpinRewardData data = SingletonAsset<DailyRewardSettings>.instance.getRewardData(m_selectedReward);


		Sprite rewardSprite = Sprite.Create(data.Icon, new Rect(0, 0, data.Icon.width, data.Icon.height), Vector2.one * 0.5f);
		if (rewardSprite == null)
			return;
		Image iconUI = createImageUI("reward_icon");
		iconUI.sprite = rewardSprite;
		
		Image frame = m_dayImageObjectList[m_selectedReward];
		
		m_rewardHighlight.transform.position = frame.transform.position;
		
		iconUI.transform.parent = m_rewardHighlight.transform;
		iconUI.transform.position = m_rewardHighlight.transform.position;
		
		// As the first sibling, the icon draws behind the highlight's other children in Unity UI.
		iconUI.transform.SetSiblingIndex(0);

		RectTransform iconRectTransform = frame.gameObject.GetComponent<RectTransform>();
		RectTransform iconUIRectTransform = iconUI.gameObject.GetComponent<RectTransform>();
		iconUIRectTransform.sizeDelta = new Vector2(iconRectTransform.rect.width * SLOT_ICON_SIZE_SELECTED, iconRectTransform.rect.height * SLOT_ICON_SIZE_SELECTED);
		
		iconUI.transform.localScale = frame.transform.localScale;
	}
	
	// refresh remaining numbers of spins available to the user
	private void refreshRemainingSpinsDisplay()
	{
		m_spinCountText.text = string.Format(LocalizationManager.getInstance().getStringValue("sr_text_1"), SaveHandler.instance.saveData.inventorySpin);
	}
	
	/// <summary>
	/// Skips while offline. Otherwise it advances m_serverTime by 10000 units per second of frame
	/// time (0.5 s adds 5000) and divides by 10000 before converting. It then counts down to the
	/// first play time plus (spinCountDaysPassed + 1) days; with spinCountDaysPassed 2 that is 4320
	/// minutes after first play. An invalid first-play timestamp shows the placeholder instead.
	/// </summary>
	private void updateCountdownTimer() 
	{
		if(m_hasInternet == false)
		{
			return;
		}
		
		// Next spin available
		string timestamp = SaveHandler.instance.appSaveData.firstPlayTimeStamp;
		if (Globals.isValidTimeStamp(timestamp) == false) 
		{
			string message = LocalizationManager.getInstance().getStringValue("sr_text_2");
			m_rewardTimerText.text = string.Format(message, "??:??:??");
			return;
		}

		m_serverTime +=(long)(10000f * Time.deltaTime);  
		
		long currentUnixTime = m_serverTime/10000;
		DateTime currentServerTime  =  Tools.Utils.ToolsUtils.convertFromUnixTimeStamp( Convert.ToDouble(currentUnixTime));
		
		DateTime spinAvailAt = DateTime.Parse(SaveHandler.instance.appSaveData.firstPlayTimeStamp);
		// Rule: spin 1 = 0 days pass
		int spinCountDaysPassed = SaveHandler.instance.appSaveData.spinCountDaysPassed + 1;
		spinAvailAt = spinAvailAt.AddMinutes(ONE_DAY_IN_MINUTES * spinCountDaysPassed);

		// subtract current time from spin available at, get countdown time
		TimeSpan countdownTime  = spinAvailAt.Subtract(currentServerTime);
		// Uses TimeSpan's default format, so a passed deadline shows as a negative span and spans
		// of a day or more include a day count.
		string countdownTimeString = countdownTime.ToString();

		string text = string.Format(LocalizationManager.getInstance().getStringValue("sr_text_2"), countdownTimeString);
		m_rewardTimerText.text = text;
	}
	
	// show message when reward is acquired
	private void showGivenRewardPopup(Texture2D p_icon, string p_message)
	{
		// Hides both highlights and fills the result panel; the ad button is offered only while
		// the spin ad is unused and internet is available.
		hideHighlighters();

		Sprite rewardSprite = Sprite.Create(p_icon, new Rect(0, 0, p_icon.width, p_icon.height), Vector2.one * 0.5f);
		m_popupObject.gameObject.SetActive(true);
		m_popupDescription.text = p_message;
		m_popupIcon.sprite = rewardSprite;
		
		bool showAdOffer = SaveHandler.instance.appSaveData.spinAdAvailable && Globals.hasInternet();
		m_rewardAdsButton.gameObject.SetActive(showAdOffer);
		
		AudioManager.getInstance().playSfx(Sfx.SE_DAILY_REWARD_POPUP);
	}
	
	/// <summary>
	/// After the result panel closes, the slot icons are reloaded, which also refreshes reward
	/// availabilities.
	/// </summary>
	private void closeGivenRewardPopup()
	{
		AudioManager.getInstance().playSfx(Sfx.SE_CONFIRM);
		m_popupObject.gameObject.SetActive(false);
		loadRewardIcons();
	}
	
	/// <summary>
	/// Spin and ad buttons are both disabled while not idle; when idle, spin needs at least one
	/// stored spin and the ad button needs the unused spin ad.
	/// </summary>
	private void updateButtonStates()
	{
		if (m_spinnerState != SpinnerState.IDLE)
		{
			m_spinButton.interactable		= false;
			m_spinAdsButton.interactable	= false;
		}
		else
		{
			m_spinButton.interactable		= SaveHandler.instance.saveData.inventorySpin		> 0;
			m_spinAdsButton.interactable	= SaveHandler.instance.appSaveData.spinAdAvailable;
		}
	}
}
