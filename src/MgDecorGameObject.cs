/*
 * A component with an inspector-set static flag and decor id that swaps the sprite on its own
 * SpriteRenderer; changeTheme does nothing.
 */
using UnityEngine;

public class MgDecorGameObject : MonoBehaviour
{
	[SerializeField] private bool m_isStatic = false;
	[SerializeField] private DecorId m_decorId = DecorId.NONE;

	public bool isStatic()																																		{ return m_isStatic; }
	public void changeTheme()
	{
	}

	public DecorId decorId
	{
		get{ return m_decorId; }
	}

	public void setDecorSprite(Sprite p_sprite)
	{
		gameObject.GetComponent<SpriteRenderer>().sprite = p_sprite;
	}
}
