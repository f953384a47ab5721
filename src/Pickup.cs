using UnityEngine;

/// <summary>
/// A coin, mystery gift or trophy on the slope. The hero, or the friend it rides, collects it by
/// touching its trigger; the pickup then hides until its spawner shows it again.
/// </summary>
public class Pickup : MonoBehaviour
{
	[SerializeField]
	private Constants.PickupsId m_type = Constants.PickupsId.COIN;

	[SerializeField]
	private int m_value = 1;

	/// <summary>
	/// A gift slot's pickup becomes a trophy when the trophy is spawned in its place.
	/// </summary>
	public Constants.PickupsId type
	{
		get { return m_type; }
		set { m_type = value; }
	}

	private void OnTriggerEnter2D(Collider2D p_other)
	{
		IPickupsListener listener = p_other.GetComponent<IPickupsListener>();
		// Only a collider of the hero's body counts, not a friend running on its own.
		if (null == listener || p_other.transform.root.tag != "Player")
		{
			return;
		}

		switch (m_type)
		{
		case Constants.PickupsId.COIN:
			CoinManager.getInstance().addCoins(m_value);
			break;

		case Constants.PickupsId.MYSTERY_GIFT:
			MysteryGiftManager.getInstance().awardGift();
			break;

		case Constants.PickupsId.TROPHY:
			// Each trophy raises the kept one a grade, up to gold.
			if (SaveHandler.instance.saveData.inventoryTrophy < Constants.TrophyTypeIds.GOLD)
			{
				SaveHandler.instance.saveData.inventoryTrophy++;
			}
			break;
		}

		listener.OnCollisionWithPickups(this);
		gameObject.SetActive(false);
	}
}
