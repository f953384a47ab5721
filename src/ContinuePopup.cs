/*
 * Runs a timed continue offer. startTimer arms a countdown and plays the clock animation, and
 * Update then ticks first the countdown and then a post-delay, once per frame. When the countdown
 * runs out, both buttons lock and the delay starts; when the delay runs out, skip fires onSkip and
 * hides the popup. use needs internet, shows a video ad if one is ready and calls onUse. A
 * finished ad fires onAdFinished and hides the popup, while a failed ad falls through to skip.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinuePopup : MonoBehaviour
{
    [SerializeField]
    private Animator m_clockAnimator;
    [SerializeField]
    private ContinueAnimation m_clockAnimation;

    [SerializeField]
    private Button m_skipButton;
    [SerializeField]
    private Button m_useButton;

    public System.Action onUse;
	public System.Action onAdFinished;
    public System.Action onSkip;

	//Continue time countdown
    bool m_timerOn = false;
    bool m_delayTimerOn = false;
    //Continue time countdown
	float m_continueCountdownTimer = 5;
    //Delay between animations
    float m_delayCountdownTimer = 2.5f;

    public void onPopupOpen()
    {
        Globals.getTracking().sendLogScreenChange("CONTINUE_SCREEN");
    }

    public void onPopupClose()
    {
        Globals.getTracking().sendLogScreenChange("ACTION_PHASE");
    } 
	
	//Show popup
    public void show()
    {
        gameObject.SetActive(true);
        onPopupOpen();
    }
	//Hide popup
    public void hide()
    {
        gameObject.SetActive(false);
        onPopupClose();
    }
	//Start countdown
    public void startTimer(float p_val = 5, float p_postDelay = 2.5f)
	{
		//Actions
        m_clockAnimation.onWoodstockAnimationEnd = onClockAnimationCompleted;
        m_useButton.interactable = true;
        m_skipButton.interactable = true;
		m_timerOn = true;
		// With the defaults, the buttons stay usable for 5 seconds and the popup skips itself 2.5
		// seconds later, about 7.5 seconds in all.
		m_continueCountdownTimer = p_val;
        m_delayCountdownTimer = p_postDelay;
        m_clockAnimator.Play("ClockAnimation");
	}

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
		//Countdown
        if (m_timerOn)
        {
            countdown();
        }
        //Delay between animations
        if (m_delayTimerOn)
        {
            delayCountdown();
        }
    }
	//When clock animation is done
    void onClockAnimationCompleted()
    {

    }
	//Countdown while clock animation plays
    void countdown()
    {
		m_continueCountdownTimer -= Time.deltaTime;
		
        //Times up!
        if (m_continueCountdownTimer <= 0)
        {
            m_skipButton.interactable = false;
            m_useButton.interactable = false;
            m_timerOn = false; 
            // Handing over to the delay timer makes Update stop calling countdown from the next
            // frame on.
            m_delayTimerOn = true;
        }
    }
    //Delay after the countdown before skipping
    void delayCountdown()
    {
        m_delayCountdownTimer -= Time.deltaTime;

        //Times up!
        if (m_delayCountdownTimer <= 0)
        {
            m_delayTimerOn = false;
            skip();
        }
    }
	//Skip button
    public void skip()
    {
        if (null != onSkip)
        {
            onSkip();
        }
        hide();
    }
	
	public void use()
    {
		if(!Globals.hasInternet())
			return;
		
		// If no ad is ready, onUse still runs but no ad callback fires, so the popup stays open
		// and the timers keep running.
		if(Singleton<PluginManager>.instance.isVideoAdsReady())
        {
            Singleton<PluginManager>.instance.showVideoAds(onSuccessShowingAd, onFailedShowingAd);
        }

        if(onUse != null)
        {
            onUse();
        }

        AudioManager.getInstance().playSfx(Sfx.SE_CONFIRM);
    }

    void onSuccessShowingAd()
    {
		if(null != onAdFinished)
		{
			onAdFinished();
		}
		hide();
    }

    void onFailedShowingAd()
    {
        skip();
    }
}
