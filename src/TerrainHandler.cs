/*
 * Keeps a strip of terrain blocks under the player in one of two modes: a fixed set of child
 * blocks chained end to end, or a stream built from prefabs loaded asynchronously from Resources.
 * The prefab list and the index lists of prefabs carrying gifts, boosts or both are static, so
 * every handler shares them; the load coroutine fills them and the unload clears them. Once
 * loading allows it and startGenerating has run, Update keeps the strip at its target length,
 * destroying the front block when it reports it has passed and appending a new one. Each new block
 * comes from rolling gift, boost and trophy chances against per-difficulty rate tables, narrowing
 * to prefabs with matching slots, and rerolling for difficulty. setupBlock then places it after
 * the last block, textures it, adds a filler and advances the counter that indexes the rate
 * tables, so both rate arrays must be set before generating.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

public class TerrainHandler : MonoBehaviour
{
	public enum TerrainAttribute
	{
		NONE = -1,
		HAS_CABIN,
		HAS_COIN,
		HAS_MOUND,
		HAS_GIFT,
		HAS_OBSTACLE
	};

	//--Static Vars------------------------------------

	public static bool flagUnload = false;
	
	//-- Static Code --------------------

	static private void addBlockToLists (TerrainBlock p_block, int p_index)
	{
		// Stores the prefab's index in every list whose pickups it carries, so a block with both a
		// gift and a boost slot is added to all three lists.
		if (p_block.hasPickup (Constants.PickupsId.MYSTERY_GIFT))
		{
			m_blocksWithGifts.Add (p_index);
		}

		if (p_block.hasPickup (Constants.PickupsId.SPEED_BOOST))
		{
			m_blocksWithBoosts.Add (p_index);
		}

		if (p_block.hasPickup (Constants.PickupsId.MYSTERY_GIFT) && p_block.hasPickup (Constants.PickupsId.SPEED_BOOST))
		{
			m_blocksWithGiftAndBoost.Add (p_index);
		}
	}

	/// <summary>
	/// Each path is a format string where {0} takes a block number and {1} a sub-letter or an empty
	/// string. For each number it tries letters a, b, c and so on until one is missing, then the
	/// bare number. Example: with 1a and 1b present, it loads 1a and 1b, misses 1c, tries 1,
	/// misses, and moves to 2a. A number whose 'a' variant and bare form are both missing ends that
	/// path.
	/// </summary>
	static private IEnumerator staticLoadBlocks(string[] p_blockPaths, int p_minimumBlocks)
	{
		// Starts from empty so indices in the pickup lists line up with m_prefabBlocks. The flag is
		// set after it, as the unload clears it.
		staticUnloadBlocks ();
		m_isLoadingBlocks = true;

		int totalBlocks = 0;
		bool isDone = false;
		int blockNum = 1;
		char blockSubLetter = 'a';
		bool loadWithoutSubLetter = false;
		int pathNum = 0;

		while (!isDone)
		{
			string blockToLoad;
			if (loadWithoutSubLetter)
			{
				blockToLoad = string.Format (p_blockPaths [pathNum], blockNum, string.Empty);
			}
			else
			{
				blockToLoad = string.Format (p_blockPaths [pathNum], blockNum, blockSubLetter);
			}

			ResourceRequest request = Resources.LoadAsync (blockToLoad);

			// Suspends until the async load finishes, so at most one block loads per frame.
			yield return request;

			if (request.asset != null)
			{
				Terrain2D block = (request.asset as GameObject).GetComponent<Terrain2D> ();
				m_prefabBlocks.Add (block);
				addBlockToLists (block, totalBlocks);
				++totalBlocks;
				// Generation may start before loading ends, because the static lists keep growing
				// while Update already picks from them.
				if (totalBlocks > p_minimumBlocks)
				{
					m_safeToRandomize = true;
				}

				// A bare-number block is the last variant of its number, so the next try is the
				// following number's 'a'.
				if (loadWithoutSubLetter)
				{
					++blockNum;
					blockSubLetter = 'a';
					loadWithoutSubLetter = false;
				}
				else
				{
					++blockSubLetter;
				}
			}
			else
			{
				if (!loadWithoutSubLetter)
				{
					loadWithoutSubLetter = true;
				}
				else
				{
					// Letter still 'a' means neither 'a' nor the bare form existed, which ends the
					// current path.
					if (blockSubLetter == 'a')
					{
						++pathNum;
						blockNum = 1;
						blockSubLetter = 'a';
						loadWithoutSubLetter = false;

						if (pathNum == p_blockPaths.Length)
						{
							isDone = true;
						}
					}
					else
					{
						++blockNum;
						blockSubLetter = 'a';
						loadWithoutSubLetter = false;
					}
				}
			}
		}

		// Marks the shared prefabs as ready so later loadBlocks calls skip reloading and only
		// reopen the gate.
		m_blocksLoaded = true;
		m_isLoadingBlocks = false;
		m_loadingCoroutine = null;
	}

	/// <summary>
	/// Empties all shared state and clears the unload request. UnloadUnusedAssets frees the prefabs
	/// that are no longer referenced.
	/// </summary>
	static private void staticUnloadBlocks ()
	{
		flagUnload = false;
		m_prefabBlocks.Clear ();
		m_blocksWithGifts.Clear ();
		m_blocksWithBoosts.Clear ();
		m_blocksWithGiftAndBoost.Clear ();
		m_blocksLoaded = false;
		m_isLoadingBlocks = false;
		m_safeToRandomize = false;

		Resources.UnloadUnusedAssets ();
	}

	//--Inspector Vars----------------------------------------
	
	[SerializeField]
	[Header ("Special Blocks")]
	private TerrainBlock m_fillerBlock;

	/// <summary>
	/// Used when the strip is empty or a starting block is asked for; it gets no decors and no
	/// random pickups.
	/// </summary>
	[SerializeField]
	private TerrainBlock m_defaultBlock;

	/// <summary>
	/// Appended by spawnJumpBlock with every speed boost spawned, followed directly by
	/// m_cliffBlock.
	/// </summary>
	[SerializeField]
	private TerrainBlock m_jumpBlock;

	[SerializeField]
	private TerrainBlock m_cliffBlock;

	/// <summary>
	/// False chains the child blocks found at Start; true destroys them and generates from loaded
	/// prefabs.
	/// </summary>
	[SerializeField]
	[Header ("Handling Method")]
	private bool m_randomizeBlocks;

	[SerializeField]
	[Header ("Loading")]
	private List<string> m_blockPaths = new List<string> ();

	/// <summary>
	/// Target length of the live strip. Randomizing opens once more than twice this many prefabs
	/// have loaded, for example more than 8 at the default of 4.
	/// </summary>
	[SerializeField]
	private int m_numberOfBlocksToRandomize = 4;

	[SerializeField]
	[Header ("Difficulty Settings")]
	private bool m_useDifficulty = true;

	[SerializeField]
	private int m_startingDifficulty = 1;

	[Header ("Decors and Themes")]
	[SerializeField]
	private DecorManager m_decorManager;

	[SerializeField]
	[Header ("")]
	private Transform m_referenceObject;

	/// <summary>
	/// Handed with m_referenceObject to every block, which applies them itself.
	/// </summary>
	[SerializeField]
	private float m_maxDistanceFromReference = -100.0f;

	//--Member Vars------------------------------------------

	private bool m_difficultyIsForced = false;

	/// <summary>
	/// Live blocks in spawn order; index 0 is the oldest and the next one recycled.
	/// </summary>
	private List<TerrainBlock> m_terrainBlocks = new List<TerrainBlock> ();
	
	private int m_terrainBlocksSpawned = 0;
	
	private int m_maxDifficulty = 1;

	private int m_forceDifficulty = 1;

	/// <summary>
	/// Cycles through 0 to 9 as blocks are set up and picks the column in both rate tables.
	/// </summary>
	private int m_terrainCounter = 0;

	/// <summary>
	/// Percent chances in rows of ten per difficulty level, read at (difficulty - 1) * 10 +
	/// counter, so difficulty 5 needs 50 entries.
	/// </summary>
	private int[] m_giftRates = new int[0];
	
	/// <summary>
	/// Read only by the counter, so it needs at least ten entries whatever the difficulty.
	/// </summary>
	private int[] m_speedBoostRates = new int[0];
	
	private Texture2D m_loadedTerrainTexture;
	private Material m_loadedTerrainMaterial;
	
	private Texture2D m_loadedCapTexture;
	private Material m_loadedCapMaterial;
	
	/// <summary>
	/// Index of the last prefab picked, which also ends the difficulty reroll loop.
	/// </summary>
	private int m_previousTerrainBlock = -1;
	
	private bool m_isGenerating = false;
	private bool m_allowTrophies = false;

	//-- Short Cuts ------------------------------

	static private List<TerrainBlock> m_prefabBlocks = new List<TerrainBlock> ();

	/// <summary>
	/// Each index list points into m_prefabBlocks and is filled in step with it by the loader.
	/// </summary>
	static private List<int> m_blocksWithGifts = new List<int> ();
	
	static private List<int> m_blocksWithBoosts = new List<int> ();
	
	static private List<int> m_blocksWithGiftAndBoost = new List<int> ();

	/// <summary>
	/// Gates Update; it is set by the loader or by loadBlocks when the prefabs are already present.
	/// </summary>
	static private bool m_safeToRandomize = false;

	static private bool m_isLoadingBlocks = false;

	static private bool m_blocksLoaded = false;

	static private Coroutine m_loadingCoroutine = null;
	
	//---Accessors-------
	
	public int currentDifficulty
	{
		get 
		{ 
			return m_maxDifficulty;
		}
	}
	
	/// <summary>
	/// Five is also the ceiling that increaseDifficulty stops at.
	/// </summary>
	public bool isAtMaxDifficulty
	{
		get
		{
			return m_maxDifficulty == 5;
		}
	}
	
	public int blocksSpawned
	{
		get { return m_terrainBlocksSpawned; }
	}

	public TerrainBlock firstBlock
	{
		get
		{
			if (m_terrainBlocks == null || m_terrainBlocks.Count == 0)
			{
				return null;
			}

			return m_terrainBlocks [0];
		}
	}

	public TerrainBlock lastBlock
	{
		get
		{
			if (m_terrainBlocks == null || m_terrainBlocks.Count == 0)
			{
				return null;
			}

			return m_terrainBlocks [m_terrainBlocks.Count - 1];
		}
	}

	public Vector2 left
	{
		get
		{
			TerrainBlock block = firstBlock;

			if (block == null)
			{
				return Vector2.zero;
			}

			return block.left;
		}
	}
	
	public Vector2 right
	{
		get
		{
			TerrainBlock block = lastBlock;
			
			if (block == null)
			{
				return Vector2.zero;
			}
			
			return block.right;
		}
	}
	
	//--Methods ----------------------------------------------
	
	/// <summary>
	/// Loads the blocks.
	/// </summary>
	public void loadBlocks ()
	{
		if (!m_blocksLoaded && !m_isLoadingBlocks)
		{
			m_loadingCoroutine = StartCoroutine (staticLoadBlocks (m_blockPaths.ToArray (), m_numberOfBlocksToRandomize * 2));
		}
		else
		{
			m_safeToRandomize = true;
		}
	}

	/// <summary>
	/// Unloads the blocks.
	/// </summary>
	public void unloadBlocks ()
	{
		if (m_loadingCoroutine != null)
		{
			StopCoroutine (m_loadingCoroutine);
			m_loadingCoroutine = null;
		}

		staticUnloadBlocks ();
	}

	public void readyTransition ()
	{
		spawnJumpBlock ();
	}
	
	public void setMaxDifficulty (int p_newDifficulty)
	{
		m_maxDifficulty = p_newDifficulty;
	}
	
	public void increaseDifficulty ()
	{
		if (m_maxDifficulty < 5)
		{
			++m_maxDifficulty;
		}
	}
	
	public void forceDifficulty (bool p_enabled, int p_difficulty)
	{
		m_difficultyIsForced = p_enabled;
		m_forceDifficulty = p_difficulty;
	}

	public void setTrophiesActive (bool p_active)
	{
		m_allowTrophies = p_active;
	}

	/// <summary>
	/// Returns zero outside the strip's span. Otherwise the first block, from the left, whose right
	/// edge lies past x answers. An x exactly on the last right edge passes the range checks but
	/// matches no block, and also gets zero.
	/// </summary>
	public Vector2 getPointAtX (float p_x)
	{
		int blockCount = m_terrainBlocks.Count;

		if (blockCount <= 0)
		{
			return Vector2.zero;
		}

		if (p_x < m_terrainBlocks [0].left.x)
		{
			return Vector2.zero;
		}

		if (p_x > m_terrainBlocks [blockCount - 1].right.x)
		{
			return Vector2.zero;
		}

		foreach (TerrainBlock block in m_terrainBlocks)
		{
			if (p_x < block.right.x)
			{
				return block.getPointAtX (p_x);
			}
		}

		return Vector2.zero;
	}

	public TerrainBlock spawnBlock (TerrainBlock p_blockToCopy)
	{
		return addNewBlockToEnd (p_blockToCopy);
	}

	/// <summary>
	/// An empty strip always gets the default block, whatever the flag says.
	/// </summary>
	public TerrainBlock spawnBlock (bool p_spawnStartingBlock)
	{
		if (p_spawnStartingBlock || m_terrainBlocks.Count <= 0)
		{
			return addDefaultBlock ();
		}

		return addNewBlockToEnd ();
	}

	/// <summary>
	/// Copies fixed prefabs, so no pickup rolls or difficulty checks apply and the previous-pick
	/// index stays unchanged.
	/// </summary>
	public void spawnJumpBlock ()
	{
		addNewBlockToEnd (m_jumpBlock).spawnAllPickups (Constants.PickupsId.SPEED_BOOST);

		addNewBlockToEnd (m_cliffBlock);
	}

	public void clearAllBlocks ()
	{
		if (m_terrainBlocks.Count > 0)
		{
			foreach (TerrainBlock block in m_terrainBlocks)
			{
				Destroy (block.gameObject);
			}
			
			m_terrainBlocks.Clear ();
		}
	}

	/// <summary>
	/// Resets obstacles and pickups on the live blocks but leaves the blocks themselves in place.
	/// </summary>
	public void clearLevelObjects ()
	{
		foreach (TerrainBlock block in m_terrainBlocks)
		{
			block.resetObstacles ();
			block.resetPickups ();
		}
	}

	/// <summary>
	/// Stored values go to every block setupBlock builds later. With the flag set, current blocks
	/// are repainted too, and each of them must then be a Terrain2D for the foreach cast.
	/// </summary>
	public void setTexturesAndMaterials (Texture2D p_terrainTexture, Material p_terrainMaterial, Texture2D p_capTexture, Material p_capMaterial, bool p_applyToCurrentBlocks)
	{
		m_loadedTerrainTexture = p_terrainTexture;
		m_loadedTerrainMaterial = p_terrainMaterial;
		
		m_loadedCapTexture = p_capTexture;
		m_loadedCapMaterial = p_capMaterial;

		if (p_applyToCurrentBlocks)
		{
			foreach (Terrain2D block in m_terrainBlocks)
			{
				block.attachTexturesAndMaterials (m_loadedTerrainTexture, m_loadedTerrainMaterial, m_loadedCapTexture, m_loadedCapMaterial);
			}
		}
	}

	/// <summary>
	/// Stores the caller's array itself, so later changes to it affect the rolls.
	/// </summary>
	public void setGiftRates (int[] p_rates)
	{
		m_giftRates = p_rates;
	}
	
	public void setSpeedBoostRates (int[] p_rates)
	{
		m_speedBoostRates = p_rates;
	}

	/// <summary>
	/// Resets difficulty to its starting value and opens Update's generation gate.
	/// </summary>
	public void startGenerating ()
	{
		m_maxDifficulty = m_startingDifficulty;
		m_isGenerating = true;
	}

	public void teleport(Vector3 p_offset)
	{
		foreach (TerrainBlock block in m_terrainBlocks) 
		{
			if (null != block)
			{
				block.teleport (p_offset);
			}
		}
	}
	
	//--MonoBehaviour Methods--------------------------------

	void Start ()
	{
		// With no blocks registered yet, it takes the children already placed under this object.
		if (m_terrainBlocks.Count == 0)
		{
			TerrainBlock[] blocks = GetComponentsInChildren<TerrainBlock> ();
			m_terrainBlocks.AddRange (blocks);
		}

		if (!m_randomizeBlocks)
		{
			int max = m_terrainBlocks.Count;
			
			// Each block from the second on is linked to and moved after its predecessor, so the
			// children line up end to end.
			for (int ii = 1; ii < max; ++ii)
			{
				m_terrainBlocks [ii].setPreviousBlock (m_terrainBlocks [ii - 1]);
				m_terrainBlocks [ii].moveAfterPreviousBlock ();
				m_terrainBlocks [ii].setReferenceTransform (m_referenceObject);
				m_terrainBlocks [ii].setMaxDistance (m_maxDistanceFromReference);
			}
			
			// The first block is linked back to the last, closing the chain into a ring, but it is
			// not moved.
			if (max > 1)
			{
				m_terrainBlocks [0].setPreviousBlock (m_terrainBlocks [max - 1]);
				m_terrainBlocks [0].setReferenceTransform (m_referenceObject);
				m_terrainBlocks [0].setMaxDistance (m_maxDistanceFromReference);
			}
		}
		else
		{
			// Random mode discards the children and closes the gate until loading reopens it.
			clearAllBlocks ();

			m_safeToRandomize = false;
			loadBlocks ();
		}
	}
	
	void Update ()
	{
		if (m_safeToRandomize && m_isGenerating && m_randomizeBlocks && m_numberOfBlocksToRandomize > 0)
		{
			// Below the target length it adds one block per frame, using the default block when
			// the strip is empty.
			if (m_terrainBlocks.Count < m_numberOfBlocksToRandomize)
			{
				if (m_terrainBlocks.Count == 0)
				{
					addDefaultBlock ();
				}
				else
				{
					addNewBlockToEnd ();
				}
			}
			else if (m_terrainBlocks [0].checkPosition ())
			{
				// Pickups and obstacles are reset before the front block is destroyed, and one
				// replacement keeps the length steady.
				TerrainBlock block = m_terrainBlocks [0];

				block.resetPickups ();
				block.resetObstacles ();

				m_terrainBlocks.RemoveAt (0);
				Destroy (block.gameObject);

				if (m_terrainBlocks.Count < m_numberOfBlocksToRandomize)
				{
					addNewBlockToEnd ();
				}
			}
		}
	}
	
	/// <summary>
	/// flagUnload is public and static, so it asks whichever handler is destroyed next to release
	/// the shared prefabs.
	/// </summary>
	void OnDestroy ()
	{
		// A load still running ends with its handler, so it is unloaded for the next one to start.
		if (flagUnload || m_isLoadingBlocks)
		{
			unloadBlocks ();
		}
	}
	
	//-- Private functions ---------------------------

	private void setupBlock (Terrain2D newBlockTerrain2d)
	{
		newBlockTerrain2d.setReferenceTransform (m_referenceObject);
		newBlockTerrain2d.setMaxDistance (m_maxDistanceFromReference);
		
		newBlockTerrain2d.attachTexturesAndMaterials (m_loadedTerrainTexture, m_loadedTerrainMaterial, m_loadedCapTexture, m_loadedCapMaterial);
		
		// Only blocks after the first are moved to the end and get spawnObjects; the first sits at
		// the local origin with nothing spawned.
		if (m_terrainBlocks.Count > 0)
		{
			newBlockTerrain2d.setPreviousBlock (m_terrainBlocks [m_terrainBlocks.Count - 1]);
			newBlockTerrain2d.moveAfterPreviousBlock ();
			newBlockTerrain2d.spawnObjects ();
		}
		else
		{
			newBlockTerrain2d.transform.localPosition = Vector3.zero;
		}

		// Every block gets its own filler as a child, so it moves and is destroyed with the block.
		// Its height is read from vertex 1 of the block's shared mesh, which therefore needs at
		// least two vertices.
		GameObject newFiller = GameObject.Instantiate (m_fillerBlock.gameObject) as GameObject;
		Terrain2D filler = newFiller.GetComponent<Terrain2D> ();

		filler.attachTexturesAndMaterials (m_loadedTerrainTexture, m_loadedTerrainMaterial, m_loadedCapTexture, m_loadedCapMaterial);
		filler.transform.parent = newBlockTerrain2d.transform;

		float fillerY = newBlockTerrain2d.GetComponent<MeshFilter> ().sharedMesh.vertices [1].y;
		filler.transform.localPosition = new Vector3 (0.0f, fillerY, 0.0f);

		m_terrainBlocks.Add (newBlockTerrain2d);

		// Wraps at ten, so after the tenth block the counter returns to 0.
		++m_terrainCounter;

		if (m_terrainCounter >= 10)
		{
			m_terrainCounter = 0;
		}

		// Counts every block set up, including default, jump and cliff blocks.
		++m_terrainBlocksSpawned;
	}

	private TerrainBlock addDefaultBlock ()
	{
		GameObject newBlock = GameObject.Instantiate (m_defaultBlock.gameObject) as GameObject;
		newBlock.transform.parent = transform;
		newBlock.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
		
		Terrain2D terrain = newBlock.GetComponent<Terrain2D> ();
		setupBlock (terrain);
		
		return terrain;
	}

	/// <summary>
	/// Gift and boost chances are rolled independently, each against a percent from 0 to 100.
	/// </summary>
	private TerrainBlock addNewBlockToEnd ()
	{
		bool spawnGift = false;
		bool spawnBoost = false;
		bool spawnTrophy = false;

		// Example: difficulty 3 with counter 7 reads gift rate index 27 and speed boost index 7.
		int difficultyIndex = ((m_maxDifficulty - 1) * 10);

		float giftRate = m_giftRates [difficultyIndex + m_terrainCounter];
		float speedBoostRate = m_speedBoostRates [m_terrainCounter];
		
		float giftRoll = UnityEngine.Random.Range (0.0f, 100.0f);
		float speedBoostRoll = UnityEngine.Random.Range (0.0f, 100.0f);
		
		if (giftRoll < giftRate)
		{
			// A successful gift roll becomes a trophy 15 percent of the time, and only while
			// trophies are allowed and difficulty is below 5; a trophy replaces the gift.
			if (m_allowTrophies && !isAtMaxDifficulty)
			{
				float trophyRoll = UnityEngine.Random.Range (0.0f, 100.0f);
				if (trophyRoll < 15.0f)
				{
					spawnTrophy = true;
				}
			}

			if (!spawnTrophy)
			{
				spawnGift = true;
			}
		}
		
		if (speedBoostRoll < speedBoostRate)
		{
			spawnBoost = true;
		}
		
		List<int> listOfBlocksToUse = selectTerrains (spawnGift, spawnBoost, spawnTrophy);

		// The integer Range excludes its upper bound, so any index in the chosen list can come up.
		int randomBlock = listOfBlocksToUse [UnityEngine.Random.Range (0, listOfBlocksToUse.Count)];
		
		if (m_useDifficulty)
		{
			if (!m_difficultyIsForced)
			{
				// Rerolls until a block fits the difficulty, or until it repeats the previous
				// pick, which ends the loop. If nothing in the list fits, the first pick stands.
				bool anyFits = listOfBlocksToUse.Exists (i => m_prefabBlocks [i].difficultyRating <= m_maxDifficulty);
				while (anyFits && randomBlock != m_previousTerrainBlock && m_prefabBlocks [randomBlock].difficultyRating > m_maxDifficulty)
				{
					randomBlock = listOfBlocksToUse [UnityEngine.Random.Range (0, listOfBlocksToUse.Count)];
				}
			}
			else
			{
				// Same reroll as above, but it needs an exact match to the forced level.
				bool anyFits = listOfBlocksToUse.Exists (i => m_prefabBlocks [i].difficultyRating == m_forceDifficulty);
				while (anyFits && randomBlock != m_previousTerrainBlock && m_prefabBlocks [randomBlock].difficultyRating != m_forceDifficulty)
				{
					randomBlock = listOfBlocksToUse [UnityEngine.Random.Range (0, listOfBlocksToUse.Count)];
				}
			}
		}
		
		TerrainBlock newTerrainBlock = addNewBlockToEnd (m_prefabBlocks [randomBlock]);
		m_previousTerrainBlock = randomBlock;
		
		// Pickups are spawned after the block is placed and set up.
		spawnPickups (newTerrainBlock, spawnGift, spawnBoost, spawnTrophy);
		
		return newTerrainBlock;
	}

	/// <summary>
	/// Copies the given prefab to the end of the strip and adds decors when a decor manager is
	/// assigned.
	/// </summary>
	private TerrainBlock addNewBlockToEnd (TerrainBlock p_blockToCopy)
	{
		GameObject newBlock = GameObject.Instantiate (p_blockToCopy.gameObject) as GameObject;
		newBlock.transform.parent = transform;
		
		Terrain2D terrain = newBlock.GetComponent<Terrain2D> ();
		setupBlock (terrain);
		
		if (null != m_decorManager)
		{
			m_decorManager.attachDecors (terrain, terrain.GetComponent<MeshFilter> ().getMesh ());
		}
		
		return terrain;
	}

	/// <summary>
	/// Trophies count as gifts because they use the gift slot. Returns the shared static list
	/// itself, which callers only read. If the matching list is empty, or nothing was rolled, it
	/// falls back to every prefab index; for example, gift and boost with no dual block gives
	/// indices 0 to count - 1.
	/// </summary>
	private List<int> selectTerrains (bool p_spawnGift, bool p_spawnBoost, bool p_spawnTrophy)
	{
		List<int> listOfBlocksToUse = null;
		
		if ((p_spawnGift || p_spawnTrophy) && !p_spawnBoost && m_blocksWithGifts.Count > 0)
		{
			listOfBlocksToUse = m_blocksWithGifts;
		}
		else if (!p_spawnGift && p_spawnBoost && !p_spawnTrophy && m_blocksWithBoosts.Count > 0)
		{
			listOfBlocksToUse = m_blocksWithBoosts;
		}
		else if ((p_spawnGift || p_spawnTrophy) && p_spawnBoost && m_blocksWithGiftAndBoost.Count > 0)
		{
			listOfBlocksToUse = m_blocksWithGiftAndBoost;
		}
		
		if (listOfBlocksToUse == null)
		{
			listOfBlocksToUse = Enumerable.Range (0, m_prefabBlocks.Count).ToList ();
		}
		
		return listOfBlocksToUse;
	} 

	/// <summary>
	/// Any missing slot logs a warning and no pickup is spawned for it.
	/// </summary>
	private void spawnPickups (TerrainBlock p_block, bool p_hasGift, bool p_hasBoost, bool p_hasTrophy)
	{
		if (p_hasGift)
		{
			if (p_block.hasPickup (Constants.PickupsId.MYSTERY_GIFT))
			{
				p_block.spawnPickup (Constants.PickupsId.MYSTERY_GIFT);
			}
			else
			{
				Log.warning (p_block.ToString () + " Block has no Myster Gift!!");
			}
		}
		
		if (p_hasBoost)
		{
			if (p_block.hasPickup (Constants.PickupsId.SPEED_BOOST))
			{
				p_block.spawnPickup (Constants.PickupsId.SPEED_BOOST);
			}
			else
			{
				Log.warning (p_block.ToString () + " Block has no Speed Boost!!");
			}
		}
		
		if (p_hasTrophy)
		{
			// A trophy is placed only where the block has a mystery gift slot.
			if (p_block.hasPickup (Constants.PickupsId.MYSTERY_GIFT))
			{
				p_block.spawnPickup (Constants.PickupsId.TROPHY);
			}
			else
			{
				Log.warning (p_block.ToString () + " Block has no Trophy!!");
			}
		}
	}
}
