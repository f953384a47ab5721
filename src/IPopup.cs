using System;

/// <summary>
/// A popup: opened and closed through active, with confirm and cancel callbacks and a message.
/// </summary>
public interface IPopup
{
	void onPopupOpen();
	void onPopupClose();
	Action onConfirm { get; set; }
	Action onCancel { get; set; }
	string setPopupMessage { get; set; }
	void active(bool p_active);
}
