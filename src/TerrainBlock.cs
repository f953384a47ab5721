using System.Collections.Generic;
using UnityEngine;

public class TerrainBlock : MonoBehaviour
{
	protected enum ExclusivitySettings
	{
		NONE,				// All obstacles and pickups are independent
		ONLY_OBSTACLES,		// Only one obstacle allowed


		// Pickups get important here too
		ALL_MUTUALLY_EXCLUSIVE		// Only one object (obstacle or pickup) is allowed
	}

	[SerializeField] protected int m_difficulty = 1;

	[SerializeField] protected List<PickupSpawner> m_pickups = new List<PickupSpawner>();
	[SerializeField] protected List<ObstacleSpawner> m_obstacles = new List<ObstacleSpawner>();

	[SerializeField] protected ExclusivitySettings m_exclusivity;

	protected TerrainBlock m_previousBlock;
	protected float m_halfWidth = 0.0f;
	protected bool m_isSelfScrolling = true;

	private Transform m_referenceTransform;
	private float m_maxDistanceFromReference = 0.0f;

	//////////////////////////////////////////////////////////////////////////
	// Accessors
	public int difficultyRating
	{
		get { return m_difficulty; }
	}

	protected void cleanUpObjectArrays()
	{
		// Delete deleted objects
		var deadObstacles = new List<ObstacleSpawner>();
		foreach (ObstacleSpawner obstacle in m_obstacles)
		{
			// Only add actual nulls here, not flagged 'nulls'
			if (null == obstacle)
			{
				deadObstacles.Add(obstacle);
			}
		}

		foreach (var o in deadObstacles)
		{
			m_obstacles.Remove(o);
		}

		var deadPickups = new List<PickupSpawner>();
		foreach (PickupSpawner pickup in m_pickups)
		{
			// Pickups are also dropped when flagged for deletion; obstacles have no such flag
			// check.
			if (null == pickup || pickup.flaggedForDeletion)
			{
				deadPickups.Add(pickup);
			}
		}

		foreach (var p in deadPickups)
		{
			m_pickups.Remove(p);
		}
	}

	public bool hasObstacle()
	{
		return m_obstacles.Count > 0;
	}

	public bool hasObstacle(Constants.ObstaclesId p_obstacleType)
	{
		foreach (ObstacleSpawner obj in m_obstacles)
		{
			if (p_obstacleType == obj.type)
			{
				return true;
			}
		}
		return false;
	}

	public bool hasPickup()
	{
		return m_pickups.Count > 0;
	}

	public bool hasPickup(Constants.PickupsId p_pickupType)
	{
		foreach (PickupSpawner obj in m_pickups)
		{
			if (null != obj && p_pickupType == obj.type)
			{
				return true;
			}
		}
		return false;
	}

	// Internal functions
	public void spawnAllPickups(Constants.PickupsId p_pickupType)
	{
		foreach (PickupSpawner p in m_pickups)
		{
			if( null != p && p_pickupType == p.type )
			{
				p.resetPickup();
				p.spawnPickup(true);
			}
		}
	}

	public void spawnPickup(Constants.PickupsId p_pickupType)
	{
		Constants.PickupsId idPickup = p_pickupType;
		// A trophy is spawned through the mystery-gift spawner, passing the trophy type on so that
		// spawner produces it.
		if (p_pickupType == Constants.PickupsId.TROPHY) {
			idPickup = Constants.PickupsId.MYSTERY_GIFT;
		}

		PickupSpawner foundPickup = null;
		// The loop does not break, so the last matching spawner in the list is used.
		foreach (PickupSpawner p in m_pickups)
		{
			if (idPickup == p.type)
			{
				foundPickup = p;
			}
		}

		if (null != foundPickup)
		{
			foundPickup.resetPickup();
			if (p_pickupType == Constants.PickupsId.TROPHY) {
				foundPickup.spawnPickup(p_pickupType, true);
			}
			else {
				foundPickup.spawnPickup(true);
			}
		}
	}

	// Postition an object at the specified location
	//	and based on the spacing (implemented or not) put it after a set location;
	//	we'll always start with the starting object
	//		if this is the player terrain, the start is the beginning of the world for all objects
	//		if this is a generated terrain, then the start is the end of the previous generated terrain object
	public void spawnObjects()
	{
		bool alreadySpawned = false;

		// Only ALL_MUTUALLY_EXCLUSIVE stops further pickups after one spawns; every pickup is
		// still reset.
		bool stopBehaviorPickups = m_exclusivity == ExclusivitySettings.ALL_MUTUALLY_EXCLUSIVE;
		foreach (PickupSpawner pickup in m_pickups)
		{
			if(null == pickup)
			{
				continue;
			}

			pickup.resetPickup();
			if (! alreadySpawned)
			{
				alreadySpawned = pickup.spawnPickup(false) && stopBehaviorPickups;
			}
		}

		// Under ALL_MUTUALLY_EXCLUSIVE one spawned pickup skips the obstacle pass; the obstacles are
		// only reset.
		if( alreadySpawned )
		{
			resetObstacles();
			return;
		}

		// Both ONLY_OBSTACLES and ALL_MUTUALLY_EXCLUSIVE limit obstacles to one; later ones are
		// reset but not spawned.
		bool stopBehaviorObstacles = m_exclusivity != ExclusivitySettings.NONE;
		foreach (ObstacleSpawner obstacle in m_obstacles)
		{
			obstacle.resetObstacle();
			if (! alreadySpawned)
			{
				alreadySpawned = obstacle.spawnObstacle() && stopBehaviorObstacles;
			}
		}
	}

	public void resetObstacles()
	{
		foreach (ObstacleSpawner obstacle in m_obstacles)
		{
			obstacle.resetObstacle();
		}
	}

	public void resetPickups()
	{
		foreach (PickupSpawner pickup in m_pickups)
		{
			if(null != pickup)
			{
				pickup.resetPickup();
			}
		}
	}

	//////////////////////////////////////////////////////////////////////////
	// Terrain Repositioning

	public void teleport(Vector3 p_offset)
	{
		transform.position += p_offset;
	}

	public void setMaxDistance(float p_maxDistance)
	{
		m_maxDistanceFromReference = p_maxDistance;
	}

	public void setReferenceTransform(Transform p_reference)
	{
		m_referenceTransform = p_reference;
	}

	public virtual void setPreviousBlock(TerrainBlock p_block)
	{
		m_previousBlock = p_block;
	}

	public float getHalfWidth()
	{
		return m_halfWidth;
	}

	public virtual Vector2 left
	{
		get
		{
			return new Vector2(transform.position.x - m_halfWidth, transform.position.y);
		}
	}

	public virtual Vector2 right
	{
		get
		{
			return new Vector2(transform.position.x + m_halfWidth, transform.position.y);
		}
	}

	// Called every frame while this block is within range of the reference transform
	public virtual void moveAfterPreviousBlock()
	{
		// Move this terrain to the right of the previous one
		Vector3 meshPos = m_previousBlock.transform.localPosition;
		Vector3 myMeshPos = transform.localPosition;
		float halfWidths = m_halfWidth + m_previousBlock.getHalfWidth();

		transform.localPosition = new Vector3(meshPos.x + halfWidths, myMeshPos.y, myMeshPos.z);
	}

	public bool checkPosition()
	{
		if(m_isSelfScrolling && null != m_referenceTransform)
		{
			// True while this block is less than the max distance ahead of the reference; blocks
			// behind it also pass, so they keep following their previous block.
			if (transform.position.x - m_referenceTransform.position.x < m_maxDistanceFromReference)
			{
				return true;
			}
		}
		return false;
	}

	public virtual Vector2 getRandomPoint()
	{
		float randomX = UnityEngine.Random.Range(-m_halfWidth, +m_halfWidth);
		return new Vector2(transform.position.x + randomX, transform.position.y);
	}

	public virtual Vector2 getPointAtX(float p_x)
	{
		return new Vector2(p_x, transform.position.y);
	}

	//////////////////////////////////////////////////////////////////////////
	// Unity runtime calls


	private void Start()
	{
		// This section calculates half-width (from dead center) for this block
		var sprRend = GetComponent<SpriteRenderer>();
		// Width in world units is the sprite's pixels divided by pixels per unit, halved for distance
		// from centre. Example: 512 px at 100 ppu gives 2.56.
		m_halfWidth = sprRend.sprite.rect.width/sprRend.sprite.pixelsPerUnit * 0.5f;
	}

	private void OnDestroy()
	{
		// Destroying objects is only done in play mode; the lists are left alone when the editor
		// tears down the object.
		if( Application.isPlaying )
		{
			foreach(var obj in m_obstacles)
			{
				if(null != obj)
				{
					Destroy(obj);
				}
			}
			m_obstacles.Clear();

			foreach (var pickup in m_pickups)
			{
				if (null != pickup)
				{
					Destroy(pickup);
				}
			}
			m_pickups.Clear();
		}
	}
	public void Update()
	{
		// A randomized chain's first block has no previous block, and a later block's previous
		// one is destroyed once it falls behind.
		if(checkPosition() && null != m_previousBlock)
		{
			moveAfterPreviousBlock();
		}
	}
}
