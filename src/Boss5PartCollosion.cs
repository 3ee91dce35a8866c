using UnityEngine;

/// <summary>
/// A destroyable boss part. Player bullets take its health down, lasers for as long as they touch.
/// When it is gone its gun is removed, it takes no more hits, it reports once through
/// onPartDestroyedEvent and sends "DestoryingSelfHook" to its object.
/// </summary>
public class Boss5PartCollosion : MonoBehaviour {

	public static event System.Action onPartDestroyedEvent;

	public float health = 100;
	bool isDestroyed;

	void OnTriggerEnter(Collider other) {
		takeHit(other, false);
	}

	void OnTriggerStay(Collider other) {
		takeHit(other, true);
	}

	void takeHit(Collider other, bool staying) {
		PlayerBullet bullet = other.GetComponent<PlayerBullet>();
		if (isDestroyed || bullet == null || !bullet.isPlayerBullet) {
			return;
		}
		if (bullet.isLaser || bullet.isSecondaryLazer) {
			if (staying) {
				health -= bullet.DAMAGE * Time.deltaTime * 2;
			}
		} else if (!staying) {
			health -= bullet.DAMAGE;
			bullet.Recycle();
		}
		if (health <= 0) {
			partDestroyed();
		}
	}

	void partDestroyed() {
		isDestroyed = true;
		Cannon gun = GetComponent<Cannon>();
		if (gun != null) {
			gun.triggerOff();
			Destroy(gun);
		}
		if (collider != null) {
			collider.enabled = false;
		}
		raisePartDestroyed();
		gameObject.SendMessage("DestoryingSelfHook", SendMessageOptions.DontRequireReceiver);
	}

	protected virtual void raisePartDestroyed() {
		if (onPartDestroyedEvent != null) {
			onPartDestroyedEvent();
		}
	}
}
