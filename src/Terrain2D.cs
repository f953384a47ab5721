using System;
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer), typeof(PolygonCollider2D))]
[ExecuteInEditMode]
public class Terrain2D : TerrainBlock, IInspectorGUI, ISceneGUI
{
	private const string TERRAIN_CAP_MESH_NAME = "terrain_cap";
	private const float TERRAIN_CAP_Z_OFFSET = -0.01f;
	private const float TERRAIN_SMOOTHING_TIME = 0.5f;
	private const string MESH_EXTENSION = ".asset";

	// Terrain textures
	[SerializeField]
	private Texture2D m_terrainTexture;

	[SerializeField]
	private Material m_terrainMaterial;

	// Terrain2D variables
	[SerializeField]
	private Color m_textureColor = Color.white;

	[SerializeField]
	private int m_textureTiling = 3;

	[SerializeField]
	private int m_terrainWidth = 42;

	[SerializeField]
	private int m_terrainHeight = 24;

	[SerializeField]
	private int m_terrainBaseHeight = 24;

	[SerializeField]
	private int m_terrainResolution = 30;

	[SerializeField]
	private int m_smoothingFactor = 2;

	[SerializeField]
	private int m_randomHillCount = 50;

	[SerializeField]
	private int m_randomHeight = 50;

	[SerializeField]
	private int m_randomAmplitude = 100;

	[SerializeField]
	private int m_randomSmoothingFactor = 1;

	// Cap conditional variables
	[SerializeField]
	private GameObject m_capObj;

	[SerializeField]
	private Color m_capColor = Color.white;

	[SerializeField]
	private int m_capTiling = 5;

	[SerializeField]
	private float m_capHeight = 4.0f;

	[SerializeField]
	private Vector2 m_capOffset = new Vector2(0.0f, 0.075f);

	// Cap textures
	[SerializeField]
	private Texture2D m_capTexture;

	[SerializeField]
	private Material m_capMaterial;

	[SerializeField]
	private float m_brushSize = 1.0f;

	// Game objects
	private PolygonCollider2D m_polyCollider2d;
	private Mesh m_terrainMesh;
	private MeshFilter m_terrainMeshFilter;
	private MeshRenderer m_terrainMeshRenderer;
	private Mesh m_capMesh;
	private MeshFilter m_capMeshFilter;
	private MeshRenderer m_capMeshRenderer;

	private Mesh m_oldTerrainMesh;
	private Mesh m_tmpTerrainMesh;

	private Terrain2D m_previousTerrain;

	// Called when the gameObject and component are *first* activated (you have to materialize until this point)
	private void Awake()
	{
		// Cached components must exist before m_halfWidth or any mesh lookup is used, since later
		// calls go through these fields.
		refreshTerrain2d();
		// Half-width comes from the serialized width in units, not from a sprite, because this
		// block has no SpriteRenderer.
		m_halfWidth = m_terrainWidth * 0.5f;
	}

	// Guaranteed to be called after awake, before update (within the same frame so you won't see it in the first render);
	// only happens *once* even if the object is disabled and re-enabled
	private void Start()
	{
		m_halfWidth = m_terrainWidth * 0.5f;
	}

	// Called each time the gameObject and component are *re-*activated (tbh we won't really use this one much;
	// it will be triggered before the first update, but also might happen any time you turn it off and on again)
	private void OnEnable()
	{
		refreshTerrain2d();
	}

	// Reset this class
	public void Reset()
	{
		refreshTerrain2d();
		m_terrainMesh = null;
		m_terrainMeshFilter.setMesh(m_terrainMesh);
	}

	public Vector3 getTopVertexFromRight(int p_idxOffset = 2)
	{
		if (null == m_terrainMesh)
		{
			return Vector3.zero;
		}

		// p_idxOffset should be 2, 4, 6, ...
		if (0 >= p_idxOffset || 1 == p_idxOffset % 2)
		{
			return Vector3.zero;
		}

		// find the vertex at that offset from the 'right' side
		int vertexCount = m_terrainMesh.vertexCount;
		Vector3 vertexPos = m_terrainMesh.vertices[vertexCount - p_idxOffset];
		return vertexPos;
	}

	public Vector3 getTopVertexFromLeft(int p_idxOffset = 0)
	{
		if (null == m_terrainMesh)
		{
			return Vector3.zero;
		}

		// idxOffset should be 0, 2, 4, 6...
		if (0 > p_idxOffset || 1 == p_idxOffset%2)
		{
			return Vector3.zero;
		}

		// find the vertex at that offset from the 'left' side
		Vector3 vertexPos = m_terrainMesh.vertices[p_idxOffset];
		return vertexPos;
	}

	public override Vector2 left
	{
		get
		{
			return getTopVertexFromLeft() + transform.position;
		}
	}

	public override Vector2 right
	{
		get
		{
			return getTopVertexFromRight() + transform.position;
		}
	}

	public void alignTerrainMesh()
	{
		if (null == m_previousTerrain)
		{
			return;
		}

		// the positioning/aligning has to include the transform offset; the Mesh (stripped of its transform)
		// Project the position of my terrain component against the reference terrain
		//	and move our y coord to that position
		// Terrain behaviors are controlled by the mesh's vertices; we can't move themusing the
		//	gameobject/transform position, so we have to move the vertices by adjusting the transform offsets

		// Adjust my mesh's height to align with the bottom of the reference's right edge
		Vector3 rightMeshPos = m_previousTerrain.getTopVertexFromRight();
		Vector3 leftMeshPos = getTopVertexFromLeft();

		// Measure the difference in y position
		float yDelta = rightMeshPos.y - leftMeshPos.y;
		Vector3 meshPos = transform.localPosition;
		meshPos.y = m_previousTerrain.transform.localPosition.y + yDelta;
		transform.localPosition = meshPos;

		return;
	}

	// Assign a new texture and tiling to the material
	public void attachTexturesAndMaterials(Texture2D p_textureTerrain, Material p_terrainMaterial, Texture2D p_textureCap, Material p_capMaterial)
	{
		m_terrainTexture = p_textureTerrain;
		m_terrainMaterial = p_terrainMaterial;
		m_terrainMeshRenderer.material = m_terrainMaterial;
		m_capTexture = p_textureCap;
		m_capMaterial = p_capMaterial;
		
		// Cap will not attach for terrains that don't support it
		if (null != m_capObj)
		{
			m_capMeshRenderer.material = m_capMaterial;
		}
	}

	public override void setPreviousBlock(TerrainBlock p_block)
	{
		base.setPreviousBlock(p_block);
		// Stays null when the previous block is not a Terrain2D, and alignTerrainMesh then leaves
		// the height untouched.
		m_previousTerrain = p_block as Terrain2D;
	}

	public override void moveAfterPreviousBlock()
	{
		base.moveAfterPreviousBlock();
		// The base call sets x first and keeps y; the alignment then overwrites only y, so running
		// them in the other order would have its y kept but its x computed from a stale position.
		alignTerrainMesh();
	}

	public override Vector2 getRandomPoint()
	{
		int vertexCount = m_terrainMesh.vertexCount;
		Vector3[] vertices = m_terrainMesh.vertices;
		// Only even indices are picked, so the result is always a top vertex when vertices come in
		// top and bottom pairs. Example: 60 vertices give indices 0, 2, ... 58.
		int randomVertex = UnityEngine.Random.Range(0, vertexCount/2);
		Vector3 startPosition = vertices[randomVertex*2] + transform.position;
		return startPosition;
	}

	public override Vector2 getPointAtX(float p_x)
	{
		// Get the mesh's vertex we'll need
		int vertexCount = m_terrainMesh.vertexCount;
		Vector3[] vertices = m_terrainMesh.vertices;
		// y = m*x + b
		// m = (y1 - y2)/(x1 - x2)
		// b = y1 - m*x1
		int foundVertex = -1;
		// The loop stops at the first top vertex to the right of p_x; starting at 2 guarantees a
		// previous top vertex at foundVertex - 2 for interpolation.
		for (int i = 2; -1 == foundVertex && i < vertexCount; i += 2)
		{
			if (p_x < transform.position.x + vertices[i].x)
			{
				foundVertex = i;
			}
		}

		// Points at or beyond the last top vertex, or a mesh with fewer than three vertices, give
		// Vector2.zero rather than an extrapolated height.
		if (-1 == foundVertex)
		{
			return Vector2.zero;
		}

		Vector3 vertexPositionA = vertices[foundVertex - 2] + transform.position;
		Vector3 vertexPositionB = vertices[foundVertex] + transform.position;

		// Linear interpolation
		var ratio = (p_x - vertexPositionA.x) / (vertexPositionB.x - vertexPositionA.x);
		var newY = vertexPositionA.y + ratio * (vertexPositionB.y - vertexPositionA.y);
		return new Vector2(p_x, newY);
	}

	public void refreshTerrain2d()
	{
		m_polyCollider2d = GetComponent<PolygonCollider2D>();
		m_terrainMeshFilter = GetComponent<MeshFilter>();
		m_terrainMeshRenderer = GetComponent<MeshRenderer>();
		m_terrainMeshRenderer.sortingLayerName = "Ground";
		m_terrainMesh = m_terrainMeshFilter.getMesh();

		if (null != m_capObj)
		{
			m_capMeshFilter = m_capObj.GetComponent<MeshFilter>();
			m_capMeshRenderer = m_capObj.GetComponent<MeshRenderer>();
			m_capMeshRenderer.sortingLayerName = "Ground";
			m_capMesh = m_capMeshFilter.getMesh();
		}
	}

	private void LateUpdate()
	{
		// Runs after every Update so spawners removed during the frame are dropped before the next
		// frame's queries.
		cleanUpObjectArrays();
	}

}
