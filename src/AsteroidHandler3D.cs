using UnityEngine;

/// <summary>
/// The fourth episode's asteroids (on "AsteroidController"): resetAsteroids puts each back where it
/// started, visible and hittable.
/// </summary>
public class AsteroidHandler3D : MonoBehaviour {

	public EnemyScript[] asteroids;
	Vector3[] startPositions;

	void Start() {
		startPositions = new Vector3[asteroids.Length];
		for (int i = 0; i < asteroids.Length; i++) {
			startPositions[i] = asteroids[i].transform.position;
		}
	}

	public void resetAsteroids() {
		for (int i = 0; i < asteroids.Length; i++) {
			EnemyScript asteroid = asteroids[i];
			asteroid.gameObject.SetActive(true);
			asteroid.transform.position = startPositions[i];
			asteroid.collider.enabled = true;
			tk2dSprite sprite = asteroid.GetComponent<tk2dSprite>();
			if (sprite != null) {
				sprite.color = FadeInScript.withAlpha(sprite.color, 1);
			}
		}
	}
}
