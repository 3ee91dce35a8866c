using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scenery over the background: while creating, its pieces move down the screen; while spawning,
/// a new piece appears at the top every spawnInterval seconds, from the third episode's set once
/// EnviromentSpawnEp3 is called. Both run from the level's start.
/// </summary>
public class EnvironmentControllerScript : MonoBehaviour {

	public GameObject[] pieces;
	public GameObject[] piecesEp3;
	public float speed = 60f;
	public float spawnInterval = 3f;
	public bool isCreating = true;
	public bool isSpawning = true;
	readonly List<GameObject> spawned = new List<GameObject>();
	GameObject[] current;
	float sinceSpawn;

	void Start() {
		current = pieces;
	}

	public void startEnvironmentCreation() { isCreating = true; }
	public void stopEnvironmentCreation() { isCreating = false; }
	public void startEnviromentSpwaining() { isSpawning = true; }
	public void stopEnvironmentSpawining() { isSpawning = false; }
	public void EnviromentSpawnEp3() { current = piecesEp3; }

	void Update() {
		if (isSpawning && current != null && current.Length > 0) {
			sinceSpawn += Time.deltaTime;
			if (sinceSpawn >= spawnInterval) {
				sinceSpawn = 0;
				GameObject piece = (GameObject)Instantiate(current[Random.Range(0, current.Length)], new Vector3(Random.Range(0, Constant.SCREEN_WIDTH), Constant.SCREEN_HEIGHT + 100, transform.position.z), Quaternion.identity);
				piece.transform.parent = transform;
				spawned.Add(piece);
			}
		}
		if (!isCreating) {
			return;
		}
		for (int i = spawned.Count - 1; i >= 0; i--) {
			if (spawned[i] == null || spawned[i].transform.position.y < -200) {
				if (spawned[i] != null) {
					Destroy(spawned[i]);
				}
				spawned.RemoveAt(i);
			} else {
				spawned[i].transform.Translate(0, -speed * Time.deltaTime, 0);
			}
		}
	}
}
