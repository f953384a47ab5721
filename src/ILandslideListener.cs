using UnityEngine;

/// <summary>
/// Told when the landslide reaches it.
/// </summary>
public interface ILandslideListener
{
	void OnTouchLandslide(Collider2D p_collider);
}
