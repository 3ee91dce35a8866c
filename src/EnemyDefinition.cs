using UnityEngine;

/// <summary>
/// One group of a wave, read from a level file cell: which prefab (1-based), its type, where and
/// how it moves, how many and how far apart.
/// </summary>
public class EnemyDefinition
{
	public int PrefabId;
	public Constant.EnemyType type;
	public Constant.EnemyLocation location;
	public Constant.EnemyMovePattern moveType;
	public int count;
	public float positionOffset;
	public float delayBetweenEachSpawn;
}
