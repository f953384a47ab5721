/*
 * Each frame shows the toggled sprite while the Toggle on this object is on, and the image's
 * sprite captured in Start while it is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleImageReplace : MonoBehaviour 
{
    [SerializeField]
    private Image m_targetGraphic;

    [SerializeField]
    private Sprite m_toggledImage;

    private Toggle m_toggleComponent;
    private Sprite m_defaultImage;

    void Start()
    {
        m_toggleComponent = GetComponent<Toggle>();
        m_defaultImage = m_targetGraphic.sprite;
    }
	
    void Update() 
    {
        if (m_targetGraphic)
        {
            m_targetGraphic.sprite = (m_toggleComponent.isOn) ? m_toggledImage : m_defaultImage;
        }
    }
}
