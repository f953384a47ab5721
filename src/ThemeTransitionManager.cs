/*
 * Ties a camera shader's horizontal position to a comic strip transform every frame, in edit mode
 * too because of ExecuteInEditMode. Update maps the strip's x into the shader's normalized
 * position. reset moves the strip back to x = 0, and transitionSetReady places the next background
 * beside the strip.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ThemeTransitionManager : MonoBehaviour
{
    [SerializeField] private Transform m_comicStripTransform;
    [SerializeField] private ShaderCamera m_cameraShader;

    [SerializeField] private bool m_enabled;

    private float m_BGsize;

    private ScrollingBackground m_background_1;
    private ScrollingBackground m_background_2;
    private ScrollingBackground m_nextBackground;

    //Shader controls
    private float m_shaderPositionRatio = 0.35f;
    private float m_comicStripToShaderRatio = 25.0f;

    public Vector3 comicStripWorldPosition
    {
        get
        {
            return m_comicStripTransform.position;
        }
        set
        {
            m_comicStripTransform.position = value;
        }
    }

    public void enableTransition()
    {
        m_enabled = true;
    }

    public void reset()
    {
        m_enabled = false;
        // Only x is reset; y and z keep their current values.
        m_comicStripTransform.position = new Vector3(0.0f, m_comicStripTransform.position.y, m_comicStripTransform.position.z);
    }

    // Use this for initialization
    void Start()
    {
        m_cameraShader.enableShader = true;
        m_nextBackground = m_background_2;

        if (null != m_background_1)
        {
            // Half the first background's mesh width, used as the offset that places the next
            // background beside the strip.
            m_BGsize = m_background_1.GetComponentInChildren<MeshRenderer>().bounds.size.x * 0.5f;
        }

    }

    // Update is called once per frame
    void Update()
    {
        moveShaderHorizontal();
    }

    void OnDestroy()
    {
        
    }

    private void moveShaderHorizontal()
    {
        float temp = 0.0f;
        float cspx = m_comicStripTransform.position.x;

        if (cspx == 0)
        {
            temp = m_shaderPositionRatio;
        }
        else
        {
            // Strip x is scaled by 1/25 and offset by 0.35: x = 5 gives 0.55 and x = -5 gives
            // 0.15. x = 0 gives 0.35 on either branch.
            temp = (cspx / m_comicStripToShaderRatio) + m_shaderPositionRatio;
        }

        m_cameraShader.normalizePositionX = temp;
    }

    private void transitionSetReady()
    {
        m_cameraShader.enableShader = true;
        m_nextBackground.GetComponentInChildren<SortingLayerOverride>().layerOrder = 10;
        m_nextBackground.transform.position = new Vector3(comicStripWorldPosition.x + m_BGsize, m_nextBackground.transform.position.y, m_nextBackground.transform.position.z);
    }
}
