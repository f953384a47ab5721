using UnityEngine;

/// <summary>
/// The camera's grayscale sweep effect: while enabled, the sweep centre follows the value given;
/// disabled, the whole view is in colour.
/// </summary>
[RequireComponent(typeof(Camera))]
public class ShaderCamera : MonoBehaviour
{
	private const string GRAYSCALE_CENTER = "_GrayscaleCenter";

	[SerializeField]
	private Material m_material;

	private bool m_isEnabled = false;

	public bool enableShader
	{
		set
		{
			m_isEnabled = value;
			if (!m_isEnabled)
			{
				m_material.SetFloat(GRAYSCALE_CENTER, 1.0f);
			}
		}
	}

	public float normalizePositionX
	{
		set
		{
			if (m_isEnabled)
			{
				m_material.SetFloat(GRAYSCALE_CENTER, value);
			}
		}
	}
}
