/*
 * When something enters the trigger, it passes the target position, character id and move flag to
 * onTriggerFriendSpawn. With m_spawnOnce set, the id drops to CHARID_ANY after the first raise.
 */
using UnityEngine;
using UnityEngine.Events;

public class TutorialFriendSpawner : TutorialTrigger
{
	[SerializeField]
	private Transform p_targetPosition;

	[SerializeField]
	private Constants.CharacterIds m_charToSpawn = Constants.CharacterIds.CHARID_ANY;

	[SerializeField]
	private bool m_spawnOnce = true;

	[SerializeField]
	private bool m_moveCharacter = true;

	public UnityAction<Vector3, Constants.CharacterIds, bool> onTriggerFriendSpawn;

	protected override bool onTriggerEnter (Collider2D p_other)
	{
		if (onTriggerFriendSpawn != null)
		{
			onTriggerFriendSpawn (p_targetPosition.position, m_charToSpawn, m_moveCharacter);

			if (m_spawnOnce)
			{
				m_charToSpawn = Constants.CharacterIds.CHARID_ANY;
			}
		}

		// Returns true whether or not a listener handled the event.
		return true;
	}
}
