/*
 * On the first Update after Start, sizes this content rect from its first child's Text. It adds
 * 15% of the rect's current height to the text's preferred height. Above 300 the rect grows to
 * that height; below 250 the parent ScrollRect stops vertical scrolling.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContentFitter : MonoBehaviour {

	private RectTransform m_contentRect;
	private Transform m_childTransform;

	private bool m_autoAdjustOnce = true;

	private void Start() {

		m_contentRect = gameObject.GetComponent<RectTransform> ();
		m_childTransform = gameObject.transform.GetChild (0);
	}

	private void Update() {

		if (m_autoAdjustOnce) {
			m_autoAdjustOnce = false;
			autoAdjust ();
		}
	}

	private void autoAdjust()
	{
		// Example: preferred height 280 in a 200-high rect gives 280 + 30 = 310, which is above
		// 300, so the height becomes 310.
		float prefSize = m_childTransform.GetComponent<Text> ().preferredHeight + (m_contentRect.rect.height * 0.15f);
		
		if(prefSize  > 300f)
		{
			m_contentRect.sizeDelta = new Vector2(m_contentRect.rect.width, prefSize);
		}
		else if(prefSize < 250f)
		{
			gameObject.GetComponentInParent<ScrollRect>().vertical = false;
		}
	}
}
