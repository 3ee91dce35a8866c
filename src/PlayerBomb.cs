using UnityEngine;

/// <summary>
/// A bomb's blast: a screen-wide trigger tagged "Bomb" that kills the enemies it touches (EnemyScript
/// handles the tag), gone after lifeTime seconds.
/// </summary>
public class PlayerBomb : MonoBehaviour {

	public float lifeTime = 0.5f;

	void Start() {
		gameObject.tag = "Bomb";
		Destroy(gameObject, lifeTime);
	}
}
