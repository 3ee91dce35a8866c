/*
 * Runs a boss that does nothing until startBoss is called with the boss flag; it then shakes the
 * camera, listens for part-destroyed events and wakes its rigidbody every frame. After three
 * seconds it sets the part count to 7, starts three lasers, and from difficulty 8 turns on the
 * body guns. Each destroyed part lowers the count: at 4 the three spawners start, at 1 the main
 * body becomes hittable, and at zero or below the explosion plays and level completion follows two
 * seconds later.
 */
using UnityEngine;
using System.Collections;

public class BossPyramidScript : BaseBossScript {

	public Collider mainBody;
	public GameObject mainBodyGuns;
	public BossSuciderSpawner[] suciders;
	public BossLaserPartController[] lasers;
	public ParticleSystem[] particles;
	/// <summary>
	/// Set from BossDifficultyLevel in startBoss and read later by setBossDifficulty and
	/// onDestoryPart, so it stays 1 if startBoss never runs with the flag set.
	/// </summary>
	int difficultyLevel = 1;
	public bool isBoss = false;


	void Start() {

	}

	public void startBoss(bool BossFlag, int BossDifficultyLevel, int UnitDifficultyLevel) {
		if (BossFlag) {
			// Setting the camera shake at the beginning.
			iTween.ShakePosition (GameObject.Find("tk2dCamera"), new Vector3(2,2,0), 8);
			difficultyLevel = BossDifficultyLevel;
			// Setting the boss difficulty level.
			StartCoroutine(setBossDifficulty(BossDifficultyLevel, 3));
			
			// Removed again in OnDestroy, so a destroyed boss no longer receives part events.
			Boss5PartCollosion.onPartDestroyedEvent += onDestoryPart;
			StartCoroutine( wakeRigidBody() );
		}
	}

	/// <summary>
	/// Loops until the object is disabled or destroyed, calling WakeUp at the end of every frame.
	/// </summary>
	IEnumerator wakeRigidBody() {
		while(true) {
			yield return new WaitForEndOfFrame();
			gameObject.rigidbody.WakeUp();
		}
	}

	IEnumerator setBossDifficulty(int pLevel, float delay) {
		yield return new WaitForSeconds(delay);
		// Overwrites any earlier count, so onDestoryPart counts down from 7 once this delay has
		// passed.
		BossGunCount = 7;
		lasers[0].StartLaser();
		lasers[1].StartLaser();
		lasers[2].StartLaser();

		if (difficultyLevel >= 8) {
			mainBodyGuns.SetActive(true);
		}
	}

	IEnumerator bossBehaviour() {
		// Stopping the movement and shaking the camera.
		RandomMovement mov = gameObject.GetComponent<RandomMovement>();
		Destroy(mov);
		iTween.Stop (gameObject);
		iTween.ShakePosition (GameObject.Find("tk2dCamera"), new Vector3(2,2,0), 9);
		yield return new WaitForSeconds(1);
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
		// Example: from 7, the third destroyed part leaves 4 and starts the spawners, the sixth
		// leaves 1 and opens the main body, and the seventh reaches 0 and ends the fight.
		if(BossGunCount <= 0) { // boss destroyed
			Constant.getSoundManager().playSound(Constant.Sounds.BOSSEXPLODE);
			StartCoroutine(blastAnimations());
			print( "************ LEVEL COMPLETE ********************" );
			particles[0].Stop();
			particles[1].Stop();
			particles[2].Stop();
			Invoke("onLevelComplete", 2);
		} else if ( BossGunCount == 4 ) {
			// The argument is how many enemies each of the spawner's five-enemy groups holds: 1 up
			// to difficulty 2, 2 up to 5, otherwise 4.
			if ( difficultyLevel <= 2 ) {
				suciders[0].StartSpawning( 1 );
				suciders[1].StartSpawning( 1 );
				suciders[2].StartSpawning( 1 );
			} else if ( difficultyLevel <= 5 ) {
				suciders[0].StartSpawning( 2 );
				suciders[1].StartSpawning( 2 );
				suciders[2].StartSpawning( 2 );
			} else {
				suciders[0].StartSpawning( 4 );
				suciders[1].StartSpawning( 4 );
				suciders[2].StartSpawning( 4 );
			}
		} else if (BossGunCount == 1) {
			mainBody.collider.enabled = true;
			mainBodyGuns.SetActive(true);
		}
	}


	IEnumerator checkAfterDelay() {
		yield return new WaitForSeconds(1);
	}

	IEnumerator blastAnimations() {
		
		// The boss collider is switched off first, so nothing can hit it during the blasts.
		collider.enabled = false;
		yield return new WaitForSeconds(0.2f);
		blastOffset = new Vector3(60, 50, 0);
		playBlast(true);
		yield return new WaitForSeconds(0.2f);
		blastOffset = new Vector3(-70, 40, 0);
		playBlast(true);
		// The fade starts after the second blast and overlaps the six blasts that follow.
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
