using UnityEngine;

/// <summary>
/// Shows the scene's popups. A popup the scene lacks is created, inactive, under this object on a
/// GameObject named as in Constants.POPUP_NAMES / GENERIC_POPUP_NAMES.
/// </summary>
public class PopupManager : MonoBehaviour
{
	private const string SLIDING_POPUP_NAME = "SlidingPopup";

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
		return show(getPopup<T>(Constants.POPUP_NAMES[(int)p_popup]));
	}

	public T showGenericPopup<T>(Constants.GenericPopup p_popup) where T : Component, IPopup
	{
		return show(getPopup<T>(Constants.GENERIC_POPUP_NAMES[(int)p_popup]));
	}

	/// <summary>
	/// Returns the popup of type T, active or not.
	/// </summary>
	public T getPopup<T>() where T : Component
	{
		return getPopup<T>(typeof(T).Name);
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
		SlidingPopup popup = getPopup<SlidingPopup>(SLIDING_POPUP_NAME);
		// The banner looks up its own Animator when it starts.
		if (null == popup.GetComponent<Animator>())
		{
			popup.gameObject.AddComponent<Animator>();
		}
		popup.show(p_text, p_star);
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

	private T getPopup<T>(string p_name) where T : Component
	{
		T[] popups = GetComponentsInChildren<T>(true);
		if (popups.Length > 0)
		{
			return popups[0];
		}

		GameObject popupObject = new GameObject(p_name);
		popupObject.SetActive(false);
		popupObject.transform.SetParent(transform);
		return popupObject.AddComponent<T>();
	}
}
