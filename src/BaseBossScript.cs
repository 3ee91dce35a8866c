using UnityEngine;
using System.Collections;

/// <summary>
/// What every boss shares: the count of parts left, the blasts, and the level end once the last part
/// is gone. The bosses declare their own Start, Update and OnDestroy, so none is declared here.
/// </summary>
public class BaseBossScript : MonoBehaviour {

	protected int BossGunCount;
	protected Vector3 blastOffset;
	public PlayerControlScript Root;
	public HitAnimationHandler blastPrefab;

	/// <summary>A blast at the boss's position plus blastOffset; a big one is twice the size.</summary>
	public void playBlast(bool big = false) {
		if (blastPrefab == null) {
			return;
		}
		HitAnimationHandler blast = ObjectPool.Spawn(blastPrefab, transform.position + blastOffset);
		blast.transform.localScale = big ? new Vector3(2, 2, 1) : Vector3.one;
	}

	/// <summary>BossGunCount becomes the number of guns still active under the boss.</summary>
	protected void setBossGunCount() {
		BossGunCount = 0;
		foreach (Cannon gun in GetComponentsInChildren<Cannon>()) {
			if (gun.gameObject.activeInHierarchy) {
				BossGunCount++;
			}
		}
	}

	/// <summary>Reached by Invoke once the last part is gone: survival hands on to the spawner for
	/// the next loop of waves, otherwise the ship flies out.</summary>
	void onLevelComplete() {
		if (Constant.isSurvival) {
			GameObject.FindGameObjectWithTag(Constant.TAGS.ENEMY_SPAWNER).GetComponent<EnemyContaierHandler>().bossDestroyed();
		} else {
			GameObject.FindGameObjectWithTag(Constant.TAG_PLAYER).GetComponent<PlayerLevelEndingAnimation>().playAnimation(this);
		}
	}

	/// <summary>The won result screen.</summary>
	public void showLevelCompleteDialoge() {
		Root.isWon = true;
		Root.showLevelFailCompleteScreen();
	}

	// Steps for the bosses that open parts by difficulty (Boss2Script, Boss4Script).

	protected void shakeBossCamera(float time) {
		GameObject bossCamera = GameObject.Find("tk2dCamera");
		if (bossCamera != null) {
			iTween.ShakePosition(bossCamera, new Vector3(2, 2, 0), time);
		}
	}

	/// <summary>The first count parts open (shown, hittable and firing), the rest stay closed; they
	/// are the parts left to destroy.</summary>
	protected void openBossParts(Cannon[] parts, int count) {
		if (count > parts.Length) {
			count = parts.Length;
		}
		for (int p = 0; p < parts.Length; p++) {
			parts[p].gameObject.SetActive(p < count);
			if (p < count) {
				if (parts[p].collider != null) {
					parts[p].collider.enabled = true;
				}
				parts[p].triggerOn();
			}
		}
		BossGunCount = count;
	}

	/// <summary>One part fewer; the last one sets off the explosion and, 2 seconds on, the level end.</summary>
	protected void countDestroyedPart() {
		BossGunCount--;
		if (BossGunCount == 0) {
			Constant.getSoundManager().playSound(Constant.Sounds.BOSSEXPLODE);
			StartCoroutine(playBlastSequence());
			Invoke("onLevelComplete", 2);
		}
	}

	IEnumerator playBlastSequence() {
		if (collider != null) {
			collider.enabled = false;
		}
		Vector3[] offsets = { new Vector3(60, 50, 0), new Vector3(-70, 40, 0), new Vector3(-40, -60, 0), new Vector3(50, -70, 0) };
		foreach (Vector3 offset in offsets) {
			blastOffset = offset;
			playBlast(true);
			yield return new WaitForSeconds(0.2f);
		}
		yield return new WaitForSeconds(1.8f);
		gameObject.SetActive(false);
	}
}
