/*
 * Runs a boss whose cannons and hit colliders appear seven seconds after startBoss is called with
 * the flag set; difficulty decides how many. Starting also shakes the camera, subscribes to
 * Boss5PartCollosion events and keeps the rigidbody awake. Each destroyed part lowers
 * BossGunCount. At zero or below the explosion plays and level completion follows two seconds
 * later. Otherwise a check one second later may reveal extra side cannons.
 */
using UnityEngine;
using System.Collections;

public class BossUSScript : BaseBossScript {


	public Cannon[] Center;
	public Cannon[] Left;
	public Cannon[] Right;
	public Cannon[] Sides;
	/// <summary>
	/// Indexed 0 to 6: 0 to 2 are always enabled, 3 and 4 from difficulty 4, and 5 and 6 go with
	/// the extra left and right cannons.
	/// </summary>
	public Collider[] colliders;
	public bool isBoss = false;
	int difficultyLevel = 1;


	void Start() {

	}

	public void startBoss(bool BossFlag, int BossDifficultyLevel, int UnitDifficultyLevel) {
		if (BossFlag) {
			// Setting the camera shake at the beginning.
			iTween.ShakePosition (GameObject.Find("tk2dCamera"), new Vector3(2,2,0), 6);
			difficultyLevel = BossDifficultyLevel;
			// Setting the boss difficulty level.
			StartCoroutine(setBossDifficulty(BossDifficultyLevel, 7));

			Boss5PartCollosion.onPartDestroyedEvent += onDestoryPart;
			StartCoroutine( wakeRigidBody() );
		}
	}

	IEnumerator wakeRigidBody() {
		while(true) {
			yield return new WaitForEndOfFrame();
			gameObject.rigidbody.WakeUp();
		}
	}

	IEnumerator setBossDifficulty(int pLevel, float delay) {
		yield return new WaitForSeconds(delay);
		// Example: difficulty 3 gives 3 parts, colliders 0 to 2, the centre pair and the first
		// left and right cannons, with their rate halved and their starts staggered at 1 and 1.25
		// seconds. Difficulty 4 or 5 gives 5 parts. Difficulty 6 and up gives 7 parts, but only
		// five colliders at first.
		if (difficultyLevel <= 3) {
			BossGunCount = 3;
			for (int i = 0; i < 3; i++) {
				colliders[i].enabled = true;
			}
			Center[0].gameObject.SetActive(true);
			Center[1].gameObject.SetActive(true);
			Left[0].rateOfFire = Left[0].rateOfFire / 2;
			Right[0].rateOfFire = Right[0].rateOfFire / 2;
			Left[0].startDelay = 1;
			Right[0].startDelay = 1.25f;
			Left[0].gameObject.SetActive(true);
			Right[0].gameObject.SetActive(true);
		} else if (difficultyLevel <= 5) {
			BossGunCount = 5;
			for (int i = 0; i < 5; i++) {
				colliders[i].enabled = true;
			}
			Center[0].gameObject.SetActive(true);
			Center[1].gameObject.SetActive(true);
			Sides[0].gameObject.SetActive(true);
			Sides[1].gameObject.SetActive(true);
			Left[0].gameObject.SetActive(true);
			Right[0].gameObject.SetActive(true);
		} else {
			BossGunCount = 7;
			for (int i = 0; i < 5; i++) {
				colliders[i].enabled = true;
			}
			Center[0].gameObject.SetActive(true);
			Center[1].gameObject.SetActive(true);
			Sides[0].gameObject.SetActive(true);
			Sides[1].gameObject.SetActive(true);
			Left[0].gameObject.SetActive(true);
			Right[0].gameObject.SetActive(true);
		}

		// From difficulty 9 the extra cannons and colliders 5 and 6 are present from the start
		// rather than revealed later.
		if (difficultyLevel >= 9) {
			Left[1].gameObject.SetActive(true);
			Left[2].gameObject.SetActive(true);
			colliders[5].enabled = true;
			Right[1].gameObject.SetActive(true);
			Right[2].gameObject.SetActive(true);
			colliders[6].enabled = true;
		}
		
	}

	IEnumerator bossBehaviour() {
		// Stopping the movement and shaking the camera.
		RandomMovement mov = gameObject.GetComponent<RandomMovement>();
		Destroy(mov);
		iTween.Stop (gameObject);
		iTween.ShakePosition (GameObject.Find("tk2dCamera"), new Vector3(2,2,0), 9);
		yield return new WaitForSeconds(3);
	}

	bool triggerStatus(Cannon gun, bool status) {
		if (gun != null) {
			if(status) gun.triggerOn(); else gun.triggerOff();
			return true;
		}
		return false;
	}

	public void setColliders( Cannon[] mGun ) {
		foreach( Cannon c in mGun ) {
			if (c.gameObject.activeSelf && c.collider != null) {
				c.collider.enabled = true;
			}
		}
	}

	public void setRateOfFires( Cannon[] mGun, float rate ) {
		foreach( Cannon c in mGun ) {
			if (c.gameObject.activeSelf) {
				c.rateOfFire = rate;
			}
		}
	}

	public void onDestoryPart() {
		BossGunCount--;
		if(BossGunCount <= 0) { // boss destroyed
			Constant.getSoundManager().playSound(Constant.Sounds.BOSSEXPLODE);
			StartCoroutine(blastAnimations());
			print( "************ LEVEL COMPLETE ********************" );
			Invoke("onLevelComplete", 2);
		} else {
			StartCoroutine(checkAfterDelay());
		}
	}

	IEnumerator checkAfterDelay() {
		yield return new WaitForSeconds(1);
		// Only levels 6 to 8 reveal the extras later, since level 9 and up already has them. A
		// destroyed Unity object compares equal to null, so a lost first cannon reveals the second
		// and third on that side.
		if (difficultyLevel > 5 && difficultyLevel < 9) {
			if (Left[0] == null && Left[1] != null) {
				Left[1].gameObject.SetActive(true);
				Left[2].gameObject.SetActive(true);
				colliders[5].enabled = true;
			}
			if (Right[0] == null && Right[1] != null) {
				Right[1].gameObject.SetActive(true);
				Right[2].gameObject.SetActive(true);
				colliders[6].enabled = true;
			}
		}
	}

	IEnumerator blastAnimations() {
		
		// Same as the pyramid boss: the collider goes off first and the sprites begin fading after
		// the second of eight blasts.
		collider.enabled = false;
		yield return new WaitForSeconds(0.2f);
		blastOffset = new Vector3(60, 50, 0);
		playBlast(true);
		yield return new WaitForSeconds(0.2f);
		blastOffset = new Vector3(-70, 40, 0);
		playBlast(true);
		GetComponent<FadeOutAllSprites>().enabled = true;
		yield return new WaitForSeconds(0.1f);
		blastOffset = new Vector3(-40, -60, 0);
		playBlast(true);
		yield return new WaitForSeconds(0.1f);
		blastOffset = new Vector3(50, -70, 0);
		playBlast(true);
		yield return new WaitForSeconds(0.2f);
		blastOffset = new Vector3(90, 50, 0);
		playBlast(true);
		yield return new WaitForSeconds(0.2f);
		blastOffset = new Vector3(-70, 40, 0);
		playBlast(true);
		yield return new WaitForSeconds(0.1f);
		blastOffset = new Vector3(-40, -90, 0);
		playBlast(true);
		yield return new WaitForSeconds(0.1f);
		blastOffset = new Vector3(80, -80, 0);
		playBlast(true);
		yield return new WaitForSeconds(1.8f);
		gameObject.SetActive(false);
	}

	void OnDestroy() {
		Boss5PartCollosion.onPartDestroyedEvent -= onDestoryPart;
	}
}
