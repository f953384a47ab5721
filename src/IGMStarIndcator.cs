/*
 * Keeps a row of star images in sync with the enabled and disabled sprites exposed by the nearest
 * IGMPopup on this object or a parent, which must exist. Start greys every star,
 * setStarIndicatorEnabled lights one star by index and ignores out-of-range values, and
 * resetAllStars greys them all again.
 */
using UnityEngine;
using UnityEngine.UI;

public class IGMStarIndcator : MonoBehaviour {

    [SerializeField]
    private GameObject[] m_starIndicator;

	// Use this for initialization
	void Start () {
        for (int i = 0; i < m_starIndicator.Length; i++) {
            m_starIndicator[i].GetComponent<Image>().sprite = gameObject.GetComponentInParent<IGMPopup>().disabledStar;
        }
	}

    public void setStarIndicatorEnabled(int p_idx) {

        if (p_idx < 0 || p_idx >= m_starIndicator.Length) {
            return;
        }
        m_starIndicator[p_idx].GetComponent<Image>().sprite = gameObject.GetComponentInParent<IGMPopup>().enabledStar;
    }

    public void resetAllStars() {

        foreach (GameObject _go in m_starIndicator) {
            _go.GetComponent<Image>().sprite = gameObject.GetComponentInParent<IGMPopup>().disabledStar;
        }
    }
}
