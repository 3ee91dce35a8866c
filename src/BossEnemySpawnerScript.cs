/*
 * Spawns a pooled air enemy about once per second while spawning is enabled, parents it to a new
 * object at depth -15 and plays a mirrored spawn animation.
 */
using UnityEngine;

public class BossEnemySpawnerScript : MonoBehaviour {

	// MAIN
	float timer = 0;
	public bool IsSpawning {
		set { isSpawning = value; }
		get { return isSpawning; }
	}
	
	// CONFIG
	float SPAWNUNIT_TIME = 1F;
	public EnemyScript airEnemyPrefabs;
	bool isSpawning = true;
	public bool isRight;
	// USE THIS FOR INITIALIZATION
	void Start () {
		
	}
	
	// UPDATE IS CALLED ONCE PER FRAME
	void Update () {
		if (isSpawning) {
			if (timer >= SPAWNUNIT_TIME) {
				timer = 0;
				spawnEnemy ();
			}
			// Added after the check, so the first spawn waits one full second.
			timer += Time.deltaTime;
		}
	}
	

	void spawnEnemy() {
		GameObject enemy = ObjectPool.Spawn (
			airEnemyPrefabs, transform.position).gameObject;
		
		GameObject parent = new GameObject();
		Vector3 po = new Vector3(transform.position.x,transform.position.y,-15);
		enemy.transform.parent = parent.transform;
		parent.transform.position = po;
		string nameAnim = "BossEnemySpawnRightAnim";
		// On the left side the parent negates X and the enemy negates Y, which lets both sides
		// reuse the right-side animation.
		parent.transform.localScale = new Vector3(isRight ? 1 : -1, 1, 1);
		enemy.transform.localScale =  new Vector3(1, !isRight ? - 1 : 1, 1);
		enemy.animation.Play(nameAnim);
		enemy.animation[nameAnim].speed = 0.75f;
	}
}
