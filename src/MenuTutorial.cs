/*
 * Runs a step-by-step tutorial overlay. Start hides the overlay and every step, show restarts at
 * the first step, and each onNext hides the current step and reveals the next. After the last step
 * it hides the overlay and fires onCompleteTutorial; onStartStep receives each step index as it
 * appears.
 */
using UnityEngine;

public class MenuTutorial : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_tutorialSteps = null;
    [SerializeField]
    private GameObject m_overlay = null;
    private bool m_isShowing = false;
    private int m_currentStep = 0;

    public System.Action<int> onStartStep = null;
    public System.Action onCompleteTutorial = null;

    [SerializeField]
    private string m_trackingID = string.Empty;

    public bool isShowing
    {
        get { return m_isShowing; }
    }

    public void onButtonShow()
    {
        Globals.getTracking().sendLogShowTutorial(m_trackingID);
        show();
    }

    /// <summary>
    /// Shows the first step of the tutorial.
    /// </summary>
    public void show()
    {
        // Returns without changing any state when there is no step array or its first step is
        // unassigned.
        if (m_tutorialSteps == null ||
            m_tutorialSteps[0] == null)
            return;

        AudioManager.getInstance().playSfx( Sfx.SE_TUTORIAL_STEP );
        // Hides the step already visible before restarting, so two steps never show at once.
        if (m_isShowing)
            m_tutorialSteps[m_currentStep].SetActive(false);
        m_currentStep = 0;
        m_tutorialSteps[0].SetActive(true);
        m_overlay.SetActive(true);
        if (onStartStep != null)
            onStartStep(m_currentStep);
        m_isShowing = true;
    }

    public void onNext()
    {
        m_tutorialSteps[m_currentStep].SetActive(false);
        ++m_currentStep;

        // With 3 steps, the third onNext moves the index from 2 to 3 and ends the tutorial; the
        // index stays there until show resets it.
        if (m_currentStep >= m_tutorialSteps.Length)
        {
            m_isShowing = false;
            m_overlay.SetActive(false);
            if (onCompleteTutorial != null)
                onCompleteTutorial();
        }
        else
        {
            AudioManager.getInstance().playSfx( Sfx.SE_TUTORIAL_STEP );
            m_tutorialSteps[m_currentStep].SetActive(true);
            if (onStartStep != null)
                onStartStep(m_currentStep);
        }
    }


    /// <summary>
    /// Hides the overlay and all the tutorial steps.
    /// </summary>
	void Start ()
    {
        m_overlay.SetActive(false);

        foreach (GameObject tutorialStep in m_tutorialSteps)
            tutorialStep.SetActive(false);
	}
}
