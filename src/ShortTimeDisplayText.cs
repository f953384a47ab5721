/*
 * Shows a string on this object's Text for a given number of seconds, then hides it; the text
 * starts hidden, and a non-positive time leaves it showing.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class ShortTimeDisplayText : MonoBehaviour 
{
	float m_displayTime;

	public void	showText(string p_text, float p_time)
	{
		m_displayTime = p_time;
		GetComponent<Text>().text = p_text;
		GetComponent<Text>().enabled = true;
	}

	void Start()
	{
		GetComponent<Text>().enabled = false;
	}

	void Update()
	{
		if (m_displayTime > 0)
		{
			m_displayTime -= Time.deltaTime;
			if (m_displayTime <= 0)
			{
				GetComponent<Text>().enabled = false;
			}
		}
	}
}
