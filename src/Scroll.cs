/*
 * Base for scrolling layers: subclasses fill the transform array, renderer, sizes and speeds, then
 * call the two helpers each frame. moveBackground shifts every transform left by (base speed +
 * extra speed) × threshold × frame time. moveTextureBackground instead accumulates a UV offset on
 * the renderer's shared material. Both return at once while paused.
 */
using UnityEngine;

public abstract class Scroll : MonoBehaviour 
{
    protected Transform[]	m_backgroundTransform;												// Background transform array.
    protected Renderer		m_textureRenderer;													//	Texture renderer.

    protected float		scrollingThreshold	= 0.0f;												// Scrolling threshold.
    protected int		m_leftIndex			= 0;												// Left most index.
    protected int		m_rightIndex		= 0;												// Right most index.
    protected float		m_bgSize			= 0.0f;												// Background size.
    protected float		m_scrollingSpeed	= 5.0f;												// Scrolling speed.
    protected float		m_additionalSpeed	= 0.0f;												// Amount of additional scroll speed.
    protected float		m_offset			= 0.0f;												// Scrolling offset.

    protected bool		m_pause				= false;
    protected bool		m_initialized		= false;
        
    protected Vector2	m_textureScollSpeed = Vector2.zero;
    private Vector2		offsetTexture		= Vector2.zero;									//	Texture offset.

    protected void moveBackground()
	{
		if(m_pause == true) return;

		//	Scroll each background. 	
		for(int i=0; i<m_backgroundTransform.Length; i++)
		{
			// For example, speed 5, extra 0 and threshold 0.15 give 0.75 units per second, so at
			// 60 fps each transform moves 0.0125 left per frame.
			float diff = (m_scrollingSpeed + m_additionalSpeed) * scrollingThreshold;
            Vector3 textTransform = new Vector3(m_backgroundTransform[i].localPosition.x - (Time.deltaTime * diff), m_backgroundTransform[i].localPosition.y, m_backgroundTransform[i].localPosition.z);
			m_backgroundTransform[i].localPosition = textTransform;
		}
	}

    protected void moveTextureBackground()
    {
        if(m_pause == true) return;

        //	Scroll texture.
        offsetTexture = offsetTexture + (m_textureScollSpeed * Time.deltaTime);
       
        // The offset is accumulated in a field, not read back. Writing it to sharedMaterial
        // changes the material for every renderer that uses it.
        if (m_textureRenderer.sharedMaterial != null) m_textureRenderer.sharedMaterial.SetTextureOffset("_MainTex", offsetTexture);
    }
}
