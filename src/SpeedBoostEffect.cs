using UnityEngine;

/// <summary>
/// The speed-boost visual, shown behind the boosted runner while the boost lasts.
/// </summary>
public class SpeedBoostEffect : MonoBehaviour
{
	public void activate(Transform p_parent, float p_offset)
	{
		transform.parent = p_parent;
		transform.localPosition = new Vector3(-p_offset, 0.0f, 0.0f);
		transform.localRotation = Quaternion.identity;
		gameObject.SetActive(true);
	}

	public void deactivate()
	{
		gameObject.SetActive(false);
	}
}
