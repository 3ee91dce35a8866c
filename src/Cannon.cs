/*
 * Spawns bullets from this object's position in one of several patterns on a self-rescheduling
 * timer. triggerOn schedules Fire after startDelay, and Fire chooses a pattern from
 * mBulletPattern, then schedules itself again every rateOfFire seconds while isTriggerOn stays
 * set. Every ordinary shot is built by getBullet, which sets position, sprite, damage, scale,
 * parent, sound and color; cluster shots use getClusterBullet instead. upgrade and
 * applyFirePattern change numberOfBullets and rateOfFire between volleys. The laser pattern spawns
 * one bullet on the first Fire and only repositions it on later ones, and OnDestroy hides it.
 */
using UnityEngine;

public class Cannon : MonoBehaviour {
	public PlayerBullet bulletPrefab;
	public ClusterBullet clusterPrefab;

	public Constant.Bullet_Pattern mBulletPattern = Constant.Bullet_Pattern.FOLLOW;
	
	/// <summary>
	/// Decides the target tags in followFire and the cluster's z rotation (180 when true, 0
	/// otherwise). isPlayerBullet separately controls damage, collider size and sound.
	/// </summary>
	public bool isFiredByPlayer = true;
	/// <summary>
	/// If set in the inspector, Start begins firing. Fire reads it after each volley to decide
	/// whether to schedule the next one.
	/// </summary>
	public bool isTriggerOn = false;

	/// <summary>
	/// Only matters when isPlayerBullet is set, in which case it gives a fixed damage of 20 instead
	/// of the upgraded attack.
	/// </summary>
	public bool isFiredByPlayerClones;

	public Constant.BulletSprite BulletSprite;

	/// <summary>
	/// Seconds between Fire calls. It is read at each reschedule, so a change takes effect from the
	/// next volley.
	/// </summary>
	public float rateOfFire = 0.25f;
	/// <summary>
	/// Degrees. spiralFire and waveFire change it on every volley, and circularFire only uses it
	/// for a single bullet.
	/// </summary>
	public float angleOfFire = 90;
	public int numberOfBullets = 2;
	public float bulletSpeed = 10;
	public float spiralOrWaveRotationSpeed = 10;
	/// <summary>
	/// waveCurrentCount must exceed this before the wave turns, so the direction flips every
	/// waveMagnitude+1 volleys (11 with the default 10).
	/// </summary>
	public int waveMagnitude = 10;
	public float startDelay = 1;
	public float followShotTolerance = 2.0f;

	/// <summary>
	/// These three values, with bulletSpeed, are packed into the ClusterDTO in startClusterFire.
	/// </summary>
	public float clusterExplosionTime = 1;
	public int clusterItemCount = 6;
	public float clusterItemSpeed = 5;
	PlayerBullet clusterInstance;

	/// <summary>
	/// Starts at 1, and upgrade raises it to at most bulletCountUpgradeMax. applyFirePattern
	/// multiplies its base bullet counts by it.
	/// </summary>
	private int bulletCountUpgradeMultiplier = 1;
	private int bulletCountUpgradeMax = 3;
	
	public float BulletScaleX = 1;
	public float BulletScaleY = 1;
	public float BulletScaleZ = 1;
	
	/// <summary>
	/// Total spread in degrees for circularFire, centred on 90.
	/// </summary>
	public float CircularArcAngle = 60;

	public bool isPlayerBullet;

	public Constant.Sounds FireSound = Constant.Sounds.FIRE1;


	/// <summary>
	/// Invoke always defers Fire, so the pool below is created before the first spawn even when
	/// triggerOn runs first.
	/// </summary>
	void Start() {
		if(isTriggerOn) {
			triggerOn ();
		}
		
		ObjectPool.CreatePool<PlayerBullet>(bulletPrefab);

		// Pure black (alpha is not checked) counts as unset, and the prefab sprite's color is used
		// instead.
		if (bulletColor.b == 0 && bulletColor.r == 0 && bulletColor.g == 0) {
			bulletColor = bulletPrefab.GetComponent<tk2dSprite>().color;
		}
	}

	/// <summary>
	/// True while a Fire call is pending, so repeated triggerOn calls cannot start parallel chains
	/// that would multiply the fire rate.
	/// </summary>
	bool isFiring;
	public void triggerOn() {
		isTriggerOn = true;
		if (isFiring == false) {
			isFiring = true;
			Invoke ("Fire", startDelay);
		}
	}

	/// <summary>
	/// Only clears the flag. A Fire call already pending still fires one more volley and then ends
	/// the chain.
	/// </summary>
	public void triggerOff() {
		isTriggerOn = false;
	}
	
	int waveCurrentCount = 0;
	/// <summary>
	/// Either 1 or -1. It sets the sign of the angle step in waveFire.
	/// </summary>
	float waveOffset = 1;
	public float occilationMagnitude = 80;
	void Fire() {
		if (this.gameObject.activeSelf == false) {
			// The chain ends here, so a later triggerOn starts it again.
			isFiring = false;
			return;
		}
		
		switch (mBulletPattern) {
			case Constant.Bullet_Pattern.STRAIGHT:
				straightFire ();
				break;
			case Constant.Bullet_Pattern.CIRCULAR:
				circularFire();
				break;
			case Constant.Bullet_Pattern.FOLLOW:
				followFire ();
				break;
			case Constant.Bullet_Pattern.SPIRAL:
				spiralFire ();
				break;
			case Constant.Bullet_Pattern.WAVE:
				waveFire();
				break;
			case Constant.Bullet_Pattern.CLUSTER:
				startClusterFire();
				break;
			case Constant.Bullet_Pattern.LASER:
				fireLaser();
				break;
			case Constant.Bullet_Pattern.OCCILATING:
				OccilatingFire();
				break;
		}
		// rateOfFire is read here, not cached, so changes from applyFirePattern apply at once.
		if(isTriggerOn) {
			Invoke ("Fire", rateOfFire);
		} else {
			isFiring = false;
		}
	}

	/// <summary>
	/// Same layouts as straightFire, but the one- and two-bullet cases attach a BulletOccilation.
	/// With two bullets the magnitudes have opposite signs, so the shots swing as mirror images.
	/// </summary>
	private void OccilatingFire() {
		float offset = 15;
		Vector3 posVect = this.gameObject.transform.position;
		if(numberOfBullets == 1) {
			PlayerBullet bulletTemp = getBullet (posVect);
			BulletOccilation bo = bulletTemp.gameObject.GetComponent<BulletOccilation>();
			// A pooled bullet may still carry the component from an earlier spawn. It is then
			// stopped and restarted rather than added a second time.
			if(bo == null) {
				bo = bulletTemp.gameObject.AddComponent<BulletOccilation>();
			} else {
				iTween.Stop (bo.gameObject);
				bo.Start ();
			}
			bo.magnitude = occilationMagnitude;
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
		} else if (numberOfBullets == 2) {
			posVect.x = posVect.x+offset/2;
			PlayerBullet bulletTemp = getBullet (posVect);

			BulletOccilation bo = bulletTemp.gameObject.GetComponent<BulletOccilation>();
			if(bo == null) {
				bo = bulletTemp.gameObject.AddComponent<BulletOccilation>();
			} else {
				iTween.Stop (bo.gameObject);
				bo.Start ();
			}
			bo.magnitude = occilationMagnitude;
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
			
			posVect = this.gameObject.transform.position;
			posVect.x = posVect.x-offset/2;
			bulletTemp = getBullet(posVect);
			bo = bulletTemp.gameObject.GetComponent<BulletOccilation>();
			if(bo == null) {
				bo = bulletTemp.gameObject.AddComponent<BulletOccilation>();
			} else {
				iTween.Stop (bo.gameObject);
				bo.Start ();
			}
			bo.magnitude = -occilationMagnitude;
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
		} else if(numberOfBullets == 3) {
			// Three bullets sit at x offsets 0, +30 and -30.
			PlayerBullet bulletTemp = getBullet (posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
			posVect.x = posVect.x+offset*2;
			bulletTemp = getBullet (posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
			
			posVect = this.gameObject.transform.position;
			posVect.x = posVect.x-offset*2;
			bulletTemp = getBullet(posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
		} else if (numberOfBullets == 4) {
			posVect.x = posVect.x+offset/2;
			PlayerBullet bulletTemp = getBullet (posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
			posVect.x = posVect.x+offset;
			bulletTemp = getBullet (posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
			
			posVect = this.gameObject.transform.position;
			posVect.x = posVect.x-offset/2;
			bulletTemp = getBullet(posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
			posVect.x = posVect.x-offset;
			bulletTemp = getBullet(posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
		} else if (numberOfBullets == 5) {
			PlayerBullet bulletTemp = getBullet (posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
			posVect.x = posVect.x+offset;
			bulletTemp = getBullet (posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
			posVect.x = posVect.x+offset;
			bulletTemp = getBullet (posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
			
			posVect = this.gameObject.transform.position;
			posVect.x = posVect.x-offset;
			bulletTemp = getBullet(posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
			posVect.x = posVect.x-offset;
			bulletTemp = getBullet(posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
		} else {
			// Counts of 6 or more. Half go rightward from the centre and the rest leftward from
			// one step out. For example, 6 gives x offsets 0, 15, 30 and -15, -30, -45. A count of
			// 0 or less fires nothing.
			for(int i = 0; i < numberOfBullets/2; i++) {
				PlayerBullet bulletTemp = getBullet (posVect);
				bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
				posVect.x = posVect.x+offset;
			}
			
			posVect = this.gameObject.transform.position;
			for(int i = numberOfBullets/2; i <= numberOfBullets-1; i++) {
				posVect.x = posVect.x-offset;
				PlayerBullet bulletTemp = getBullet(posVect);
				bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
			}
		}


	}

	public	Color bulletColor;

	public Vector3 PositionOffSet;
	public bool isRootBullet;

	public PlayerBullet laserInstace;

	bool isFiringLaser;
	/// <summary>
	/// The first call spawns and sets up the laser. Every later call only moves it, rotates it and
	/// shows or hides it, so one laser bullet lasts for the cannon's lifetime. The parent transform
	/// is read here, so a cannon using this pattern needs a parent.
	/// </summary>
	void fireLaser () {
		if(!isFiringLaser) {
			Vector3 spawnPos = this.gameObject.transform.position;
			laserInstace = getBullet (spawnPos);
			laserInstace.isLaser = true;
			var bossScript = this.gameObject.transform.parent.GetComponent<BossScript>();
			if(bossScript != null) {	
				bossScript.Laser = laserInstace.gameObject;
			}

			laserInstace.GetComponent<tk2dSprite>().scale = new Vector3(1,1,1);
			// A y scale of -1 flips the laser for non-player cannons.
			laserInstace.transform.localScale = new Vector3(BulletScaleX,(isPlayerBullet ? 1 : -1),1);
			laserInstace.setAngleAndShootLaser(0);
			isFiringLaser = true;
		} else {
			// Placed 5 units left of the cannon plus PositionOffSet, at z -15. Its active state
			// follows the trigger, so triggerOff hides the laser on the next Fire.
			Vector3 setPos = new Vector3((this.gameObject.transform.position.x - 5)+PositionOffSet.x,this.gameObject.transform.position.y+PositionOffSet.y,-15);
			laserInstace.transform.localPosition =setPos;
			laserInstace.transform.localEulerAngles = this.gameObject.transform.localEulerAngles;
			laserInstace.gameObject.SetActive (isTriggerOn);
		}
	}

	/// <summary>
	/// Bullets are spaced 15 units apart along x and all fly at angleOfFire. For two bullets the x
	/// offsets are ±7.5, and for five they are 0, ±15 and ±30.
	/// </summary>
	void straightFire () {
		float offset = 15;
		Vector3 posVect = this.gameObject.transform.position;
		
		if(numberOfBullets == 1) {
			PlayerBullet bulletTemp = getBullet (posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
		} else if (numberOfBullets == 2) {
			posVect.x = posVect.x+offset/2;
			PlayerBullet bulletTemp = getBullet (posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
			
			posVect = this.gameObject.transform.position;
			posVect.x = posVect.x-offset/2;
			bulletTemp = getBullet(posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
		} else if(numberOfBullets == 3) {
			PlayerBullet bulletTemp = getBullet (posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
			posVect.x = posVect.x+offset*2;
			bulletTemp = getBullet (posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
			
			posVect = this.gameObject.transform.position;
			posVect.x = posVect.x-offset*2;
			bulletTemp = getBullet(posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
		} else if (numberOfBullets == 4) {
			posVect.x = posVect.x+offset/2;
			PlayerBullet bulletTemp = getBullet (posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
			posVect.x = posVect.x+offset;
			bulletTemp = getBullet (posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
			
			posVect = this.gameObject.transform.position;
			posVect.x = posVect.x-offset/2;
			bulletTemp = getBullet(posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
			posVect.x = posVect.x-offset;
			bulletTemp = getBullet(posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
		} else if (numberOfBullets == 5) {
			PlayerBullet bulletTemp = getBullet (posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
			posVect.x = posVect.x+offset;
			bulletTemp = getBullet (posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
			posVect.x = posVect.x+offset;
			bulletTemp = getBullet (posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
			
			posVect = this.gameObject.transform.position;
			posVect.x = posVect.x-offset;
			bulletTemp = getBullet(posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
			posVect.x = posVect.x-offset;
			bulletTemp = getBullet(posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
		} else {
			for(int i = 0; i < numberOfBullets/2; i++) {
				PlayerBullet bulletTemp = getBullet (posVect);
				bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
				posVect.x = posVect.x+offset;
			}
			
			posVect = this.gameObject.transform.position;
			for(int i = numberOfBullets/2; i <= numberOfBullets-1; i++) {
				posVect.x = posVect.x-offset;
				PlayerBullet bulletTemp = getBullet(posVect);
				bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
			}
		}
	}
	
	/// <summary>
	/// Turns the whole fan by spiralOrWaveRotationSpeed and then spreads numberOfBullets evenly
	/// over 360°. For example, with 3 bullets, angle 90 and speed 10, the angle becomes 100 and
	/// shots go at 100, 220 and 340.
	/// </summary>
	void spiralFire () {
		angleOfFire = (angleOfFire+spiralOrWaveRotationSpeed)%360;
		
		float divisor = numberOfBullets;
		float angleEachBullet = 360/divisor;
		for(int i = 0; i < divisor; i++) {
			PlayerBullet bulletTemp = getBullet (this.gameObject.transform.position);
			bulletTemp.setAngleAndShoot(bulletSpeed, i*angleEachBullet+angleOfFire);
		}
	}

	/// <summary>
	/// All bullets share one angle, which moves by spiralOrWaveRotationSpeed in the direction set
	/// by waveOffset. For example, from 75 with speed 10 the angle becomes 85, 95 and so on until
	/// the count passes waveMagnitude.
	/// </summary>
	void waveFire () {
		angleOfFire = (angleOfFire+(spiralOrWaveRotationSpeed*waveOffset))%360;

		float offset = 15;
		if (numberOfBullets == 1) {
			offset = 0;
		} else {
			offset = 15;
		}
		Vector3 posVect = this.gameObject.transform.position;
		
		if(numberOfBullets == 1) {
			PlayerBullet bulletTemp = getBullet (posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
		} else if (numberOfBullets == 2) {
			posVect.x = posVect.x+offset/2;
			PlayerBullet bulletTemp = getBullet (posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
			
			posVect.x = posVect.x-offset;
			bulletTemp = getBullet(posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
		} else if(numberOfBullets == 3) {
			PlayerBullet bulletTemp = getBullet (posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
			posVect.x = posVect.x+offset;
			bulletTemp = getBullet (posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
			
			posVect.x = posVect.x-offset*2;
			bulletTemp = getBullet(posVect);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
		} else {
			for(int i = 0; i < numberOfBullets/2; i++) {
				PlayerBullet bulletTemp = getBullet (posVect);
				bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
				posVect.x = posVect.x+offset;
			}
			
			posVect = this.gameObject.transform.position;
			for(int i = numberOfBullets/2; i <= numberOfBullets-1; i++) {
				posVect.x = posVect.x-offset;
				PlayerBullet bulletTemp = getBullet(posVect);
				bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
			}
		}

		waveCurrentCount ++;
		if(waveCurrentCount > waveMagnitude) {
			waveCurrentCount = 0;
			waveOffset = waveOffset * -1;
		}
	}

	/// <summary>
	/// Restarts the wave cycle going in the positive direction. angleOfFire keeps its current
	/// value.
	/// </summary>
	public void resetWaveCurrentCount() {
		waveCurrentCount = 0;
		if(waveOffset < 0) {
			waveOffset = waveOffset * -1;
		}
	}

	void circularFire () {
		if (numberOfBullets == 1) {
			PlayerBullet bulletTemp = getBullet (this.gameObject.transform.position);
			bulletTemp.setAngleAndShoot(bulletSpeed, angleOfFire);
		} else {
			float divisor = numberOfBullets;
			// For example, 5 bullets over 60° gives steps of 15 and angles 60, 75, 90, 105 and
			// 120. The single-bullet case above avoids dividing by zero.
			float angleEachBullet = CircularArcAngle/(divisor-1);
			for(int i = 0; i < divisor; i++) {
				PlayerBullet bulletTemp = getBullet (this.gameObject.transform.position);
			bulletTemp.setAngleAndShoot(bulletSpeed, i*angleEachBullet+90-(CircularArcAngle/2));
			}
		}
	}

	/// <summary>
	/// One target is looked up per volley and shared by every bullet in it. Three bullets spawn at
	/// x offsets 0 and ±15, two at ±15, and any other count fires a single shot.
	/// </summary>
	void followFire () {
		GameObject toFollow;
		
		if (isFiredByPlayer) {
			toFollow = GameObject.FindGameObjectWithTag ("enemy");
			// When no object is tagged "enemy", one tagged "BossPart" is followed. With no target
			// at all (nor a "Player" below) the shots fly straight up.
			if(toFollow == null) {
				toFollow = GameObject.FindGameObjectWithTag ("BossPart");
			}
		} else {
			toFollow = GameObject.FindGameObjectWithTag (Constant.TAG_PLAYER);
		}
		
		if(numberOfBullets == 3) {
			Vector3 posVect = this.gameObject.transform.position;
			PlayerBullet bulletTemp = getBullet (posVect);
			bulletTemp.startFollowShot (toFollow, bulletSpeed, followShotTolerance);
			posVect.x = posVect.x+15;
			bulletTemp = getBullet (posVect);
			bulletTemp.startFollowShot (toFollow, bulletSpeed, followShotTolerance);
			
			posVect = this.gameObject.transform.position;
			posVect.x = posVect.x-15;
			bulletTemp = getBullet(posVect);
			bulletTemp.startFollowShot (toFollow, bulletSpeed, followShotTolerance);
		} else if(numberOfBullets == 2) {
			Vector3 posVect = this.gameObject.transform.position;
			posVect.x = posVect.x+15;
			PlayerBullet bulletTemp = getBullet (posVect);
			bulletTemp.startFollowShot (toFollow, bulletSpeed, followShotTolerance);
			
			posVect = this.gameObject.transform.position;
			posVect.x = posVect.x-15;
			bulletTemp = getBullet(posVect);
			bulletTemp.startFollowShot (toFollow, bulletSpeed, followShotTolerance);
		} else{
			PlayerBullet bulletTemp = getBullet (this.gameObject.transform.position);
			bulletTemp.startFollowShot (toFollow, bulletSpeed, followShotTolerance);
		}
	}

	/// <summary>
	/// Spawns two parallel shots, 10 units left and 5 units right of the cannon.
	/// </summary>
	void straightDoubleFire () {
		Vector3 posVect = this.gameObject.transform.position;
		
		PlayerBullet bulletTemp = getBullet (new Vector3(posVect.x-10, posVect.y, posVect.z));
		bulletTemp.setAngleAndShoot (bulletSpeed, angleOfFire);

		bulletTemp = getBullet (new Vector3(posVect.x+5, posVect.y, posVect.z));
		bulletTemp.setAngleAndShoot (bulletSpeed, angleOfFire);
		
	}

	/// <summary>
	/// Rotated to face down for the player (z 180) or left at 0. The speed is passed negated, and
	/// the cluster splits according to the DTO's time and item count.
	/// </summary>
	void startClusterFire () {
		Vector3 posVect = this.gameObject.transform.position;
		ClusterBullet temp = getClusterBullet (posVect);

		Vector3 oldRot = temp.transform.eulerAngles;
		temp.transform.eulerAngles = new Vector3(oldRot.x, oldRot.y, (isFiredByPlayer) ? 180 : 0);
		ClusterDTO mDTO = new ClusterDTO(clusterExplosionTime, -bulletSpeed, clusterItemSpeed, clusterItemCount);
		temp.setAngleAndShoot(mDTO);
	}

	/// <summary>
	/// Every non-cluster shot goes through here. It applies PositionOffSet, pulls the bullet 100
	/// units toward the camera in z, and resets the pooled bullet's state before returning it.
	/// </summary>
	PlayerBullet getBullet(Vector3 posVect) {
		posVect = posVect + new Vector3(PositionOffSet.x, PositionOffSet.y, -100);
		PlayerBullet temp = ObjectPool.Spawn <PlayerBullet>(bulletPrefab, posVect);
		temp.SpriteId = Constant.getBulletSpriteId (BulletSprite);

		temp.isPlayerBullet = isPlayerBullet;
		if (isPlayerBullet) {
			if(isFiredByPlayerClones) {
				// Player damage is a third of the upgraded attack, clone shots deal 20, and enemy
				// shots deal 5. The collider cast assumes the prefab uses a BoxCollider.
				temp.DAMAGE = 20;
			} else {
				temp.DAMAGE = PreferenceManager.getUpgradedAttack()/3f;
			}
			BoxCollider bc = (BoxCollider) temp.collider;
			bc.size = new Vector3(20,42,100);
		} else {
			temp.DAMAGE = 5;
		}

		temp.transform.localScale = new Vector3 (BulletScaleX, BulletScaleY, BulletScaleZ);

		// Bullets are moved under the shared bullet parent when it exists, unless this cannon is
		// marked as a root cannon.
		if(!isRootBullet && PlayerControlScript.bulletParent != null) {
			temp.transform.parent = PlayerControlScript.bulletParent;
		}

		// The sound plays once per bullet, so a five-bullet volley plays it five times.
		if (isPlayerBullet) {
			Constant.getSoundManager().playSound (Constant.Sounds.FIRE2);
		} else {
			Constant.getSoundManager().playSound (Constant.Sounds.FIRE3);
		}

		temp.GetComponent<tk2dSprite>().color = bulletColor;
		// Removes a BulletOccilation left on a reused bullet by the oscillating pattern, so other
		// patterns fly straight.
		if (mBulletPattern != Constant.Bullet_Pattern.OCCILATING) {
			BulletOccilation bo = temp.gameObject.GetComponent<BulletOccilation>();
			if(bo != null) {
				Destroy (bo);
			}
		}
		temp.isCoin = false;
		return temp;
	}

	/// <summary>
	/// Unlike getBullet, this sets no offset, damage, color, parent or sound.
	/// </summary>
	ClusterBullet getClusterBullet(Vector3 posVect) {
		ClusterBullet temp = ObjectPool.Spawn <ClusterBullet>(clusterPrefab, posVect);	
		temp.isPlayerBullet = isPlayerBullet;

		temp.transform.localScale = new Vector3 (BulletScaleX, BulletScaleY, BulletScaleZ);
		return temp;
	}

	/// <summary>
	/// ATTACK changes nothing here. BULLET rescales the count by the new multiplier: 2 bullets at
	/// multiplier 1 become (2/1)*2 = 4, then (4/2)*3 = 6, and further pickups are ignored. Integer
	/// division truncates, so 3 bullets at multiplier 2 become (3/2)*3 = 3.
	/// </summary>
	public void upgrade(DTO.Pickup mUpgrade) {
		switch (mUpgrade.mType) {
			case Constant.PICK_UP.ATTACK:
			break;
			
			case Constant.PICK_UP.BULLET:
			if(bulletCountUpgradeMultiplier < bulletCountUpgradeMax) {
				numberOfBullets = (numberOfBullets/bulletCountUpgradeMultiplier) * (++bulletCountUpgradeMultiplier);
			}
			break;

		}
	}

	/// <summary>
	/// Sets base counts scaled by the upgrade multiplier, together with fire rates. CLUSTER, LASER
	/// and OCCILATING keep the current count and rate. Only STRAIGHT and WAVE reset angleOfFire.
	/// </summary>
	public void applyFirePattern(Constant.Bullet_Pattern mPattern) {
		mBulletPattern = mPattern;
		switch (mBulletPattern) {
		case Constant.Bullet_Pattern.STRAIGHT:
			numberOfBullets = 2 * bulletCountUpgradeMultiplier;
			angleOfFire = 90;
			rateOfFire = 1f;
			break;
		case Constant.Bullet_Pattern.CIRCULAR:
			numberOfBullets = 10 * bulletCountUpgradeMultiplier;
			rateOfFire = 1f;
			break;
		case Constant.Bullet_Pattern.FOLLOW:
			numberOfBullets = 1;
			rateOfFire = 1f;
			break;
		case Constant.Bullet_Pattern.SPIRAL:
			numberOfBullets = 3 * bulletCountUpgradeMultiplier;
			rateOfFire = .2f;
			break;
		case Constant.Bullet_Pattern.WAVE:
			numberOfBullets = 2 * bulletCountUpgradeMultiplier;
			angleOfFire = 75;
			rateOfFire = .2f;
			break;
		case Constant.Bullet_Pattern.CLUSTER:
			break;
		}
	}

	private GameObject LaserObject;
	public	GameObject getLaserObject() {
		return LaserObject;
	}


	// Ensure no extra laser is present
	void OnDestroy() {
		// The laser is hidden rather than destroyed, and clearing the trigger keeps any pending
		// Fire from rescheduling.
		triggerOff ();
		if (laserInstace != null) {
			laserInstace.gameObject.SetActive(false);
		}
	}
}
