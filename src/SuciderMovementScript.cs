using UnityEngine;

/// <summary>
/// A suicide unit: flies forward along its own x axis at speed (units a frame at 60 fps), turning
/// toward the player at most tolerance degrees a second.
/// </summary>
public class SuciderMovementScript : MonoBehaviour {

	public float speed = 6f;
	public float tolerance = 35f;
	GameObject target;

	void Start() {
		target = GameObject.FindGameObjectWithTag(Constant.TAG_PLAYER);
	}

	void Update() {
		if (target != null) {
			float wanted = Constant.getAngle(target.transform.position, transform.position) * Mathf.Rad2Deg;
			float angle = Mathf.MoveTowardsAngle(transform.eulerAngles.z, wanted, tolerance * Time.deltaTime);
			transform.rotation = Quaternion.Euler(0, 0, angle);
		}
		transform.Translate(speed * Time.deltaTime * 60f, 0, 0);
	}
}
