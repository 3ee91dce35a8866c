/*
 * Runs one enemy's life while it is active from the pool: it sets health when enabled, takes
 * damage from player bullets, bombs and timed burning, and plays a death sequence. Each death path
 * starts the same steps: turn off the collider, show and restart deathAnimation, and hook
 * HandleAnimationEvent. The frame event "AnimationEnded" then reaches AnimationEnded through
 * SendMessage. That method turns off cannons, may drop a pickup and recycles the object. Asteroids
 * are never recycled: they are hidden and reset in place, and restored by Update once they fall
 * below y = -50. Kill counts, streaks and score live in static Constant fields shared by all
 * enemies.
 */
using UnityEngine;
using System.Collections;

public class EnemyScript : MonoBehaviour
{
	public DTO.UnitMetaInfo mMetaIfo;
	public Cannon mCannon;
	public CannonSecondryEmo mSecondryCannon;
	public Bomb mBomb;
	public int secondryEmoID;
	public int primaryEmoID;
    public float CurrentHealth;
    public float BaseHealth;
    public tk2dSpriteAnimator deathAnimation;
    public HitAnimationHandler hitAnimationPrefab;
    public bool isAstroid;
	public bool isBossPart;

	/// <summary>
	/// Child index of a train prefab's gun object, read in AnimationEnded.
	/// </summary>
	private const int GUNCOMPONENT = 1;
	
	PickUpManager objPickManager;

    [SerializeField]
    private GameObject ArrowAndText;
    [SerializeField]
    private TutorialScript TutorialManager;

    private Vector3 DefaultPosition;
    public bool shouldDestroyWhenOutOfBounds = true;

    public bool isTank;
    public float tankHealth;
    private int totalHealth;

	public bool incSpeed;

	public bool considerBaseHealth;

	void OnEnable()
	{
		// The colour at activation is kept so that colorRedFlash can always return to it after a
		// hit tint.
		tk2dSprite sprite = GetComponent<tk2dSprite>();
		if (sprite != null)
		{
			clrOrig = sprite.color;
		}
        // Without considerBaseHealth, health comes from a global level index. If LEVEL_PER_EPISODE
        // were 10, episode 2 level 3 would give (2 - 1) * 10 + 3 = 13.
        if (considerBaseHealth)
            CurrentHealth = BaseHealth;
        else
            CurrentHealth = Constant.getEnemyHealth((Constant.CURRENT_EP - 1) * Constant.LEVEL_PER_EPISODE + Constant.CURRENT_LVL);

		// Rounded before the int cast so totalHealth does not truncate: 12.6 becomes 13, not 12.
		CurrentHealth = Mathf.Round(CurrentHealth);
		totalHealth = (int)CurrentHealth;
        DefaultPosition = this.transform.localPosition;

        // Restores the visible, hittable state that the death sequence turns off. This runs on
        // every activation, so an enemy spawned again from the pool starts whole.
        if (deathAnimation != null)
        {
            collider.enabled = true;
            deathAnimation.gameObject.SetActive(false);
            renderer.enabled = true;
        }

		// Looked up again on each activation, so a pooled enemy finds the spawner of the current
		// scene.
		objPickManager = getPickUpManager();
	}

    private UnityEngine.Color clrOrig;

	public void AnimationEnded()
	{
		// Asteroids only hide the death effect here; their reset happens in Update.
		if (!isAstroid)
		{
			if (base.gameObject.name.Contains("TrainPrefab"))
			{
				// Train prefabs carry their gun on a child, so it is switched off separately from
				// any Cannon on this object.
				GameObject ls = base.gameObject.transform.GetChild(GUNCOMPONENT).gameObject;
				Cannon cn = ls.GetComponent<Cannon>();
				if (cn != null)
				{
					print ("train trigger off");
					cn.triggerOff();
				}
				else
				{
					print ("train cannon is nul");
				}
			}
			Cannon ce = base.gameObject.GetComponent<Cannon>();
			if (ce != null)
			{
				ce.triggerOff();
			}
			GameObject parent = null;
			if (base.transform.parent != null)
			{
				parent = base.transform.parent.gameObject;
			}
			// Only a parent named "New Game Object" is destroyed, and the enemy is detached first
			// so that it is not destroyed with it.
			if (parent != null && parent.name.Equals("New Game Object"))
			{
				base.transform.parent = null;
				UnityEngine.Object.Destroy(parent);
			}

			// The pickup drops only when the shared streak is strictly greater than the manager's
			// streakCount, and the streak then restarts at 0.
			if (objPickManager != null && Constant.enemyDeathStreek > objPickManager.streekCount)
			{
                objPickManager.showPickUp(false, base.transform.position);
				Constant.enemyDeathStreek = 0;
			}
            // Returns the object to the pool rather than destroying it, so OnEnable runs again on
            // reuse.
            this.Recycle<EnemyScript>();
		}
		else
		{
            deathAnimation.gameObject.SetActive(false);
		}
	}

	void Update()
	{
		// Called every frame so that physics does not put the body to sleep.
		if (base.gameObject.rigidbody != null)
			base.gameObject.rigidbody.WakeUp();
		// Below y = -50 the enemy counts as gone. Asteroids are reset to visible, hittable, opaque
		// and at full health in place.
		if (base.transform.position.y < -50f && shouldDestroyWhenOutOfBounds)
		{
			if (!isAstroid)
			{
				this.gameObject.SendMessage("AnimationEnded");
			}
			else
			{
				deathAnimation.gameObject.SetActive(false);
				this.gameObject.SetActive(true);
				this.gameObject.collider.enabled = true;
				this.CurrentHealth = totalHealth;
				this.gameObject.GetComponent<tk2dSprite>().color = new UnityEngine.Color(this.gameObject.GetComponent<tk2dSprite>().color.r, this.gameObject.GetComponent<tk2dSprite>().color.g, this.gameObject.GetComponent<tk2dSprite>().color.b, 1f);
			}
		}
	}

    /// <summary>
    /// Set only by the call that spawns the flame effect, so overlapping burns show one flame. Each
    /// call still applies its own damage.
    /// </summary>
    bool isBurning;
	IEnumerator burningEnemy(float damage)
	{
		tk2dSpriteAnimator burningEffectAnimation = null;
		if(!isBurning)
		{
			isBurning = true;
			// The flame reuses the deathAnimation prefab. It is moved 0.1 toward the camera and
			// parented so it follows the enemy.
			burningEffectAnimation = ObjectPool.Spawn<tk2dSpriteAnimator>(this.deathAnimation, base.transform.position);
			burningEffectAnimation.transform.Translate(0f, 0f, -0.1f);
			burningEffectAnimation.transform.parent = base.transform;
			burningEffectAnimation.gameObject.SetActive(true);

			
			burningEffectAnimation.Play("FlameAnimation");
		}
        yield return new WaitForSeconds(2f);
        if (burningEffectAnimation != null)
		{
			burningEffectAnimation.Recycle();
		}
		if(isBurning)
		{
			isBurning = false;
		}
        // Damage lands only after the 2-second wait. A burn kill skips the kill counters, score
        // and tutorial steps that a bullet kill runs.
        this.CurrentHealth -= damage;
		if (this.CurrentHealth <= 0f)
		{
			if (this.deathAnimation != null)
			{
                base.collider.enabled = false;
                this.deathAnimation.gameObject.SetActive(true);
				this.deathAnimation.SetFrame(0);
				this.deathAnimation.PlayFrom(0f);
				this.deathAnimation.AnimationEventTriggered = this.HandleAnimationEvent;
                Constant.getSoundManager().playSound(Constant.Sounds.ENEMYDIE);
			}
			else
			{
				this.gameObject.SendMessage("AnimationEnded");
			}
		}
	}
	
	public void OnTriggerEnter(Collider colObject)
	{
        // A disabled collider marks an enemy that is already dying, so later hits are ignored.
        if (!collider.enabled)
            return;

        PlayerBullet bullet = colObject.gameObject.GetComponent<PlayerBullet>();
		if (bullet != null)
        {
            if (bullet.isPlayerBullet)
            {
                // Laser bullets are not recycled, so they keep going through further enemies.
                if (!bullet.isLaser)
				{
					bullet.Recycle<PlayerBullet>();
				}

				// Only the hit that takes health from above 0 to 0 or below counts the kill, so
				// overkill hits are not counted twice.
				if(CurrentHealth > 0 && (CurrentHealth - bullet.DAMAGE) <= 0)
				{
					Constant.EnemyDeathCount++;
					Constant.enemyDeathStreek++;
					// The score uses a fresh health figure, not the health this enemy started
					// with.
					float enemyHealth = BaseHealth + Constant.getEnemyHealth(Constant.CURRENT_LVL);
					// Example: an enemyHealth of 1200 adds 1200 / 400 = 3. Below 1000 the divisor
					// is MIN_ENEMY_HEALTH * 1.5.
					if(enemyHealth < 1000)
					{
						Constant.enemySurvivalScore += enemyHealth/(Constant.MIN_ENEMY_HEALTH*1.5f);
					}
					else
					{
						Constant.enemySurvivalScore += enemyHealth/(400);
					}
				}

                this.CurrentHealth -= bullet.DAMAGE;
                if (this.CurrentHealth <= 0f)
                {
					if(isBossPart)
					{
						print("enabling collider");
						// A boss part's parent becomes hittable only once this part is destroyed.
						base.gameObject.transform.parent.gameObject.collider.enabled = true;
					}
                    if (deathAnimation != null)
                    {
                        // Only the tutorial enemy has ArrowAndText set. Its first kill moves the
                        // tutorial to the bonus step, and later kills move it to the units step.
                        if (ArrowAndText != null)
                        {
                            ArrowAndText.SetActive(false);
                            if (!TutorialManager.isBonusDestroyed)
                            {
                                TutorialManager.onDestroyBonus();
                            }
                            else
                            {
                                TutorialManager.onDestroyUnits();
                            }
                        }
                        base.collider.enabled = false;
                        deathAnimation.gameObject.SetActive(true);
                        deathAnimation.SetFrame(0);
                        deathAnimation.PlayFrom(0f);
                        deathAnimation.AnimationEventTriggered = this.HandleAnimationEvent;
                        Constant.getSoundManager().playSound(Constant.Sounds.ENEMYDIE);
                    }
                    else
                    {
                        gameObject.SendMessage("AnimationEnded");
                    }
					if(!Constant.IS_CURRENTLY_PLAYING_TUTORIAL)
					{ 
						AchievementController.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
					}
                }
                else if (hitAnimationPrefab != null)
                {
                    GameObject hitObject;
                    if (bullet.isSecondaryLazer)
                    {
                        // The secondary laser's hit effect sits at the enemy's centre and is
                        // parented to it, not placed at the bullet.
                        hitObject = ObjectPool.Spawn<HitAnimationHandler>(hitAnimationPrefab, base.transform.position).gameObject;
						hitObject.transform.parent = base.transform;
						hitObject.GetComponent<HitAnimationHandler>().isLaserHit = true;
                    }
                    else if(bullet.isBlackWaveBullet)
                    {
                        hitObject = ObjectPool.Spawn<HitAnimationHandler>(hitAnimationPrefab, colObject.transform.position).gameObject;
                        hitObject.GetComponent<HitAnimationHandler>().isLaserHit = false;
                        // hitColor stays black afterwards, so later plain hits also flash black.
                        hitColor = Color.black;
                        hitColorFlash(Color.black);
                    }
                    else
                    {
                        hitObject = ObjectPool.Spawn<HitAnimationHandler>(hitAnimationPrefab, colObject.transform.position).gameObject;
                        hitObject.GetComponent<HitAnimationHandler>().isLaserHit = false;
                        hitColorFlash(hitColor);
                    }
                    // Moves the effect 0.5 toward the camera so it draws in front of the sprite.
                    hitObject.transform.Translate(0f, 0f, -0.5f);
                }
            }
        }
		else if (colObject.gameObject.tag.Equals("Bomb"))
		{
            // A bomb counts a kill but does not touch the streak or the score.
            Constant.EnemyDeathCount++;
			onCollideWithPlayer();
        }
	}

    private Color hitColor = Color.red;

	public void onCollideWithPlayer()
    {
        if (deathAnimation != null)
        {
            if (ArrowAndText != null)
			{
				ArrowAndText.SetActive(false);
				if(!TutorialManager.isBonusDestroyed)
				{
					TutorialManager.onDestroyBonus();
				}
				else
				{
					TutorialManager.onDestroyUnits();
				}
			}
            base.collider.enabled = false;
            deathAnimation.gameObject.SetActive(true);
            deathAnimation.SetFrame(0);
            deathAnimation.PlayFrom(0f);
            deathAnimation.AnimationEventTriggered = this.HandleAnimationEvent;
            Constant.getSoundManager().playSound(Constant.Sounds.ENEMYDIE);

			// Unlike the bullet path, this path checks for a pickup drop at the start of the death
			// animation. It does so only when a death animation exists.
			if (objPickManager != null && Constant.enemyDeathStreek > objPickManager.streekCount)
			{
                objPickManager.showPickUp(false, base.transform.position);
				Constant.enemyDeathStreek = 0;
			}
        }
        else
            this.gameObject.SendMessage("AnimationEnded");
    }

    private void HandleAnimationEvent(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNo)
    {
        // The death clip drives the sequence through event strings on its frames.
        tk2dSpriteAnimationFrame frame = clip.GetFrame(frameNo);

        // For asteroids this branch is skipped. The renderer stays on and the alpha is cleared
        // below instead.
        if (!isAstroid && frame.eventInfo.Equals("DisbleRenderOfParent") && this.renderer != null)
        {
            this.renderer.enabled = false;
        }
        else if (frame.eventInfo.Equals("AnimationEnded"))
        {
            this.deathAnimation.StopAndResetFrame();
            this.gameObject.SendMessage("AnimationEnded");
        }

        // For asteroids every frame event turns off the collider and sets alpha to 0. Update later
        // restores both.
        if(isAstroid)
        {
            this.gameObject.collider.enabled = false;
            this.gameObject.GetComponent<tk2dSprite>().color = new UnityEngine.Color(this.gameObject.GetComponent<tk2dSprite>().color.r, this.gameObject.GetComponent<tk2dSprite>().color.g, this.gameObject.GetComponent<tk2dSprite>().color.b, 0f);
        }
    }

    public PickUpManager getPickUpManager()
    {
        GameObject gm = GameObject.FindGameObjectWithTag(Constant.TAGS.ENEMY_SPAWNER);
        return gm != null ? gm.GetComponent<PickUpManager>() : null;
    }

    /// <summary>
    /// Starts the same death sequence as a kill, without counters, score or tutorial steps.
    /// </summary>
    private void DestructionOverride()
    {
        base.collider.enabled = false;
        this.deathAnimation.gameObject.SetActive(true);
        this.deathAnimation.SetFrame(0);
        this.deathAnimation.PlayFrom(0f);
        this.deathAnimation.AnimationEventTriggered = this.HandleAnimationEvent;
        Constant.getSoundManager().playSound(Constant.Sounds.ENEMYDIE);
    }

    IEnumerator flash;
    void hitColorFlash(UnityEngine.Color target)
    {
        // Only the previous flash is stopped; a burningEnemy coroutine that is still waiting goes on.
        if (flash != null)
            StopCoroutine(flash);
        // The flash always uses this object's sprite. colorRedFlash does nothing when there is
        // none.
        flash = colorRedFlash(GetComponent<tk2dSprite>(), target);
        StartCoroutine(flash);
    }

    /// <summary>
    /// The flash rises toward the target over about 0.1 seconds and then falls back over the same
    /// time.
    /// </summary>
    IEnumerator colorRedFlash(tk2dSprite spr, Color target)
    {
        if(spr != null)
        {
            float t = 0f;
            while (t < 0.1f)
            {
                // The lerp starts from the current colour, so the tint eases in. At t = 0.05 the
                // sprite moves halfway toward the target.
                spr.color = Color.Lerp(spr.color, target, t * 10);
                t += Time.deltaTime;
                yield return null;
            }

            while (t > 0)
            {
                // On the way back, t counts down, so the colour moves from the target toward
                // clrOrig. At t = 0.05 it is midway between them.
                spr.color = Color.Lerp(clrOrig, target, t * 10);
                t -= Time.deltaTime;
                yield return null;
            }

            // Snaps exactly to the original colour, because the countdown can stop before reaching
            // 0.
            spr.color = clrOrig;
        }
    }
}
