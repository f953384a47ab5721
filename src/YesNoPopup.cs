/*
 * Two-button dialog whose message text and confirm and cancel callbacks are set through the Popup
 * properties; Escape cancels when canCancelWithBackButton allows it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class YesNoPopup : GenericPopup
{
	// =============================================================
	// serialized fields
	// =============================================================
	[SerializeField]
	Button		m_confirmButton;
	
	[SerializeField]
	Button		m_closeButton;
	
	[SerializeField]
	Text		m_popupMessage;

	// =============================================================
	// properties
	// =============================================================
	public override Action onConfirm
	{
		get				{	return m_onConfirm;		}
		set				{	m_onConfirm = value;	}
	}


	public override Action onCancel
	{
		get				{	return m_onCancel;		}
		set				{	m_onCancel = value;		}
	}

	public override string setPopupMessage
	{
		get				{	return m_popupMessage.text;			}
		set				{	m_popupMessage.text	= value;		}
	}
	
	// =============================================================
	// methods
	// =============================================================
	void Start ()
	{
		m_confirmButton.onClick.AddListener(()				=> { confirm();			});
		m_closeButton.onClick.AddListener(()				=> { cancel();			});
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (canCancelWithBackButton && Input.GetKeyDown (KeyCode.Escape))
		{
			cancel();
		}
	}
	
	// =============================================================
	// event handlers
	// =============================================================
	private void confirm()
	{
		// The popup closes before the callback runs, so a callback that reopens this popup leaves
		// it open.
		AudioManager.getInstance().playSfx(Sfx.SE_CONFIRM);
		
		// close popup
		active(false);
		
		if (m_onConfirm != null)
		{
			m_onConfirm();
		}
		
	}
	
	private void cancel()
	{
		// Same order as confirm: the sound plays, the popup closes, then the callback runs, and it
		// is skipped when none is set.
		AudioManager.getInstance().playSfx(Sfx.SE_BACK);
		
		// close popup
		active(false);
		
		if (m_onCancel != null)
		{
			m_onCancel();
		}
	}
}
