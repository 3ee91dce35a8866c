/*
 * Sets up and runs the player's plane. On Start it reads the chosen plane and secondary weapon
 * from PreferenceManager and Constant, picks the hull sprite, and configures the main Cannon's
 * pattern, angle, bullet count and sprite for that plane. During play it keeps the plane inside
 * the screen and fires bombs with a short brightening of the scene's directional light. It routes
 * each pickup either to the secondary cannons, wingmen and shield, or to cannon, cash, coin,
 * health, bomb and shield handling. Timed wingmen end through an Invoke of disableWingmen, which
 * restores the chosen secondary weapon.
 */
using UnityEngine;
using System.Collections;
using DTO;

public class PlayerEntity : Entity {
    public UnitMetaInfo mMetaIfo;

    public PlayerBomb bombPrefab;

    public Cannon mCannon;
    public SecondaryCannon mSecondryCannon1;
    public SecondaryCannon mSecondryCannon2;

    public Bomb mBomb;

    public int secondryEmoID;
    public int primaryEmoID;
    public int currentHealth;
    private bool ep2Completed = true;
    private bool ep3Completed;
    private bool ep1Completed;
    public Constant.Bullet_Pattern currentBulletPattern;


    public float healthUpgradePercentage = 20;

    public UnityEngine.GameObject wingmen;

    public HUDHandler hudHandler;

    bool isFlashing;
    public float bombMaxGlowIntesity =0.7f;
    public float bombGlowIntensitySpeed = 1.4f;


    void Start () {
		base.Start();
        // Rate of fire comes from the stored upgrade; the plane switch below sets the rest of the
        // cannon.
        mCannon.rateOfFire = PreferenceManager.getUpgradedRateOfFire();
		LevelManager loLevelManager = new LevelManager ();		
		loLevelManager.generateLevelInfo ();
		// The secondary weapon chosen before the level decides which side cannons fire. None stops
		// both; Wingmen stops both and enables the wingmen; LaserBurst or Lazer leaves only the
		// first cannon, moved to x 15. Any other type leaves both as they are.
		if (Constant.secondaryWeaponType == Constant.Player_Secondary_Weapon_Type.None) {
            mSecondryCannon1.triggerOff();
            mSecondryCannon2.triggerOff();
		} else if (Constant.secondaryWeaponType == Constant.Player_Secondary_Weapon_Type.Wingmen) {

            mSecondryCannon1.triggerOff();
            mSecondryCannon2.triggerOff();

            wingmen.GetComponent<WingMen>().Enable();
		} else if (
            Constant.secondaryWeaponType == Constant.Player_Secondary_Weapon_Type.LaserBurst ||         
            Constant.secondaryWeaponType == Constant.Player_Secondary_Weapon_Type.Lazer
		) {
            mSecondryCannon2.triggerOff();
            mSecondryCannon1.transform.localPosition = new Vector3(15, 0, -5);
		}

        Constant.PlayerPlane lplaneType = PreferenceManager.getSelectedPlane();			
        GetComponent<tk2dSprite>().SetSprite(PlayerEntity.GetPlaneSpriteName(lplaneType));
        // The Shadow child uses the same sprite name, so its outline matches the hull.
        transform.FindChild("Shadow").gameObject.GetComponent<tk2dSprite>().SetSprite(PlayerEntity.GetPlaneSpriteName(lplaneType));

        Cannon lCannon = mCannon;
        // Every plane fires three bullets. Plane2 and Plane4 share the circular pattern but differ
        // in arc (40 against 10 degrees) and sprite. Plane3 waves at angle 84 and has its wave
        // counter reset. Unknown planes get Plane1's settings.
        switch(lplaneType){
            case Constant.PlayerPlane.Plane1:
            lCannon.mBulletPattern = Constant.Bullet_Pattern.STRAIGHT;
            lCannon.angleOfFire = 90;
            lCannon.numberOfBullets = 3;
            lCannon.BulletSprite = Constant.BulletSprite.LaserShotGreen;
                break;
            case Constant.PlayerPlane.Plane2:
            lCannon.mBulletPattern = Constant.Bullet_Pattern.CIRCULAR;
                        lCannon.angleOfFire = 90;
                           lCannon.CircularArcAngle = 40f;
                            lCannon.numberOfBullets = 3;
                            lCannon.BulletSprite = Constant.BulletSprite.Fire1;
            break;
            case Constant.PlayerPlane.Plane3:
            lCannon.mBulletPattern = Constant.Bullet_Pattern.WAVE;
                            lCannon.angleOfFire = 84;
                            lCannon.spiralOrWaveRotationSpeed = 3;
                            lCannon.waveMagnitude = 3;
                            lCannon.numberOfBullets = 3;
            lCannon.resetWaveCurrentCount();
            lCannon.BulletSprite = Constant.BulletSprite.LaserShotGreen;
                            break;
            case Constant.PlayerPlane.Plane4:
            lCannon.mBulletPattern = Constant.Bullet_Pattern.CIRCULAR;
                            lCannon.angleOfFire = 90;
                            lCannon.CircularArcAngle = 10f;
                            lCannon.numberOfBullets = 3;
                lCannon.BulletSprite = Constant.BulletSprite.Boss10Fire2;
            break;
            default:
            lCannon.mBulletPattern = Constant.Bullet_Pattern.STRAIGHT;
                        lCannon.angleOfFire = 90;
                        lCannon.numberOfBullets = 3;
            lCannon.BulletSprite = Constant.BulletSprite.LaserShotGreen;
            break;
                

        }
	}


    public void fireBomb() {
		MonoBehaviour.print ("firing bomb");
        // The bomb fires with whatever pattern is set on mBomb and is handed bombPrefab.
        Constant.Bomb_Type loSelectedBombType = mBomb.mBulletPattern;
        mBomb.triggerOn (loSelectedBombType, bombPrefab); 

        // isFlashing blocks a second flash while one is running; otherwise the second would read
        // the already raised intensity as the original and leave the scene brighter.
        if (isFlashing == false)
        {
            isFlashing = true;
            StartCoroutine(this.bombFlash()); 
        }
	}


    IEnumerator bombFlash()
    {
        Light light = GameObject.Find("Root").transform.FindChild("Directional light").GetComponent<Light>();
        float originalIntensity = light.intensity;
        // With a maximum of 0.7 and a speed of 1.4 per second, a light starting at 0.3 rises in
        // about 0.29 s and falls back in about the same time. If it already starts at or above the
        // maximum, the rise is skipped.
        while (light.intensity < bombMaxGlowIntesity)
        {            
            light.intensity += bombGlowIntensitySpeed * Time.deltaTime;
            yield return null;
        }

        yield return null;
        while (light.intensity > originalIntensity)
        {
            light.intensity -= bombGlowIntensitySpeed * Time.deltaTime;
             yield return null;
        }

        // The exact starting value is restored, since the last downward step can overshoot below
        // it.
        light.intensity = originalIntensity;
        this.isFlashing = false;
    }



	// Update is called once per frame
	void Update () {		
	}

    public void setMovement (float pX, float pY) {
		Vector3 loCurrentPosition = gameObject.transform.localPosition;
		float movementX = loCurrentPosition.x + pX;
        float movementY = loCurrentPosition.y + pY;
        float width = gameObject.GetComponent<tk2dSprite>().CurrentSprite.GetBounds().size.x;
        float height = gameObject.GetComponent<tk2dSprite>().CurrentSprite.GetBounds().size.y;

        // The centre is clamped so the sprite stays fully on screen, using half its bounds as the
        // margin. With a 40-wide sprite, a target x of 10 becomes 20, and any x within 20 of
        // SCREEN_WIDTH becomes SCREEN_WIDTH − 20. Y is clamped the same way against SCREEN_HEIGHT.
        if (movementX < width/2) {
			movementX = width/2;
		} else if (movementX + width/2 >= Constant.SCREEN_WIDTH)  {
			movementX = Constant.SCREEN_WIDTH - width/2;
		}
        if (movementY < height / 2){
            movementY = height / 2;
        } else if (movementY + height/2 >= Constant.SCREEN_HEIGHT){
            movementY = Constant.SCREEN_HEIGHT - height / 2;
		}
		gameObject.transform.localPosition = new Vector3 (movementX, movementY, loCurrentPosition.z);
	}

	/// <summary>
	/// Jumps to a world position, then forces local z to -10 so the plane keeps its depth whatever
	/// z pos carried.
	/// </summary>
	public void MovePlayer(Vector3 pos) {
		gameObject.transform.position = pos;
		Vector3 loSpawnPosition = gameObject.transform.localPosition;
        gameObject.transform.localPosition = new Vector3 (loSpawnPosition.x, loSpawnPosition.y, -10);
	}

	public void MoveTo(Vector3 pos) {
		Vector3 Target  = new Vector3(pos.x, pos.y, -10);
		// Glides over 0.1 s with iTween instead of jumping, also at z -10.
		iTween.MoveTo(gameObject, Target, 0.1f);
    }

    public void pickUpUpgrade(Pickup mPickUp) {

        // Secondary upgrades work as follows. Shield raises a full shield at once, Bomb records
        // one bought bomb, Wingmen replaces the side cannons for a timed span, the laser types
        // fire from the first cannon only, and every other type is applied to both side cannons.
        if (mPickUp.isSecondaryWeaponUpgrade){
           
            if (mPickUp.mSecondaryWeaponType == Constant.Player_Secondary_Weapon_Type.Shield) {
                gameObject.GetComponent<PlayerCollisionScript>().enableSheild();
            } else if (mPickUp.mSecondaryWeaponType == Constant.Player_Secondary_Weapon_Type.Bomb)
            {
                PreferenceManager.SetWeaponBought(Constant.Player_Secondary_Weapon_Type.Bomb,1);

            } else if (mPickUp.mSecondaryWeaponType == Constant.Player_Secondary_Weapon_Type.Wingmen) {
				
                mSecondryCannon1.triggerOff();
                mSecondryCannon2.triggerOff();
                wingmen.GetComponent<WingMen>().Enable();
                // Wingmen revert after the secondary cannon's bonus time span.
                // A second wingmen pickup starts the span again.
                CancelInvoke("disableWingmen");
                this.Invoke("disableWingmen", this.mSecondryCannon1.bonusTimeSpan);
			} else if (mPickUp.mSecondaryWeaponType == Constant.Player_Secondary_Weapon_Type.LaserBurst || mPickUp.mSecondaryWeaponType == Constant.Player_Secondary_Weapon_Type.Lazer ){
                mSecondryCannon2.triggerOff();
                mSecondryCannon1.applySecondaryWEaponUpgrades(mPickUp.mSecondaryWeaponType);
                mSecondryCannon1.transform.localPosition = new Vector3(15, 0, -5);
            } else {	

                mSecondryCannon1.applySecondaryWEaponUpgrades(mPickUp.mSecondaryWeaponType);
                mSecondryCannon2.applySecondaryWEaponUpgrades(mPickUp.mSecondaryWeaponType);
            }
        } else {
            UnityEngine.Debug.Log(">>>>>>>>>    >>>....." + mPickUp.mType.ToString() );
            // Other pickups are matched by mType; any type not listed here has no effect.
            switch (mPickUp.mType) {
                case Constant.PICK_UP.Bullet_Count:
                        mCannon.upgrade(mPickUp);
                    break;

                case Constant.PICK_UP.Cash:
					PreferenceManager.addCash(mPickUp.mValue); 
					break;

				case Constant.PICK_UP.Coins:
					PreferenceManager.addCoins(mPickUp.mValue); 
					break;

                case Constant.PICK_UP.Health:
                    // healthUpgradePercentage is divided by 100 to make a fraction, so the default
                    // of 20 restores 20% of the upgraded health.
                    gameObject.GetComponent<PlayerCollisionScript>().upgradeHealth(healthUpgradePercentage / 100);
                    hudHandler.PickUpHealth();
                    break;
                case Constant.PICK_UP.Bomb:
                    hudHandler.PickUpBomb();
                    break;
                case Constant.PICK_UP.Shield:
                    // A shield pickup raises the shield when it is empty; otherwise the HUD is
                    // told of the pickup.
                    if(gameObject.GetComponent<PlayerCollisionScript>().getCurrentSheild() <= 0)
                    {
                        gameObject.GetComponent<PlayerCollisionScript>().enableSheild();
                    }else
                    {
                        hudHandler.PickUpShield();
                    }
                    break;
            }
        }
    }

	/// <summary>
	/// Starts and stops both side cannons together.
	/// </summary>
	public void startSecondaryFire() {

		mSecondryCannon1.triggerOn ();
		mSecondryCannon2.triggerOn ();
	}

	public void stopSecondaryFire() {	
		mSecondryCannon1.triggerOff ();
		mSecondryCannon2.triggerOff ();
	}

    void disableWingmen() {
        // During the tutorial nothing changes. Otherwise any pending call is cancelled, the side
        // cannons are restored to the chosen secondary weapon, and the wingmen are disabled.
        if(!Constant.IS_TUTORIAL_ACTIVE){
            CancelInvoke("disableWingmen");
            if(Constant.secondaryWeaponType != Constant.Player_Secondary_Weapon_Type.None){
                mSecondryCannon1.enableSecondaryWeapon(Constant.secondaryWeaponType);
                mSecondryCannon2.enableSecondaryWeapon(Constant.secondaryWeaponType);
            }
            // Wingmen chosen as the secondary weapon stay for the rest of the level.
            if(Constant.secondaryWeaponType != Constant.Player_Secondary_Weapon_Type.Wingmen){
                wingmen.GetComponent<WingMen>().Disable();
            }
        }
    }


    /// <summary>
    /// Maps a plane to its sprite name; None and unknown values fall back to the first plane's
    /// sprite.
    /// </summary>
    public static string GetPlaneSpriteName(Constant.PlayerPlane mPlane)
    {
        
        switch (mPlane)
        {
            case Constant.PlayerPlane.Plane1:
                return "player";				
            case Constant.PlayerPlane.Plane2:                
                return "player_02U1";
            case Constant.PlayerPlane.Plane3:
                return "player_02U2";
            case Constant.PlayerPlane.Plane4:
                return "player_02U3";
			case Constant.PlayerPlane.None:								
				return "player";
			default:		
				return "player";
        }
    }
}
