using UnityEngine;

/// <summary>
/// A pickup drifting down the screen. When the ship touches it the ship's PlayerEntity gets its
/// Pickup, and it goes; off the bottom it goes too.
/// </summary>
public class PickUpScript : MonoBehaviour {

	public DTO.Pickup mPickUp;
	public float speed = 2f;

	void Update() {
		transform.Translate(0, -speed * Time.deltaTime * 60f, 0);
		if (transform.position.y < -50) {
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter(Collider other) {
		PlayerEntity ship = other.GetComponent<PlayerEntity>();
		if (ship != null && mPickUp != null) {
			ship.pickUpUpgrade(mPickUp);
			mPickUp = null;
			Destroy(gameObject);
		}
	}
}
