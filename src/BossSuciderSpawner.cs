using UnityEngine;
using System.Collections;

/// <summary>
/// Spawns waves of suicide enemies until StopSpawning or the object is disabled.
/// </summary>
public class BossSuciderSpawner : MonoBehaviour {

	public EnemyScript objectToSpawn;
	public float startDelay;
	public Transform spawnPostion;
	public Collider colliderToActivate;


	void Start() {

	}

	/// <summary>
	/// Calling this again starts a second, parallel spawn loop.
	/// </summary>
	public void StartSpawning( int count ) {
		if (colliderToActivate != null) {
			colliderToActivate.enabled = true;
		}
		StartCoroutine(bossSpawnBehaviour( count ));
	}

	public void StopSpawning() {
		StopAllCoroutines();
	}

	IEnumerator bossSpawnBehaviour(int difficultyLevel) {

		yield return new WaitForSeconds(startDelay);

		while (true) {

			// Each cycle is 5 waves of count enemies, 0.2 seconds apart with 1 second between
			// waves, repeated forever.
			for ( int j = 0; j < 5; j++ ) {
				for( int i = 0; i < difficultyLevel; i++ ) {
					GameObject p = ObjectPool.Spawn<EnemyScript>(objectToSpawn, spawnPostion.position).gameObject;
					p.transform.localScale = new Vector3( 0.75f, 0.75f, 1 );
					
					iTween.MoveBy (p, new Vector3 (-100,0,-4), 3);
					p.GetComponent<EnemyScript>().StartCoroutine(applyScript(p));
					yield return new WaitForSeconds(0.2f);
				}
				yield return new WaitForSeconds(1);
			}
		}
	}

	/// <summary>
	/// The movement script is added after 1 second, so the enemy first drifts only under the iTween
	/// move. It runs on the enemy itself, so StopSpawning does not cancel it.
	/// </summary>
	IEnumerator applyScript(GameObject obj) {
		obj.transform.Rotate(0, 0, -90);
		yield return new WaitForSeconds(1);
		
		SuciderMovementScript sc = obj.AddComponent<SuciderMovementScript>();
		sc.speed = 6;
		sc.tolerance = 35;
	}
}
