using UnityEngine;

/// <summary>
/// Counts the coins of one run: coins picked up on the slope and coins won from mystery gifts.
/// </summary>
public class CoinManager : MonoBehaviour
{
	private static CoinManager s_instance = null;

	private int m_coins = 0;
	private int m_giftCoins = 0;

	public static CoinManager getInstance()
	{
		return s_instance;
	}

	public int coins
	{
		get { return m_coins; }
	}

	/// <summary>
	/// The part of coins that mystery gifts gave.
	/// </summary>
	public int giftCoins
	{
		get { return m_giftCoins; }
	}

	public void addCoins(int p_coins)
	{
		m_coins += p_coins;
	}

	public void addCoinsFromMysteryGift(int p_coins)
	{
		m_coins += p_coins;
		m_giftCoins += p_coins;
	}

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
}
