using UnityEngine;
using DTO;

public class CannonForPrefabBullet : MonoBehaviour {
	public PlayerBullet bulletPrefab;
	public ClusterBullet clusterPrefab;
	public Constant.Bullet_Pattern mBulletPattern = Constant.Bullet_Pattern.FOLLOW;
	public bool isTriggerOn = false;
	private PlayerBullet clusterInstance;
	public bool isFiredByPlayer = true;
	
	// bullet configs
	public bool isPlayerBullet = false;
	private bool isFiringLaser = false;
	public PlayerBullet laserInstace;
	public float rateOfFire=0.25f;
	public float angleOfFire=90f;
	public int numberOfBullets=2;
	public float bulletSpeed=10f;
	public float spiralOrWaveRotationSpeed=10f;
	public int waveMagnitude=10;
	public float startDelay=1f;
	public float followShotTolerance=2f;
	public float clusterExplosionTime=1f;
	public int clusterItemCount=6;
	public float clusterItemSpeed=5f;
	public Vector3 PositionOffSet;
	// private variables
	private float waveOffset=1f;
	private GameObject LaserObject; 
	private bool isFiring=false;
	private int waveCurrentCount=0;
	private int bulletCountUpgradeMultiplier=1;
	private int bulletCountUpgradeMax=3;
	public float BulletScaleX = 1;
	public float BulletScaleY = 1;
	// sound configs
	public Constant.Sounds FireSound = Constant.Sounds.FIRE1;
	public float BulletScaleZ =1;
	// Use this for initialization

	void Start () {
		
		// triggerOn only schedules Fire after startDelay, so the pool below exists before the
		// first spawn.
		if ( isTriggerOn)
			triggerOn();
		ObjectPool.CreatePool<PlayerBullet>(bulletPrefab);
	}
	/**
	 * Trigger on the firing
	 */
	public void triggerOn()
	{
		isTriggerOn = true;
		// Only one Invoke chain may run at a time; a second triggerOn while firing would otherwise
		// double the fire rate.
		if(!isFiring)
		{
			isFiring=true;
			Invoke("Fire",startDelay);
		}
	}
	/**
	 * Trigger off the firing
	 */
	public void triggerOff()
	{
		isTriggerOn=false;
	}
	/**
	 *This function is time independent. If trigger is on it fires with rate of firing.
	 * 
	 */
	private void Fire()
	{
		if(!gameObject.activeSelf)
		{
			// The chain ends here, so a later triggerOn starts it again.
			isFiring = false;
			return;
		}
		switch(mBulletPattern)
		{
		case Constant.Bullet_Pattern.STRAIGHT:
			straightFire();
			break;
		case Constant.Bullet_Pattern.CIRCULAR:
			circularFire();
			break;
		case Constant.Bullet_Pattern.FOLLOW:
			followFire();
			break;
		case Constant.Bullet_Pattern.SPIRAL:
			spiralFire();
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
		}
		// Fire reschedules itself, so triggerOff takes effect at the next tick. Clearing isFiring
		// lets a later triggerOn start a new chain.
		if(isTriggerOn)
		Invoke("Fire",rateOfFire);
		else isFiring =false;
	}
	/**
	 *This function instantiate the laser, if it is not instantiated yet.
	 **/
	private void fireLaser()
	{

				// The laser is spawned once and kept. Later ticks only move it with the cannon and
				// show or hide it with the trigger.
				if(!isFiringLaser)
				{
						Vector3 pos = gameObject.transform.position;
						laserInstace = getBullet(pos);
						laserInstace.isLaser=true;
						// for boss
						BossScript mBossScript = gameObject.transform.parent.GetComponent<BossScript>();
			
						if (mBossScript != null)
							mBossScript.Laser = laserInstace.gameObject;
				
						laserInstace.GetComponent<tk2dSprite>().scale = new Vector3(1.0f,1.0f,1.0f);
						// A negative y scale mirrors the laser for non-player cannons.
						laserInstace.transform.localScale = new Vector3(BulletScaleX,isPlayerBullet?1:-1,1);
						laserInstace.setAngleAndShootLaser(0);
						isFiringLaser=true;
				}
				else
				{
						Vector3 pos = new Vector3(gameObject.transform.position.x-5+PositionOffSet.x , gameObject.transform.position.y +PositionOffSet.y , -15);
						laserInstace.transform.localPosition = pos;
						laserInstace.transform.localEulerAngles = gameObject.transform.localEulerAngles;
						laserInstace.gameObject.SetActive(isTriggerOn);
			
				}

	}
	
	/**
	 * This function instantiate the bullets and assign the initial velocity to bullets.
	 * Bullets are fired in the direction of angleOfFire
	 */
	private void straightFire()
	{
		float diff = 15; 
		Vector3 pos = gameObject.transform.position;
		
		if(numberOfBullets == 1)
		{
			PlayerBullet mBullet = getBullet(pos);
			mBullet.setAngleAndShoot(bulletSpeed,angleOfFire);
		}
		else if(numberOfBullets == 2)
		{
			// Even counts straddle the centre at ±7.5 so the pair stays symmetric.
			pos.x+=7.5f;
			PlayerBullet mBullet = getBullet(pos);
			mBullet.setAngleAndShoot(bulletSpeed,angleOfFire);
			pos=gameObject.transform.position;
			pos.x-=7.5f;
			mBullet = getBullet(pos);
			mBullet.setAngleAndShoot(bulletSpeed,angleOfFire);
		}
		else if(numberOfBullets == 3)
		{
			PlayerBullet mBullet = getBullet(pos);
			mBullet.setAngleAndShoot(bulletSpeed,angleOfFire);
			pos.x+=15;
			mBullet = getBullet(pos);
			mBullet.setAngleAndShoot(bulletSpeed,angleOfFire);
			pos=gameObject.transform.position;
			pos.x-=15;
			mBullet = getBullet(pos);
			mBullet.setAngleAndShoot(bulletSpeed,angleOfFire);
		}
		else if(numberOfBullets == 4)
		{
			pos.x+=7.5f;
			PlayerBullet mBullet = getBullet(pos);
			mBullet.setAngleAndShoot(bulletSpeed,angleOfFire);
			pos.x+=15;
			mBullet = getBullet(pos);
			mBullet.setAngleAndShoot(bulletSpeed,angleOfFire);
			pos=gameObject.transform.position;
			pos.x-=7.5f;
			mBullet = getBullet(pos);
			mBullet.setAngleAndShoot(bulletSpeed,angleOfFire);
			pos.x-=15;
			mBullet = getBullet(pos);
			mBullet.setAngleAndShoot(bulletSpeed,angleOfFire);
		}
		else if(numberOfBullets == 5)
		{
			PlayerBullet mBullet = getBullet(pos);
			mBullet.setAngleAndShoot(bulletSpeed,angleOfFire);
			pos.x+=15;
			mBullet = getBullet(pos);
			mBullet.setAngleAndShoot(bulletSpeed,angleOfFire);
			pos.x+=15;
			mBullet = getBullet(pos);
			mBullet.setAngleAndShoot(bulletSpeed,angleOfFire);
			pos=gameObject.transform.position;
			pos.x-=15;
			mBullet = getBullet(pos);
			mBullet.setAngleAndShoot(bulletSpeed,angleOfFire);
			pos.x-=15;
			mBullet = getBullet(pos);
			mBullet.setAngleAndShoot(bulletSpeed,angleOfFire);
		}
		else
		{
			// Counts of 0 or above 5 use the same centre-outward layout as waveFire, 15 units
			// apart.
			for(int i=0;i<numberOfBullets/2;i++)
			{		
				PlayerBullet mBullet = getBullet(pos);
				mBullet.setAngleAndShoot(bulletSpeed,angleOfFire);
				pos.x+=diff;
			}
			pos=gameObject.transform.position;
			for(int i=numberOfBullets/2;i<=numberOfBullets-1;i++)
			{		
				pos.x-=diff;
				PlayerBullet mBullet = getBullet(pos);
				mBullet.setAngleAndShoot(bulletSpeed,angleOfFire);
			}
		}
	}
	/**
	 ** This function instantiate the bullets and assign the initial velocity to bullets.
	 * Bullet fits uniformly in 360 degrees.
	 */
	private void spiralFire()
	{
		// The whole ring advances by spiralOrWaveRotationSpeed each shot, wrapped into 0..360.
		angleOfFire = (angleOfFire+spiralOrWaveRotationSpeed)%360;
		float bulletCount = numberOfBullets;
		// bulletCount is a float, so the division keeps fractions. Example: 7 bullets are about 51.43
		// degrees apart.
		float offset = 360/bulletCount;
		for(int i=0;i<bulletCount;i++)
		{
			PlayerBullet mBullet = getBullet(gameObject.transform.position);
			mBullet.setAngleAndShoot(bulletSpeed,(i*offset)+angleOfFire);
		}
	}
	/**
	 * This function instantiate the bullets and assign the initial velocity to bullets.
	 * Bullets are fired in the direction of angleOfFire. negative waveMagnitude reverts back the previous 
	 * direction.
	 */
	private void waveFire()
	{
		angleOfFire = (angleOfFire+spiralOrWaveRotationSpeed*waveOffset)%360;
		float diff = 15 ; 
		// With one bullet the first loop runs zero times, so the single bullet sits at the centre.
		if(numberOfBullets == 1)
			diff=0;
		else
			diff = 15; 
		Vector3 pos = gameObject.transform.position;
		
		// The first half starts at the centre and steps +x, and the second half starts one step
		// left. Example with 4 bullets: x offsets 0, +15, -15, -30.
		for(int i=0;i<numberOfBullets/2;i++)
		{		
			PlayerBullet mBullet = getBullet(pos);
			mBullet.setAngleAndShoot(bulletSpeed,angleOfFire);
			pos.x+=diff;
		}
		pos=gameObject.transform.position;
		for(int i=numberOfBullets/2;i<=numberOfBullets-1;i++)
		{		
			pos.x-=diff;
			PlayerBullet mBullet = getBullet(pos);
			mBullet.setAngleAndShoot(bulletSpeed,angleOfFire);
		}
		
		// wave management
		if(++waveCurrentCount>waveMagnitude)
		{
			waveCurrentCount=0;
			// The sign flips after waveMagnitude + 1 shots, which reverses the sweep. With
			// waveMagnitude 10, eleven shots turn one way, then eleven the other.
			waveOffset = waveOffset*-1;
		}
	}
	/**
	 * This function instantiate the bullets and assign the initial velocity to bullets.
	 * Bullets are fired 360 degress with equal spawn in each angle
	 */
	private void circularFire()
	{
		float bulletCount = numberOfBullets;
		float offset = 360/bulletCount;
		for(int i=0;i<bulletCount;i++)
		{
			PlayerBullet mBullet = getBullet(gameObject.transform.position);
			mBullet.setAngleAndShoot(bulletSpeed,(i*offset));
		}
	}
	/**
	 * This function instantiate the bullets and assign the initial velocity to bullets.
	 * Bullets are fired in the direction of Player.
	 */
	private void followFire()
	{
		GameObject player;
		if(isFiredByPlayer)
			{
			// The first object found with the tag is targeted. BossPart is only used when no
			// "enemy" object exists; with neither (or no "Player" below) the shots fly straight up.
			player = GameObject.FindGameObjectWithTag("enemy");
				// for boss - as we need to hit part of boss, we need to hardcode it
					if(player == null){
							player = GameObject.FindGameObjectWithTag("BossPart");
						}
			}
		else player = GameObject.FindGameObjectWithTag(Constant.TAG_PLAYER);
		if(numberOfBullets == 3)
		{
			Vector3 pos = gameObject.transform.position;
			PlayerBullet mBullet = getBullet(pos);
			mBullet.startFollowShot(player, bulletSpeed,followShotTolerance);
			pos.x+=15;
			mBullet = getBullet(pos);
			mBullet.startFollowShot(player, bulletSpeed,followShotTolerance);
			pos=gameObject.transform.position;
			pos.x-=15;
			mBullet = getBullet(pos);
			mBullet.startFollowShot(player, bulletSpeed,followShotTolerance);
		}
		else if(numberOfBullets == 2)
		{
			Vector3 pos = gameObject.transform.position;
			pos.x+=15;
			PlayerBullet mBullet = getBullet(pos);
			mBullet.startFollowShot(player, bulletSpeed,followShotTolerance);
			pos=gameObject.transform.position;
			pos.x-=15;
			mBullet = getBullet(pos);
			mBullet.startFollowShot(player, bulletSpeed,followShotTolerance);
		}
		else
		{
			PlayerBullet mBullet = getBullet(gameObject.transform.position);	
			mBullet.startFollowShot(player, bulletSpeed ,followShotTolerance);
		}
	}
	/**
	 * This function instantiate the two bullets and assign the initial velocity to bullets.
	 * Bullets are fired in the direction of angleOfFire
	 */
	private void straightDoubleFire()
	{
		Vector3 posVect = gameObject.transform.position;
		PlayerBullet mBullet = getBullet(new Vector3(posVect.x-10f,posVect.y,posVect.z));
		mBullet.setAngleAndShoot(bulletSpeed,angleOfFire);
		mBullet = getBullet(new Vector3(posVect.x+5,posVect.y,posVect.z));
		mBullet.setAngleAndShoot(bulletSpeed,angleOfFire);
	}
	/**
	 * Instantiate the cluster bullet.
	 */
	private void startClusterFire()
	{
		Vector3 posVect = gameObject.transform.position;
		ClusterBullet cluster = getClusterBullet(posVect);
		Vector3 temp=cluster.transform.eulerAngles;
		// Player clusters are turned 180 degrees about z and launched with the negated bullet
		// speed.
		cluster.transform.eulerAngles= new Vector3(temp.x,temp.y,isFiredByPlayer?180:0);
		ClusterDTO mClusterDTO = new ClusterDTO(clusterExplosionTime,-bulletSpeed,clusterItemSpeed,clusterItemCount);
		cluster.setAngleAndShoot(mClusterDTO);
	}  
			
	/**
	 * This function spawns one single player bullet and returns the instance.
	 */
	private PlayerBullet getBullet(Vector3 posVect)
	{
		// Every spawn is shifted by PositionOffSet and moved -100 on z.
		posVect +=new Vector3(PositionOffSet.x,PositionOffSet.y,-100);
		PlayerBullet bullet = ObjectPool.Spawn<PlayerBullet>(bulletPrefab,posVect);
		bullet.isPlayerBullet = isPlayerBullet;
		if(isPlayerBullet)
		{
			bullet.DAMAGE = PreferenceManager.getUpgradedAttack();
				(bullet.GetComponent("BoxCollider") as BoxCollider).size =  new Vector3(20,42,100);
		}
		else
			bullet.DAMAGE = PreferenceManager.getUpgradedAttack() / 2f;
		bullet.transform.localScale = new Vector3(BulletScaleX,BulletScaleY,BulletScaleZ);
		
		// The sound plays once per bullet, so a 5-bullet volley plays it five times.
		if(isPlayerBullet)
			Constant.getSoundManager().playSound(FireSound);
		
		return bullet;
	}
	
	
	private ClusterBullet getClusterBullet(Vector3 posVect)
	{
		ClusterBullet cluster = ObjectPool.Spawn<ClusterBullet>(clusterPrefab,posVect);
		cluster.isPlayerBullet = isPlayerBullet;
		cluster.transform.localScale = new Vector3(BulletScaleX,BulletScaleY,BulletScaleZ);
		return cluster;
	}
	/**
	 * This function is used to upgrade the cores.
	 */
	public void upgrade(Pickup mUpgrade)
	{
		switch(mUpgrade.mType)
		{ 
		case Constant.PICK_UP.SINGLE:
			
			// The multiplier stops at bulletCountUpgradeMax, so at most two SINGLE pickups change
			// the count.
			if(bulletCountUpgradeMultiplier<bulletCountUpgradeMax)
				numberOfBullets= numberOfBullets/bulletCountUpgradeMultiplier*(++bulletCountUpgradeMultiplier);
			break;
		}
	}
	/**
	 * This function is user to change its fire pattern.
	 */
	public void applyFirePattern(Constant.Bullet_Pattern mPattern)
	{
		mBulletPattern=mPattern;
		switch(mBulletPattern)
		{
		case Constant.Bullet_Pattern.STRAIGHT:
			// Counts scale with the multiplier, so earned upgrades carry over when the pattern
			// changes. FOLLOW always resets to one bullet.
			numberOfBullets=2*bulletCountUpgradeMultiplier;
			angleOfFire=90;
			rateOfFire=1;
			break;
		case Constant.Bullet_Pattern.CIRCULAR:
			numberOfBullets=10*bulletCountUpgradeMultiplier;
			rateOfFire=1;
			break;
		case Constant.Bullet_Pattern.FOLLOW:
			numberOfBullets=1;
			rateOfFire=1;
			break;
		case Constant.Bullet_Pattern.SPIRAL:
			numberOfBullets=3*bulletCountUpgradeMultiplier;
			rateOfFire=0.2f;
			break;
		case Constant.Bullet_Pattern.WAVE:
			numberOfBullets=2*bulletCountUpgradeMultiplier;
			angleOfFire=75;
			rateOfFire=0.2f;
			break;
		case Constant.Bullet_Pattern.CLUSTER:
			break;
		}
	}
	
	/**
	 * Laser Objectgetter.
	 */
	public GameObject getLaserObject()
	{
		return LaserObject;
	}
	void OnDestroy()
	{
		triggerOff();
		// The pooled laser is not a child of this cannon, so it would stay visible after the
		// cannon is destroyed.
		if(laserInstace!=null)laserInstace.gameObject.SetActive(false);
	}
}
