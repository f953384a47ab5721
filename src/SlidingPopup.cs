/*
 * Shows a sliding notice with a description and an optional star, driven by the slide_in and
 * slide_out animator triggers; ready() reports whether the object is inactive, and Update
 * deactivates it once the animator reaches Hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlidingPopup : MonoBehaviour 
{
	[SerializeField]
	private Animator	m_animator;
	
	[SerializeField]
	private Text		m_descriptionText;

	[SerializeField]
	private Image		m_starImage;

    /// <summary>
    /// Set by show so that Update does not deactivate the object while the animator still sits in
    /// Hide before sliding in; cleared by hide or on reaching SlideOut.
    /// </summary>
    bool                m_isEntering = false;
	
	// =============================================================
	// methods
	// =============================================================
    public bool         ready()
    {
        bool    result = gameObject.activeSelf ? false : true;
        return result;
    }

	public void			show(string p_description, bool p_includeStar)
	{
		showStar(p_includeStar);
        AudioManager.getInstance().playSfx(Sfx.SE_MISSION_ACHIEVED);
		
		m_descriptionText.text	= p_description;
		gameObject.SetActive(true);
		
		m_animator.SetTrigger("slide_in");

        m_isEntering            = true;
	}

	public void			hide()
	{
		m_animator.SetTrigger("slide_out");
        m_isEntering = false;
	}
	
	// =============================================================
	// events
	// =============================================================
	private void Start()
	{
		// Replaces the serialized animator with this object's own, driven by unscaled time so it
		// keeps animating while timeScale is 0.
		m_animator 				= GetComponent<Animator>();
		// ignore time scale
		m_animator.updateMode	= AnimatorUpdateMode.UnscaledTime;
	}
	
	private void Update()
	{
		if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("Hide") && !m_isEntering)
		{
			gameObject.SetActive(false);
		}

        if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("SlideOut"))
        {
            m_isEntering = false;
        }
	}

	private void showStar(bool p_flag)
	{
		m_starImage.gameObject.SetActive(p_flag);
	}
}
