using UnityEngine;

public class DecorManager : MonoBehaviour
{
    #region Member Variables
    private DecorAsset          m_currentDecors = null;

    [SerializeField] private int   m_spawnPercent = 100;
    [SerializeField] private float m_maxAngle = 45.0f;
    [SerializeField] private float m_minDeltaX = 0.5f;
    #endregion

    #region Public Methods
    public void setDecors(DecorAsset p_newDecors)
    {
        m_currentDecors = p_newDecors;
    }

    /// <summary>
    /// Places decor on the top vertices of a block mesh, at the even indices. Positions are in the
    /// block's local space.
    /// </summary>
    public void attachDecors(TerrainBlock p_block, Mesh p_terrainMesh)
    {
        if(null == m_currentDecors || m_currentDecors.Count == 0)
        {
            return;
        }

        if (null == p_block || null == p_terrainMesh)
        {
            return;
        }

        int oldDecorIdx = -1;
        // Starts far to the left so the first vertex passes the spacing check.
        float oldPos = -100;

        Vector3[] vertices = p_terrainMesh.vertices;
        int vertexCount = p_terrainMesh.vertexCount;
        // Stops 2 short of each end so the neighbours at ±2 are always in range. With 62 vertices,
        // indices 2 to 58 are checked.
        for (int vertexIdx = 2; vertexIdx < vertexCount - 2; vertexIdx += 2)
        {
            Vector3 topPos = vertices[vertexIdx];

            // Don't set anything to close to each other
            float distanceFromOldPos = topPos.x - oldPos;
            // Spacing is measured from the last decor placed, not from the last vertex checked.
            if (distanceFromOldPos <= m_minDeltaX)
            {
                continue;
            }

            // Get adjacent vertex
            Vector3 previousPos = vertices[vertexIdx - 2];
            Vector3 nextPos = vertices[vertexIdx + 2];

            Vector3 tangentVec = nextPos - previousPos;

            // Compute corresponding normal vector
            Vector3 normal = Vector3.Cross(tangentVec, Vector3.back);
            float deltaAngle = Vector3.Angle(Vector3.up, normal);

            // Prevent spawning obstacle/decor on vertical slopes
            if (m_maxAngle <= deltaAngle)
            {
                continue;
            }

            // 1. Pick a random decor
            if (m_spawnPercent < 100 && m_spawnPercent <= Random.Range(0, 100))
            {
                continue;
            }
            
            int decorPrefabId = Random.Range(0, m_currentDecors.Count);
            // Re-rolls so the same prefab is not picked twice in a row. With only one prefab, the
            // loop exits at once.
            while (decorPrefabId == oldDecorIdx && m_currentDecors.Count > 1)
            { // Don't want the same prefab attach to its adjacent vertex
                decorPrefabId = Random.Range(0, m_currentDecors.Count);
            }
            oldDecorIdx = decorPrefabId;
            GameObject decorPrefab = m_currentDecors[decorPrefabId].gameObject;
            DecorSpawner decorSpawner = decorPrefab.GetComponent<DecorSpawner>();
            Vector3 leftRelativePosition  = new Vector3(decorSpawner.left, decorSpawner.bottom, 0);
            Vector3 rightRelativePosition = new Vector3(decorSpawner.right, decorSpawner.bottom, 0);

            // Find the delta of extremities
            if (decorSpawner.followRotation)
            {
                Quaternion deltaRotation = Quaternion.FromToRotation(Vector3.up, normal);

                leftRelativePosition    = deltaRotation * leftRelativePosition;
                rightRelativePosition   = deltaRotation * rightRelativePosition;
            }

            // Search for vertices on the left and the right side
            int leftNeighbourVertex = findVertexOnLeft(vertices, vertexIdx, leftRelativePosition.x);
            int rightNeighbourVertex = findVertexOnRight(vertices, vertexIdx, rightRelativePosition.x);

            // Check for index bounds
            if (0 >= leftNeighbourVertex || rightNeighbourVertex >= vertices.Length - 2)
            { // If there are not enough vertices on either side, skip this obstacle
                continue;
            }

            // 2. Length Checking - Check for terrains' shape on the left and right sides depending on extremities
            Vector3 leftPosition = vertices[leftNeighbourVertex - 2]; // Need 1 block of leeway
            Vector3 rightPosition = vertices[rightNeighbourVertex + 2]; // Need 1 block of leeway

            float leftSideHeight = leftPosition.y - topPos.y;
            float rightSideHeight = rightPosition.y - topPos.y;

            // Skips the spot if the ground at either leeway vertex lies lower, relative to this
            // vertex, than the decor's bottom corner.
            if (leftSideHeight < leftRelativePosition.y || rightSideHeight < rightRelativePosition.y)
            {
                continue;
            }

            // 3. Attach Decor
            GameObject decorInstance = Instantiate(decorPrefab);
            // Fetched again because the spawner read above belongs to the prefab, not to the new
            // instance.
            decorSpawner = decorInstance.GetComponent<DecorSpawner>();

            // Note: Need to align to the normal
            decorSpawner.attachToMesh(p_block.transform, topPos, normal);

            // 4.b Cache previous position
            oldPos = topPos.x;
        }
    }

    /// <summary>
    /// Returns the first top vertex strictly past the target, or Length-2 when none is found.
    /// </summary>
    private int findVertexOnRight(Vector3[] p_vertices, int p_startIdx, float p_distance)
	{
        float targetPos = p_vertices[p_startIdx].x + p_distance;
        for(int i = p_startIdx + 2; i < p_vertices.Length; i += 2)
        {
            if(p_vertices[i].x > targetPos)
            {
                return i;
            }
        }

        return p_vertices.Length - 2;
    }

	/// <summary>
	/// The loop never reaches index 0, so a return of 0 always means no vertex was found.
	/// </summary>
	private int findVertexOnLeft(Vector3[] p_vertices, int p_startIdx, float p_distance)
	{
		float targetPos = p_vertices[p_startIdx].x + p_distance;
        for (int i = p_startIdx - 2; i > 0; i -= 2)
		{
			if (p_vertices[i].x < targetPos)
			{
				return i;
			}
		}

		return 0;
	}
    #endregion
}
