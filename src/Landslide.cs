using UnityEngine;

/// <summary>
/// The landslide that follows the hero down the slope. It never falls more than m_maxDistance
/// behind its target and closes in at m_speed, so a runner that stops is caught. Touching the hero,
/// or the friend the hero rides, ends the run through ILandslideListener.
/// </summary>
public class Landslide : MonoBehaviour
{
	[SerializeField]
	private Transform m_target;

	[SerializeField]
	private SpriteRenderer m_renderer;

	[SerializeField]
	private float m_speed = 15.0f;

	[SerializeField]
	private float m_maxDistance = 40.0f;

	private Sfx m_sfx = Sfx.NONE;
	private bool m_isMoving = false;

	public System.Action onTouchTarget;

	public void setTheme(Sprite p_sprite, Sfx p_sfx)
	{
		m_renderer.sprite = p_sprite;
		m_sfx = p_sfx;
	}

	/// <summary>
	/// Starts, or after a continue restarts, the full distance behind the target.
	/// </summary>
	public void startMoving()
	{
		transform.position = m_target.position - new Vector3(m_maxDistance, 0.0f, 0.0f);
		m_isMoving = true;

		if (Sfx.NONE != m_sfx)
		{
			AudioManager.getInstance().playSfx(m_sfx, true);
		}
	}

	public void teleport(Vector3 p_offset)
	{
		transform.position += p_offset;
	}

	private void Update()
	{
		if (!m_isMoving)
		{
			return;
		}

		// It stays level with the target so its trigger cannot pass above or below it.
		float x = Mathf.Max(transform.position.x + m_speed * Time.deltaTime, m_target.position.x - m_maxDistance);
		transform.position = new Vector3(x, m_target.position.y, transform.position.z);
	}

	private void OnTriggerEnter2D(Collider2D p_other)
	{
		ILandslideListener listener = p_other.GetComponent<ILandslideListener>();
		if (!m_isMoving || null == listener || p_other.transform.root.tag != "Player")
		{
			return;
		}

		m_isMoving = false;
		if (Sfx.NONE != m_sfx)
		{
			AudioManager.getInstance().stopSfx(m_sfx);
		}

		// A ridden friend throws its rider off; the rider is caught as well.
		listener.OnTouchLandslide(p_other);
		ILandslideListener target = m_target.GetComponent<ILandslideListener>();
		if (target != listener)
		{
			target.OnTouchLandslide(p_other);
		}

		if (null != onTouchTarget)
		{
			onTouchTarget();
		}
	}
}
