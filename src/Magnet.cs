using UnityEngine;

/// <summary>
/// The magnet powerup. Its trigger follows the hero; while active, magnetized objects entering it
/// are pulled in with the given strength.
/// </summary>
public class Magnet : Powerup
{
	[SerializeField]
	private float m_strength = 30.0f;

	public float strength
	{
		get { return m_strength; }
	}
}
