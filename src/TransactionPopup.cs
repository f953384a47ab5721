/*
 * Confirm or cancel dialog with a message and an item icon picked by index from m_prefabs; each
 * button runs its callback, then closes through active(false).
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TransactionPopup : GenericPopup
{
	// =============================================================
	// serialized fields
	// =============================================================	
	[SerializeField]
	Button		m_confirmButton;
	
	[SerializeField]
	Button		m_closeButton;

	[SerializeField]
	Image		m_itemIcon;

	[SerializeField]
	Text		m_popupMessage;
	
	[SerializeField]
	Sprite[]	m_prefabs;
	
	// =============================================================
	// fields
	// =============================================================
	private int m_itemId = -1;
		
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
		set				{	m_popupMessage.text	= value;	}
	}

	/// <summary>
	/// Index into m_prefabs; the icon changes on the next Update, not immediately.
	/// </summary>
	public int			setItemId
	{
		set				{	m_itemId = value; m_updateOnce = true;	}
	}

	// =============================================================
	// methods
	// =============================================================
	void Start ()
	{
		m_confirmButton.onClick.AddListener(()				=> { confirm();			});
		m_closeButton.onClick.AddListener(()				=> { cancel();			});
		
		m_itemIcon.sprite													= m_prefabs[0];
	}
	
	/// <summary>
	/// A sprite set here is replaced by m_prefabs[m_itemId] on the next Update whenever
	/// m_updateOnce is pending, which setItemId and active() both set.
	/// </summary>
	public Sprite 	itemImage
	{
		set				{	m_itemIcon.sprite	=	value;		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Applies a pending icon once per request; Update does not run while the object is
		// inactive, so a request made by active(false) is applied after reopening.
		if (m_updateOnce)
		{
			m_updateOnce				= false;
			m_itemIcon.sprite	= m_prefabs[m_itemId];
		}
		
		// Escape cancels only when canCancelWithBackButton allows it.
		if (canCancelWithBackButton && Input.GetKeyDown(KeyCode.Escape))
		{
			cancel();
		}
	}
	
	// =============================================================
	// event handlers
	// =============================================================
	private void confirm()
	{
		// The callback runs before the popup closes.
		if (m_onConfirm != null)
		{
			m_onConfirm();
		}
		
		active(false);
	}
	
	private void cancel()
	{
		if (m_onCancel != null)
		{
			m_onCancel();
		}
		
		active(false);
	}
}
