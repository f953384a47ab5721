/*
 * Lays terrain blocks end to end. Each BGTerrain holds a reference to the block before it.
 * moveAfterPreviousBlock shifts the block right by the two half widths, then alignTerrainMesh
 * raises or lowers it so its leftmost top vertex meets the previous block's rightmost top vertex.
 * The vertex queries read the mesh cached by refreshTerrain2d, which Awake, OnEnable and Reset
 * call, so the mesh and renderer references are only usable after one of those has run. Even
 * vertex indices are treated as the top edge of the terrain mesh.
 */
using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes Awake and OnEnable run in the editor as well, so the cached mesh and
/// renderer references are refreshed there too.
/// </summary>
[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
[ExecuteInEditMode]
public class BGTerrain : MonoBehaviour, IInspectorGUI, ISceneGUI
{
    #region Member Variables
    private const string                TERRAIN_CAP_MESH_NAME   = "terrain_cap";
    private const float                 TERRAIN_CAP_Z_OFFSET    = -0.01f;
    private const float                 TERRAIN_SMOOTHING_TIME  = 0.5f;
    private const string                MESH_EXTENSION          = ".asset";
    
    // Terrain
    [SerializeField] private BGTerrain  m_previousBlock = null;
    [SerializeField] private Color      m_textureColor  = Color.white;
    [SerializeField] private Texture2D  m_terrainTexture = null;
    [SerializeField] private int        m_textureTiling = 3;
    [SerializeField] private Material   m_terrainMaterial = null;
    [SerializeField] private int        m_terrainWidth = 42;
    [SerializeField] private int        m_terrainHeight = 24;
    [SerializeField] private int        m_terrainBaseHeight = 24;
    [SerializeField] private int        m_terrainResolution = 30; // Num of segment from left to right
    [SerializeField] private int        m_smoothingFactor = 2;
    [SerializeField] private int        m_randomHillCount = 50; // Number of amplitudes( Unity's perlin noise: 1 top, 1 bot = 1 amplitude )
    [SerializeField] private int        m_randomHeight = 50;
    [SerializeField] private int        m_randomAmplitude = 100;
    [SerializeField] private int        m_randomSmoothingFactor = 1;

    /// <summary>
    /// Filled by refreshTerrain2d; while m_terrainMesh is null both getTop* queries return
    /// Vector3.zero.
    /// </summary>
    private Mesh                        m_terrainMesh = null;
    private MeshFilter                  m_terrainMeshFilter = null;
    private MeshRenderer                m_terrainMeshRenderer = null;

    // Cap
    [SerializeField] private GameObject m_capObj = null;
    [SerializeField] private Color      m_capColor = Color.white;
    [SerializeField] private Texture2D  m_capTexture = null;
    [SerializeField] private int        m_capTiling = 5;
    [SerializeField] private float      m_capHeight = 4.0f;
    [SerializeField] private Vector2    m_capOffset = new Vector2(0, 0.035f);
    [SerializeField] private Material   m_capMaterial = null;

    private Mesh                        m_capMesh = null;
    private MeshFilter                  m_capMeshFilter = null;
    private MeshRenderer                m_capMeshRenderer = null;

    // Smoothing
    private Mesh                        m_oldTerrainMesh;
    private Mesh                        m_tmpTerrainMesh;
    [SerializeField] private float      m_brushSize = 1.0f;
    #endregion

    #region Public Methods
    /// <summary>
    /// Counts top-edge vertices from the right end: offset 2 gives vertices[vertexCount-2], the
    /// last even index. A zero, negative or odd offset, or no cached mesh, returns Vector3.zero.
    /// </summary>
    public Vector3 getTopVertexFromRight(int p_idxOffset = 2)
    {
        if (null == m_terrainMesh)
        {
            return Vector3.zero;
        }
        if (p_idxOffset <= 0 || p_idxOffset % 2 == 1)
        {
            return Vector3.zero;
        }
        int vertexCount = m_terrainMesh.vertexCount;
        return m_terrainMesh.vertices[vertexCount - p_idxOffset];
    }

    /// <summary>
    /// Counterpart from the left: offset 0 is the first vertex and 2 the next top vertex. A
    /// negative or odd offset returns Vector3.zero.
    /// </summary>
    public Vector3 getTopVertexFromLeft(int p_idxOffset = 0)
    {
        if(null == m_terrainMesh)
        {
            return Vector3.zero;
        }
        if (p_idxOffset < 0 || p_idxOffset % 2 == 1)
        {
            return Vector3.zero;
        }
        return m_terrainMesh.vertices[p_idxOffset];
    }

    public void alignTerrainMesh()
    {
        if (null == m_previousBlock)
        {
            return;
        }

        // We want to modify the currentBlock's y position
        // NOTE: We assume that the mesh's origin(0,0,0) and the prefab's origin is the same
        Vector3 topVertex = m_previousBlock.getTopVertexFromRight();
        Vector3 topVertex2 = getTopVertexFromLeft();
        // Example: the previous block's right top vertex has local y 5 and this block's left top
        // vertex has y 3, so yOffset is 2. If the previous block sits at y 2, this one moves to y
        // 4, and its left edge ends at 4+3 = 7 = 2+5.
        float yOffset = topVertex.y - topVertex2.y;

        Vector3 localPosition = transform.localPosition;
        // Only y changes; x and z are kept, so moveAfterPreviousBlock can set x first and call
        // this afterwards.
        localPosition.y = m_previousBlock.transform.localPosition.y + yOffset;
        transform.localPosition = localPosition; 
    }

    /// <summary>
    /// The textures are only stored here. The materials are applied to renderers cached earlier by
    /// refreshTerrain2d, and the cap renderer is touched only when a cap object exists.
    /// </summary>
    public void attachTexturesAndMaterials(Texture2D p_textureTerrain, Material p_terrainMaterial, Texture2D p_textureCap, Material p_capMaterial)
    {
        m_terrainTexture            = p_textureTerrain;
        m_terrainMaterial           = p_terrainMaterial;
        m_terrainMeshRenderer.material = m_terrainMaterial;
        m_capTexture                = p_textureCap;
        m_capMaterial               = p_capMaterial;

        if (null != m_capObj)
        {
            m_capMeshRenderer.material = m_capMaterial;
        }
    }

    public float getHalfWidth()
    {
        return (m_terrainWidth * 0.5f);
    }

    /// <summary>
    /// Expects m_previousBlock to be assigned; it is read directly. Example: this block has width
    /// 42 and the previous block has width 30, so x becomes the previous x + 21 + 15 = previous x +
    /// 36.
    /// </summary>
    public void moveAfterPreviousBlock()
    {
        float halfWidth                     = m_terrainWidth * 0.5f;
        Vector3 lastBlockTransform          = m_previousBlock.transform.localPosition;
        Vector3 currentBlockTransform       = transform.localPosition;
        float halfLastBlockWidth            = halfWidth + m_previousBlock.getHalfWidth();
        transform.localPosition = new Vector3(lastBlockTransform.x + halfLastBlockWidth, currentBlockTransform.y, currentBlockTransform.z);
        alignTerrainMesh();
    }

    /// <summary>
    /// Re-reads the components each call, so references stay current after enable or Reset. The cap
    /// references are left as they were when m_capObj is null.
    /// </summary>
    public void refreshTerrain2d()
    {
        m_terrainMeshFilter         = GetComponent<MeshFilter>();
        m_terrainMeshRenderer       = GetComponent<MeshRenderer>();
        m_terrainMesh               = m_terrainMeshFilter.getMesh();

        if(null != m_capObj)
        {
            m_capMeshFilter         = m_capObj.GetComponent<MeshFilter>();
            m_capMeshRenderer       = m_capObj.GetComponent<MeshRenderer>();
            m_capMesh               = m_capMeshFilter.getMesh();
        }
    }
    #endregion

    #region MonoBehaviour Methods
    private void Awake()
    {
        refreshTerrain2d();
    }

    private void OnEnable()
    {
        refreshTerrain2d();
    }

    /// <summary>
    /// Recaches the components, then clears the terrain mesh reference and passes null to the
    /// filter's setMesh.
    /// </summary>
    public void Reset()
    {
        refreshTerrain2d();
        m_terrainMesh = null;
        m_terrainMeshFilter.setMesh(m_terrainMesh);
    }

    void LateUpdate()
    {

    }
    #endregion
}
