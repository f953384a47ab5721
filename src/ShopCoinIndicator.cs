/*
 * Shows the briefing session's available coins in the Text component on the same object, capped
 * and digit-grouped; nothing happens until Start has found that Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopCoinIndicator : MonoBehaviour
{
	private const int COIN_DISPLAY_LIMIT = 999999;
	
	private Text m_text;

	public int value
	{
		set
		{
			if(m_text)
			{
				int temp = value;
				// Values above the cap show as the cap, so 1500000 prints as 999,999 in an en-US
				// culture.
				if(temp >= COIN_DISPLAY_LIMIT)
				{
					temp = COIN_DISPLAY_LIMIT;
				}
				m_text.text = temp.ToString("n0");
			}
		}
	}

	public void Start()
	{
		m_text = GetComponent<Text>();
	}

	public void refresh()
	{
		if(m_text)
		{
			value = SessionData.instance.briefingSession.availableCoins;
		}
	}
}
