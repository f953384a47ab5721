using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This component need to be attached with:
///  - Global component, available at Prefabs/Popups/Popup/GenericGlobalPopup, and
///  - Actual content from the sub prefabs
/// 
/// For example, you will need to attached the following components
///  - Prefabs/Popups/Popup/GenericGlobalPopup
///  - Prefabs/Popups/Popup/DailyMissionComplete
/// </summary>

[RequireComponent(typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster))]

public class Popup : MonoBehaviour, IPopup
{
	/// <summary>
	/// Callbacks stored here are only used by subclasses that override onConfirm/onCancel; the base
	/// properties ignore assignments.
	/// </summary>
	protected Action m_onConfirm;
	protected Action m_onCancel;
	
	protected bool	 m_updateOnce;
	
	// =============================================================
	// virtual methods
	// =============================================================
	public virtual void onPopupOpen()
	{
	}
	
	public virtual void onPopupClose()
	{
	}
	
	public virtual Action onConfirm
	{
		get				{	return null;		}
		set				{}
	}
	
	public virtual Action onCancel
	{
		get				{	return null;		}
		set				{}
	}
	
	public virtual string setPopupMessage
	{
		get				{	return string.Empty;}
		set				{}
	}
	
	// =============================================================
	// methods
	// =============================================================
	public virtual void active(bool p_active)
	{
		// Set on both open and close so subclasses polling m_updateOnce in Update refresh once on
		// the next frame.
		m_updateOnce	= true;
		
		// Hooks run before the object is toggled, so onPopupClose still runs while the popup is
		// active.
		if (p_active)
			onPopupOpen();
		else
			onPopupClose();
		
		gameObject.SetActive(p_active);
	}
}
