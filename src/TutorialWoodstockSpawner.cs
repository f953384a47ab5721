/*
 * Tutorial trigger that, on entry, lazily creates an empty parent object and hands its transform
 * and the target's position to the onTriggerWoodstockSpawn listener; reset and OnDestroy destroy
 * that parent.
 */
using UnityEngine;
using UnityEngine.Events;

public class TutorialWoodstockSpawner : TutorialTrigger 
{
	[SerializeField]
	Transform p_targetPosition = null;
	public UnityAction<Transform, Vector3> onTriggerWoodstockSpawn;

	GameObject m_fakeParent = null;

	public override void reset()
	{
		base.reset();

		// Cleanup woodstock parent.
		if (null != m_fakeParent)
		{
			GameObject.Destroy(m_fakeParent);
			m_fakeParent = null;
		}
	}

	protected override bool onTriggerEnter(Collider2D p_other)
	{
		if (null != onTriggerWoodstockSpawn)
		{
			// Made once and reused on later entries until reset or OnDestroy clears it.
			if (null == m_fakeParent)
				m_fakeParent = new GameObject("WoodstockParent");

			onTriggerWoodstockSpawn(m_fakeParent.transform, p_targetPosition.position);
		}

		return true;
	}

	void OnDestroy()
	{
		if (null != m_fakeParent)
		{
			GameObject.Destroy(m_fakeParent);
			m_fakeParent = null;
		}
	}
}
