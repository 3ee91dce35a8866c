/*
 * Runs the laser in an endless cycle after a start delay: show it, scale it to full size, shake
 * its scale while active, collapse its X scale to zero, hide it, then wait two seconds. StopLaser
 * ends the cycle and hides the laser.
 */
using UnityEngine;
using System.Collections;

public class BossLaserPartController : MonoBehaviour {

	public PlayerBullet laserInstace;
	public float startDelay;
	public Collider colliderToActivate = null;
	public float activeTime = 5F;
	void Start () {
	}

	public void StartLaser() {
		if (colliderToActivate!= null) {
			colliderToActivate.enabled = true;	
		}

		StartCoroutine(laserCoroutine());
	}

	public void StopLaser() {
		StopAllCoroutines ();
		iTween.Stop (laserInstace.gameObject);
		laserInstace.gameObject.SetActive (false);
	}

	IEnumerator laserCoroutine() {
		yield return new WaitForSeconds(startDelay);
		while(true) {
			laserInstace.gameObject.SetActive(true);
			yield return new WaitForFixedUpdate();
			iTween.ScaleTo(laserInstace.gameObject, new Vector3(1,1,1), 1F);
			yield return new WaitForSeconds(0.5F);
			iTween.ShakeScale(laserInstace.gameObject, new Vector3(0.1F, 0.01F, 0F), activeTime);
			// Subtracts the half second already waited, so with activeTime 5 the shrink starts 5
			// seconds after the scale-up began.
			yield return new WaitForSeconds(activeTime - 0.5F);
			iTween.ScaleTo(laserInstace.gameObject, new Vector3(0,1,1), 1);
			yield return new WaitForSeconds(1F);
			laserInstace.gameObject.SetActive(false);
			yield return new WaitForSeconds(2F);

		}
	}
	
	
}
