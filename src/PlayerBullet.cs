/*
 * Drives one projectile, used for player and enemy shots alike, through one of four motion
 * coroutines: straight flight along its own rotated x axis, a zero-speed laser hold, a homing turn
 * toward a target, or a looping quadratic Bezier curve. Each launcher method pins the bullet to
 * its fixed z depth, stores the parameters its coroutine reads, then starts that coroutine. The
 * straight, homing and curve paths hand the bullet to Recycle once isOutOfBound reports it out of
 * bounds. Resizable lasers rely on three callbacks in turn: FixedUpdate clears inCollider,
 * OnTriggerStay sets it and shortens the beam, and Update regrows the beam when nothing touched
 * it.
 */
using UnityEngine;
using System.Collections;

public class PlayerBullet : Entity {

    private float BULLET_Z = -5f;
    private float X_SPEED = 15;
    private float Y_SPEED = 10;
    private float tolerance = 1f;
    private  GameObject TargetPlane;
    public const float DEFAULT_DAMAGE = 10f;
    public  float DAMAGE = DEFAULT_DAMAGE;
    public int coinValue =1;
    private DTO.BulletMetaInfo metaInfo;
    public bool isPlayerBullet = false;
    private bool isEnemyBullet;
    private int YDirectionalMultipliar;
    public bool isLaser = false;
    public bool isSecondaryLazer = false;
    public bool isBlackWaveBullet = false;
    private float SPEED_MULTIPLIER =  80f;
    public bool isRocket = false;
    public bool shouldResizeLazer = false;
    public bool isFlameThrower = false;
    public tk2dSprite burningAnimPrefab;
    private float lastAngle;
    public bool canConvertToCoin = false;
    public  bool isCoin = false;

    private float StartPointX = 150;
    private float StartPointY = 100;
    private float ControlPointX = 120;
    private float ControlPointY = 150;
    private float EndPointX = 100; 
    private float EndPointY = 100;
    private float CurveX;
    private float CurveY;
    private float BezierTime = 10;
    private float BezierSpeed ;
    private Vector2 InitPoint;
    private Vector2 ControlPoint;
    private Vector2 EndPoint;
    private float speed = 20;
    private bool inCollider = false;

	// Use this for initialization
	void Start () {
        // Lasers keep the DAMAGE set on them; every other bullet starts from DEFAULT_DAMAGE.
        if (!isSecondaryLazer && !isLaser){
         DAMAGE = DEFAULT_DAMAGE;
        }
	}	

    public void setAngleAndShoot(float pSpeed, float pAngle) {


        // Translate in shoot moves along local x, so this z rotation alone sets the flight
        // direction; for example, a pAngle of 90 sends a positive pSpeed along +y.
        transform.localRotation = Quaternion.Euler(0, 0, pAngle);

        Vector3 loSpawnPosition = transform.localPosition;        
        transform.localPosition = new Vector3(loSpawnPosition.x, loSpawnPosition.y, BULLET_Z);

        // The speed goes in as the x component and y as zero, because the rotation above supplies
        // the direction.
        StartCoroutine(shoot(pSpeed, 0));
    }


    public void setAngleAndShootLaser(float pAngle) {

        transform.localRotation = Quaternion.Euler(0, 0, pAngle);
        Vector3 loSpawnPosition = transform.localPosition;
        transform.localPosition = new Vector3(loSpawnPosition.x, loSpawnPosition.y, BULLET_Z);

        // Both components are zero, so the laser stays where it was spawned and only its rotation
        // and scale matter.
        StartCoroutine(shootLaser(0, 0));
    }

	IEnumerator shoot(float pX, float pY) {
		while (true) {
			yield return new WaitForEndOfFrame();
			// Distance per frame is speed × deltaTime × 80; a pSpeed of 5 at 60 frames per second
			// moves about 6.7 units per frame, or 400 per second.
			gameObject.transform.Translate (new Vector3 (pX * Time.deltaTime * SPEED_MULTIPLIER, pY * Time.deltaTime * SPEED_MULTIPLIER, 0));
			if(isOutOfBound()){
                this.Recycle();
			}
            yield return Constant._sync (this);
            
		}
	}
    IEnumerator shootLaser(float pX, float pY) {
        while (true) {
            yield return new WaitForEndOfFrame();
            gameObject.transform.Translate(new Vector3(pX * Time.deltaTime * SPEED_MULTIPLIER, pY * Time.deltaTime * SPEED_MULTIPLIER, 0));
            yield return Constant._sync (this);
            
		}
	}	
    /// <summary>
    /// The order matters: the target must be stored before calculateProjectile aims the bullet, and
    /// calculateProjectile seeds lastAngle, which followShot turns from. The same speed fills
    /// X_SPEED and Y_SPEED, but only X_SPEED drives the forward step.
    /// </summary>
    public void startFollowShot(GameObject pTarget, float speed, float tol) {


        Vector3 loSpawnPosition = transform.localPosition;
        transform.localPosition = new Vector3(loSpawnPosition.x, loSpawnPosition.y, BULLET_Z);

        TargetPlane = pTarget;

        X_SPEED = speed;
        Y_SPEED = speed;
        calculateProjectile();
        tolerance = tol;
        StartCoroutine(followShot());
    }

    IEnumerator followShot() {		
		while (true) {			
		
			if(isOutOfBound()){
                this.Recycle();
			}
			yield return new WaitForEndOfFrame();
			// The bullet steps forward along local x before it turns, so it always advances at
			// full speed even while still swinging toward the target.
			gameObject.transform.Translate (new Vector3 (X_SPEED * Time.deltaTime * SPEED_MULTIPLIER, 0, 0));
			// Once TargetPlane is null, the bullet keeps flying on its last heading.
			if (TargetPlane != null) {
				float lAngle = Constant.getAngle(TargetPlane.transform.position, transform.position);
				// Rad2Deg converts radians to degrees, e.g. 1.5708 rad gives 90 degrees.
				float lfinalAngle = Mathf.Rad2Deg * lAngle;
				// tolerance is the turn rate in degrees per second: MoveTowardsAngle caps each
				// frame's change at tolerance × deltaTime, so a tol of 120 at 60 fps swings the
				// heading at most 2 degrees per frame.
				float angle = Mathf.MoveTowardsAngle(lastAngle, lfinalAngle, tolerance*Time.deltaTime);
			

				transform.localRotation = Quaternion.Euler(0,0,angle);
				lastAngle = angle;
			}
			yield return Constant._sync(this);
		}
	}

    void calculateProjectile() {
        // With no target, the bullet points straight up at 90 degrees and lastAngle is left
        // unchanged.
        if (TargetPlane == null) {
            transform.localRotation = Quaternion.Euler(0, 0, 90.0f);
            return;
        }
        float lAngle = 0;
     // Player rockets launch straight up and rely on followShot to curve them onto the target;
     // other homing bullets start aimed directly at it.
     if (isPlayerBullet &&  isRocket)
        {
          lAngle = 90;
          transform.localRotation = Quaternion.Euler(0, 0, lAngle);
          lastAngle = lAngle;
        }
        else
        {
         lAngle = Constant.getAngle(TargetPlane.transform.position, transform.position);
         float lfinalAngle = Mathf.Rad2Deg * lAngle;

         transform.localRotation = Quaternion.Euler(0, 0, lfinalAngle);
         lastAngle = lfinalAngle;
        }
	}

    /// <summary>
    /// BezierSpeed is the rate per second of the curve parameter; a bSpeed of 25 gives 0.5, so one
    /// pass from initPos to endPos takes two seconds.
    /// </summary>
    public void setCurveAndShoot( Vector2 initPos,Vector2 controlPos,Vector2 endPos,float bSpeed ){
        InitPoint = initPos;
        ControlPoint = controlPos;
        EndPoint = endPos;
        BezierSpeed = bSpeed/50;
        StartCoroutine( bezierShot());
    }

    IEnumerator bezierShot(){
        while (true) {
            if(isOutOfBound()){
                this.Recycle();
            }
                
            yield return new WaitForEndOfFrame ();

            // BezierTime starts at 10, so the first frame always wraps it to 0 and flight begins
            // at InitPoint. Each time it reaches 1 it wraps again, and the bullet jumps back to
            // the start of the curve.
            BezierTime += Time.deltaTime * BezierSpeed; 
            if ( BezierTime >= 1)
                BezierTime = 0;

            // This is the quadratic Bezier (1−t)²·P0 + 2t(1−t)·P1 + t²·P2. At t = 0.5 the point is
            // a quarter of InitPoint, half of ControlPoint and a quarter of EndPoint, so the curve
            // bends toward the control point.
            CurveX = ( 1-BezierTime)*(1-BezierTime)*InitPoint.x + 2*(BezierTime)*( 1-BezierTime)*ControlPoint.x + BezierTime*BezierTime*EndPoint.x;
            CurveY = ( 1-BezierTime)*(1-BezierTime)*InitPoint.y + 2*(BezierTime)*( 1-BezierTime)*ControlPoint.y + BezierTime*BezierTime*EndPoint.y;

            // This sets the world position directly, unlike the other paths, which move in local
            // space with Translate.
            this.transform.position = new Vector3( CurveX,CurveY,BULLET_Z );
        }
    }

    /// <summary>
    /// Setting the flag also sets YDirectionalMultipliar, to -1 for enemy bullets and 1 otherwise,
    /// so the two stay in step.
    /// </summary>
    public bool IsEnemyBullet {
        get {
            return isEnemyBullet;
        }
        set {
            isEnemyBullet = value;
            if (value) {
                YDirectionalMultipliar = -1;
            } else {
                YDirectionalMultipliar = 1;
            }
        }
    }

    public DTO.BulletMetaInfo MetaInfo {
        get {
            return metaInfo;
        }
        set {
            metaInfo = value;
        }
    }


    public void OnTriggerStay(Collider colObject)
    {        
   
        // Only resizable lasers react here; the beam is shortened so that it ends at an enemy or
        // boss part it overlaps.
        if (shouldResizeLazer)
        {
            EnemyScript loEnemyScript = colObject.GetComponent<EnemyScript>();
            Boss5PartCollosion loBoss5PartCollisionScript = colObject.GetComponent<Boss5PartCollosion>();
            BossBaseCollisionScript loBossBaseCollision = colObject.GetComponent<BossBaseCollisionScript>();
            // A collider without one of these three scripts neither stops the beam nor sets
            // inCollider.
            if (loEnemyScript != null || loBoss5PartCollisionScript != null || loBossBaseCollision != null)
            {
                inCollider = true;
                float lhitPointY = transform.position.y + 86.1f;
                float lColliderYPos = colObject.transform.position.y;
                if (lColliderYPos > lhitPointY)
                {
                    float lDistance = lColliderYPos - lhitPointY;
                    // The new y scale is the gap divided by the collider's current height; a gap
                    // of 50 over a height of 200 gives 0.25. It is applied only when smaller than
                    // the present scale, so the beam only ever shortens here and growing back is
                    // left to Update.
                    float lNewScale = lDistance / collider.bounds.size.y;
                    if (transform.localScale.y > lNewScale)
                    {
                        transform.localScale = new Vector3(transform.localScale.x, lNewScale, transform.localScale.z);
                    }
                }
            }
          
        }
    }


    public void OnTriggerExit(Collider colObject)
    {
        // Leaving any collider clears the flag; OnTriggerStay sets it again on the next physics
        // step if another target is still inside.
        inCollider = false;
    }

    /// <summary>
    /// Cleared before each physics step and set again by OnTriggerStay while the laser still
    /// touches; a collider that is disabled or deactivated sends no OnTriggerExit.
    /// </summary>
    void FixedUpdate()
    {
        inCollider = false;
    }


    void Update()
    {

        if (shouldResizeLazer && !inCollider)
        {
            if (transform.localScale.y < 1)
            {
                // The beam regrows at 20 scale units per second, clamped to 1. At 60 fps each
                // frame adds about 0.33, so a beam cut to 0.1 is back to full length in three
                // frames.
                float lNewScale = transform.localScale.y + speed * Time.deltaTime;
                if (lNewScale > 1)
                    lNewScale = 1;
                transform.localScale = new Vector3(transform.localScale.x, lNewScale, transform.localScale.z);
            }

        }
    }

}
