/*
 * Finds the object named Terrain. For 1–5 its TerrainHandler is forced to that difficulty, 0 calls
 * forceDifficulty(false, 1), and other values do nothing.
 */
using UnityEngine;

public class DifficultyCheat : CheatCommands {

	public override void execute(int p_val)
	{
		GameObject obj = GameObject.Find ("Terrain");
		if (p_val >= 0 && p_val <= 5 && null != obj)
		{
			TerrainHandler terrainHandler = obj.GetComponent<TerrainHandler>();
			if(p_val == 0)
			{
				terrainHandler.forceDifficulty(false, 1);
			}
			else
			{
				terrainHandler.forceDifficulty(true, p_val);
			}
		}
		base.execute (p_val);
	}
}
