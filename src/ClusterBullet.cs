using UnityEngine;
using System.Collections;

/// <summary>
/// A shell that flies from its cannon along its own y axis and, after the explosion time, bursts
/// into its item count of bullets spread round a full circle, for the same side.
/// </summary>
public class ClusterBullet : MonoBehaviour {

	private const float SPEED_MULTIPLIER = 80f;
	public PlayerBullet itemPrefab;
	public bool isPlayerBullet;

	public void setAngleAndShoot(ClusterDTO cluster) {
		StartCoroutine(fly(cluster));
	}

	IEnumerator fly(ClusterDTO cluster) {
		float flown = 0;
		while (flown < cluster.explosionTime) {
			yield return null;
			flown += Time.deltaTime;
			transform.Translate(0, cluster.speed * Time.deltaTime * SPEED_MULTIPLIER, 0);
		}
		if (itemPrefab != null) {
			for (int i = 0; i < cluster.itemCount; i++) {
				PlayerBullet item = ObjectPool.Spawn(itemPrefab, transform.position);
				item.isPlayerBullet = isPlayerBullet;
				item.DAMAGE = isPlayerBullet ? PreferenceManager.getUpgradedAttack() / 3f : 5;
				item.setAngleAndShoot(cluster.itemSpeed, i * 360f / cluster.itemCount);
			}
		}
		this.Recycle();
	}
}
