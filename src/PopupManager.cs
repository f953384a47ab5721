using UnityEngine;

/// <summary>
/// Shows the scene's popups, which the scene holds (inactive) under this object.
/// </summary>
public class PopupManager : MonoBehaviour
{
	private static PopupManager s_instance = null;
	public static PopupManager getInstance()
	{
		return s_instance;
	}

	/// <summary>
	/// Each scene holds its own popups, so the manager of the newest scene is the instance.
	/// </summary>
	private void Awake()
	{
		s_instance = this;
	}

	private void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}

	public T showPopup<T>(Constants.Popups p_popup) where T : Component, IPopup
	{
		return show(getPopup<T>());
	}

	public T showGenericPopup<T>(Constants.GenericPopup p_popup) where T : Component, IPopup
	{
		return show(getPopup<T>());
	}

	/// <summary>
	/// Returns the popup of type T, active or not.
	/// </summary>
	public T getPopup<T>() where T : Component
	{
		return GetComponentInChildren<T>(true);
	}

	public bool isGenericPopupOpen()
	{
		foreach (GenericPopup popup in GetComponentsInChildren<GenericPopup>(true))
		{
			if (popup.gameObject.activeSelf)
			{
				return true;
			}
		}
		return false;
	}

	public void showSlidingPopup(string p_text, bool p_star)
	{
		getPopup<SlidingPopup>().show(p_text, p_star);
	}

	/// <summary>
	/// A reused dialog starts without the callbacks of its previous use.
	/// </summary>
	private T show<T>(T p_popup) where T : Component, IPopup
	{
		p_popup.onConfirm = null;
		p_popup.onCancel = null;
		p_popup.active(true);
		return p_popup;
	}
}
