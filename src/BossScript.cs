/*
 * Controls a tank boss with nine cannons, switched on and off in a repeating pattern by
 * OnTriggerBoss calls. Start calls startBoss with a false flag, so the tank only enables its
 * collider and keeps its rigidbody awake. A later call with the flag set removes cannons by
 * difficulty, sets the part count and subscribes to TankPartCollision events. Each trigger steps
 * through six states, and at intervals a burst fires every active gun and the laser; the states
 * wait until four more triggers have passed. When destroyed parts bring the count to exactly zero,
 * the explosion plays.
 */
using UnityEngine;
using System.Collections;

public class BossScript : BaseBossScript {

	private const int TOTAL_WAYPOINTS = 6;
	/// <summary>
	/// Serves twice: as the number of triggers a burst lasts, and as the threshold floor at which
	/// CURRENTFIREALLCOUNT resets.
	/// </summary>
	private const int STOP_FIRE_ALL_COUNT = 4;
	private const int FIREALLCOUNT_INIT = 7;
	private const int FIREALLCOUNT_RESET = 4;
	/// <summary>
	/// The number of extra triggers needed before the next burst; it drops by one after each burst.
	/// </summary>
	private int CURRENTFIREALLCOUNT = FIREALLCOUNT_INIT;


	
	[SerializeField]
	private Cannon Barrel;
	[SerializeField]
	private Cannon BackLeft;
	[SerializeField]
	private Cannon BackRight;
	[SerializeField]
	private Cannon MidLeft;
	[SerializeField]
	private Cannon MidRight;
	[SerializeField]
	private Cannon FrontLeft;
	[SerializeField]
	private Cannon FrontRight;
	[SerializeField]
	private Cannon FrontMidLeft;
	[SerializeField]
	private Cannon FrontMidRight;

	/// <summary>
	/// Grows on every trigger, including during bursts; only its value modulo TOTAL_WAYPOINTS is
	/// used.
	/// </summary>
	private int waypointCount;
	private int triggersSinceFireAll;
	private int fireAllCount;
	/// <summary>
	/// True from a burst until fireAll(false); while it is set, switchStates changes nothing and
	/// triggers count toward fireAllCount instead.
	/// </summary>
	private bool hasFiredAll;

	[SerializeField]
	private tk2dSprite ShadowSprite;

	public GameObject Laser;

	public bool isBoss = true;


	private void Start()
	{
		// The tank starts in non-boss mode; boss behaviour needs a second call with BossFlag true.
		startBoss (false, 8, 0);
	}

	public void startBoss(bool BossFlag, int BossDifficultyLevel, int UnitDifficultyLevel) {
		if (!BossFlag) {
			StartCoroutine( wakeRigidBody() );
			gameObject.transform.collider.enabled = true;
			isBoss = false;
			return;
		}

		// Setting difficulty level
		setBossDifficulty( BossDifficultyLevel );
		// The count from setBossGunCount is lowered by one, so the explosion comes one destroyed
		// part sooner than that count.
		setBossGunCount();
		BossGunCount--;

		print( "boss has : " + BossGunCount );
		// Each call with the flag set adds another subscription, and every subscription lowers the
		// count once per event.
		TankPartCollision.onPartDestroyedEvent += onDestoryPart;
	}

	/// <summary>
	/// Calls triggerOn directly, without the activeSelf check that setGunTrigger makes.
	/// </summary>
	void enableWeapons( int pLevelNumber ) {
		switch(pLevelNumber) {
		case 1:
		case 2:
			MidLeft.triggerOn();
			break;
		case 3:
		case 4:
			MidLeft.triggerOn();
			MidRight.triggerOn();
			Barrel.triggerOn();
			break;
		case 5:
		case 6:
			MidLeft.triggerOn();
			MidRight.triggerOn();
			Barrel.triggerOn();
			FrontRight.triggerOn();
			FrontLeft.triggerOn();
			break;
		case 7:
		case 8:
		case 9:
			BackLeft.triggerOn();
			BackRight.triggerOn();
			MidLeft.triggerOn();
			MidRight.triggerOn();
			Barrel.triggerOn();
			break;
		default:
			break;
		}



	}

	void Update() {
	}

	IEnumerator wakeRigidBody() {
		while(true) {
			yield return new WaitForEndOfFrame();
			gameObject.rigidbody.WakeUp();
		}
	}

	/// <summary>
	/// Called per waypoint trigger. waypointCount wraps through states 0 to 5; state 5 changes
	/// nothing.
	/// </summary>
	public void OnTriggerBoss()
	{
		// The state is read before the increment, so the first trigger runs state 0.
		switchStates (waypointCount % TOTAL_WAYPOINTS);

		waypointCount++;

		// During a burst waypointCount still advances, so the pattern resumes four states later;
		// on the fourth trigger, fireAllCount reaches 4 and the burst ends.
		if (hasFiredAll) {
			fireAllCount++;
			if (fireAllCount >= STOP_FIRE_ALL_COUNT) {
				fireAllCount = 0;
				fireAll(false);
			}
		} else {
			// Example: the first burst fires after 8 triggers (triggersSinceFireAll 0 to 7), then
			// CURRENTFIREALLCOUNT goes 6, 5, and from 4 resets to 7.
			if(triggersSinceFireAll >= CURRENTFIREALLCOUNT)
			{
				CURRENTFIREALLCOUNT--;
				CURRENTFIREALLCOUNT = (CURRENTFIREALLCOUNT <= STOP_FIRE_ALL_COUNT) ? FIREALLCOUNT_INIT : CURRENTFIREALLCOUNT;
				fireAll (true);
				triggersSinceFireAll = 0;
			}
			else
			{
				triggersSinceFireAll++;
			}
		}
	}

	/// <summary>
	/// When on, the laser is shown only if the barrel is active; when off, the barrel is stopped
	/// directly and the laser is hidden even if the barrel is inactive.
	/// </summary>
	void fireAll(bool flag) {
		hasFiredAll = flag;
		if (flag) {
			if (setGunTrigger(Barrel, true)) {
				setLaserVisibility(true);
			}
		} else {
			Barrel.triggerOff();
			setLaserVisibility(false);
		}

		setGunTrigger(BackLeft, flag);
		setGunTrigger(BackRight, flag);
		setGunTrigger(MidLeft, flag);
		setGunTrigger(MidRight, flag);
		setGunTrigger(FrontLeft, flag);
		setGunTrigger(FrontRight, flag);
		setGunTrigger(FrontMidLeft, flag);
		setGunTrigger(FrontMidRight, flag);
	}

	/// <summary>
	/// States 0 to 4 switch on mid and front guns, then the back guns, then front-mid, then stop
	/// mid and front-mid, then stop the back guns and fire the barrel. The front pair is never
	/// stopped here, only by fireAll(false).
	/// </summary>
	void switchStates(int state) {
		if (hasFiredAll) {
			return;
		}

		switch (state)
		{
			case 0:
				Barrel.triggerOff();
				setLaserVisibility(false);

				setGunTrigger(MidLeft, true);
				setGunTrigger(MidRight, true);
				setGunTrigger(FrontLeft, true);
				setGunTrigger(FrontRight, true);
				break;
			case 1:
				setGunTrigger(BackLeft, true);
				setGunTrigger(BackRight, true);
				break;
			case 2:
				setGunTrigger(FrontMidLeft, true);
				setGunTrigger(FrontMidRight, true);
				break;
			case 3:
				setGunTrigger(MidLeft, false);
				setGunTrigger(MidRight, false);
				setGunTrigger(FrontMidLeft, false);
				setGunTrigger(FrontMidRight, false);
				break;
			case 4:
				setGunTrigger(BackLeft, false);
				setGunTrigger(BackRight, false);
				if (setGunTrigger(Barrel, true)) {
					setLaserVisibility(true);
				}
				break;
			default:
				break;
		}
	}

	public void setLaserVisibility(bool flag) {
		if (Laser != null) {
			Laser.SetActive(flag);
		}
	}

	/// <summary>
	/// Cannons deactivated here are skipped by setGunTrigger from then on. Levels 1 to 3 leave only
	/// the barrel and the back pair; level 10 and unknown levels keep all nine.
	/// </summary>
	void setBossDifficulty(int pLevel) {
		switch(pLevel) {
		case 1:
		case 2:
		case 3:
			MidLeft.gameObject.SetActive( false );
			MidRight.gameObject.SetActive( false );
			FrontLeft.gameObject.SetActive( false );
			FrontRight.gameObject.SetActive( false );
			FrontMidLeft.gameObject.SetActive( false );
			FrontMidRight.gameObject.SetActive( false );
			break;
		case 4:
		case 5:
		case 6:
			FrontLeft.gameObject.SetActive( false );
			FrontRight.gameObject.SetActive( false );
			FrontMidLeft.gameObject.SetActive( false );
			FrontMidRight.gameObject.SetActive( false );
			break;
		case 7:
		case 8:
		case 9:
			FrontLeft.gameObject.SetActive( false );
			FrontRight.gameObject.SetActive( false );
			break;
		case 10:
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Returns whether the cannon is active. An active cannon that is already firing is not
	/// triggered again, but turning it off always calls triggerOff.
	/// </summary>
	private bool setGunTrigger(Cannon mGun, bool isOn) {
		if (mGun.gameObject.activeSelf) {
			if (isOn) {
				if (!mGun.isTriggerOn) {
					mGun.triggerOn();
				}
			} else {
				mGun.triggerOff();
			}
			return true;
		}
		return false;
	}

	public void onDestoryPart() {
		BossGunCount--;
		if(BossGunCount == 0) { // boss destroyed, once: a part still left past the count ends nothing
			Constant.getSoundManager().playSound(Constant.Sounds.BOSSEXPLODE);
			StartCoroutine(blastAnimations());
			print( "************ LEVEL COMPLETE ********************" );
			Invoke("onLevelComplete", 2);
		}
	}

	/// <summary>
	/// A shorter four-blast sequence than the other bosses use: no collider change, no fade, and
	/// playBlast is called without an argument.
	/// </summary>
	IEnumerator blastAnimations() {
		yield return new WaitForSeconds(0.2f);
		blastOffset = new Vector3(60, 50, 0);
		playBlast();
		yield return new WaitForSeconds(0.2f);
		blastOffset = new Vector3(-70, 40, 0);
		playBlast();
		yield return new WaitForSeconds(0.1f);
		blastOffset = new Vector3(-40, -60, 0);
		playBlast();
		yield return new WaitForSeconds(0.1f);
		blastOffset = new Vector3(50, -70, 0);
		playBlast();
		yield return new WaitForSeconds(1.8f);
		gameObject.SetActive(false);
	}

	void OnDestroy() {
		TankPartCollision.onPartDestroyedEvent -= onDestoryPart;
	}
}
