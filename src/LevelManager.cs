/*
 * Stores level settings and computes a total enemy count that grows quadratically with the level
 * index.
 */
using UnityEngine;

public class LevelManager
{

	enum GameMode
	{
		Level,
		Endless
	}

	private const float MIN_ENEMIES = 40f;
	private const float	MAX_ENEMIES = 500f; 

	private GameMode CurrentMode;

	private float LevelNumber;

	private float TotalEnemyCount;
	
	private float SingleEnemyCount;

	private float GroupEnemyCount;

	private float GroundEnemyCount;


	public void generateLevelInfo ()
	{
		for (int i = 1; i < 50; i++) {
			// Uses integer division: i = 49 gives 40 + 2450/8 = 346.
			TotalEnemyCount = LevelManager.MIN_ENEMIES + (((i * i) + i) / 8);
		}
	}
}
