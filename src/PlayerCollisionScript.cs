/*
 * Tracks the player's health and shield and applies every hit that the player's collider reports:
 * enemy bullets and lasers, rams by air units and suiciders, and asteroids. Damage goes to the
 * shield while it is above zero and to health otherwise, and health regenerates each frame up to
 * its maximum. Coins that arrive as bullets are tallied here but only written to PreferenceManager
 * by saveCapturedCoins, which the bullet-death path and the level-ending animation call. When
 * health reaches zero, the death sound plays and Root is asked to show the fail screen.
 */
using UnityEngine;

public class PlayerCollisionScript : MonoBehaviour {

    public HitAnimationHandler hitAnimationPrefab;

    private float CurrentHealth;
    private float CurrentSheild;
    public tk2dSprite sheildSprite;
    public PlayerControlScript Root;

    private int capturedCoins = 0;
    private int PlayerTotalHealth;

    private float PlayerUpgradedRegen;

    [SerializeField]
    private Cannon cannon;
    [SerializeField]
    private SecondaryCannon sc1;
    [SerializeField]
    private SecondaryCannon sc2;


    void Start()
    {
        Root.NoHit = true;
        PlayerUpgradedRegen = PreferenceManager.getUpgradedRegenration();
        // The upgraded health is truncated to an int for the maximum, so 152.8 becomes 152, and
        // the player starts at full health.
        CurrentHealth = PlayerTotalHealth = (int)PreferenceManager.getUpgradedHealth();
        // With shields in stock, the shield starts full without using up an item; otherwise it is
        // hidden and empty.
        if (Constant.SHEILD_INVETORY_COUNT > 0)
        {
            sheildSprite.SetSprite(Constant.selectSheild.ToString());
            useSheildItemAtStart();
        }
        else
        {
            sheildSprite.gameObject.SetActive(false);
            CurrentSheild = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (CurrentHealth < PlayerTotalHealth){
            // Regeneration is per second: a regen of 3 adds 3 health over one second, and health
            // is clamped so it never passes PlayerTotalHealth.
            CurrentHealth += PlayerUpgradedRegen * Time.deltaTime;
            if (CurrentHealth > PlayerTotalHealth)
                CurrentHealth = PlayerTotalHealth;
        }
        // Keeping the rigidbody awake keeps trigger callbacks such as OnTriggerStay arriving while
        // the player holds still under a laser.
        gameObject.rigidbody.WakeUp ();
    }


    public void OnTriggerStay(Collider colObject)
    {
        PlayerBullet loBullet = colObject.gameObject.GetComponent<PlayerBullet>();
        // Only enemy lasers are handled on every physics step; ordinary bullets are handled once,
        // in OnTriggerEnter.
        if (loBullet != null &&!loBullet.isPlayerBullet && loBullet.isLaser )
        {
            // When the shield is empty and stock is left, the object named GUI is sent
            // onSheildPressed.
            if (CurrentSheild <= 0 && Constant.SHEILD_INVETORY_COUNT > 0)
            {
                GameObject.Find("GUI").SendMessage("onSheildPressed");
            }
            // As with bullets, the tutorial changes neither shield nor health.
            if (!Constant.IS_CURRENTLY_PLAYING_TUTORIAL)
            {
                if (CurrentSheild > 0)
                {
                    Constant.getSoundManager().playSound(Constant.Sounds.PLAYERSHIELDHIT);
                    // Laser damage is applied as a rate of DAMAGE × 2 per second, so a laser with
                    // DAMAGE 10 drains 20 shield or health for each second of contact.
                    CurrentSheild -= loBullet.DAMAGE * Time.deltaTime * 2;
                }
                else
                {
                    Constant.getSoundManager().playSound(Constant.Sounds.PLAYERHIT);
                    sheildSprite.gameObject.SetActive(false);
                    CurrentHealth -= loBullet.DAMAGE * Time.deltaTime * 2;
                }
            }
            Handheld.Vibrate();
            if (CurrentHealth <= 0)
            {
                playerdiesound();
                Root.isWon = false;
                Root.showLevelFailCompleteScreen();
            }
        }
    }



    public void OnTriggerEnter(Collider colObject)
    {
        // Hits are ignored while this collider is disabled, as it is during the level-ending
        // animation.
        if(!collider.enabled){
            return;
        }

        PlayerBullet loBullet = colObject.gameObject.GetComponent<PlayerBullet>();

        if (loBullet != null ) {
           
            if (!loBullet.isPlayerBullet ) {
                // A coin from a non-player bullet is caught: it is recycled and its coinValue is
                // added to the tally, with no damage and no hit effects.
                if (loBullet.isCoin && !loBullet.isLaser  )
                {
                    loBullet.Recycle();
                    capturedCoins += loBullet.coinValue;
                    return;
                }
				
				// Any other enemy bullet or laser resets enemyDeathStreek to 0.
				Constant.enemyDeathStreek = 0;
                //should not recycle the laser beam as it should stays for long time till the player move time.
                if(!loBullet.isLaser){
                    loBullet.Recycle();
                }
                if (CurrentSheild <= 0 && Constant.SHEILD_INVETORY_COUNT > 0)
                {
                    GameObject.Find("GUI").SendMessage("onSheildPressed");
                }

                if (!Constant.IS_CURRENTLY_PLAYING_TUTORIAL)
                {
                    // The shield takes the whole hit even when less of it is left. With 5 shield
                    // and a 10-damage bullet, the shield falls to -5, health is untouched, and the
                    // next hit goes to health.
                    if (CurrentSheild > 0)
                    {
                        Constant.getSoundManager().playSound(Constant.Sounds.PLAYERSHIELDHIT);
                        CurrentSheild -= loBullet.DAMAGE;
                    }
                    else
                    {
                        Constant.getSoundManager().playSound(Constant.Sounds.PLAYERHIT);
                        sheildSprite.gameObject.SetActive(false);
                        CurrentHealth -= loBullet.DAMAGE;
                    }
                }
                
                Handheld.Vibrate();
                // NoHit, set true in Start, is cleared by the first enemy bullet or laser that
                // lands, even in the tutorial.
                Root.NoHit = false;
                if (CurrentHealth <= 0) {
                    
                    playerdiesound();
                    // Captured coins are saved before the fail screen, so coins caught in a lost
                    // level are kept.
                    saveCapturedCoins();
                    Root.isWon = false;
                    Root.showLevelFailCompleteScreen();
                } else if (hitAnimationPrefab != null) {                	
                    GameObject loHitAnimPrefabInst = ObjectPool.Spawn(hitAnimationPrefab, colObject.transform.position).gameObject;
                    loHitAnimPrefabInst.transform.Translate(0, 0, -0.5f);
                }
            }
        } else if(colObject.gameObject.name.Contains("Air") || colObject.gameObject.name.Contains("Sucider")){
            print("hit air unit");
            EnemyScript loEnemy = colObject.gameObject.GetComponent<EnemyScript>();
            loEnemy.onCollideWithPlayer();
            if (colObject.gameObject.name.Contains("Sucider")){
                damagePlayer(Constant.SUICIDER_HIT_DAMAGE);
            }else{
                damagePlayer(Constant.NORMALENEMY_HIT_DAMAGE);
            }
        }
        else if (colObject.gameObject.tag.Contains("Asteroid"))
        {
            damagePlayer(Constant.SUICIDER_HIT_DAMAGE);
            colObject.SendMessage("DestroyAsteroid", SendMessageOptions.DontRequireReceiver);
        }
    }


    public void saveCapturedCoins() {
        PreferenceManager.addCoins(capturedCoins);
    } 

    /// <summary>
    /// This follows the same shield-first rule as bullets, but without the tutorial exemption, the
    /// shield auto-raise or the saving of captured coins.
    /// </summary>
    public void damagePlayer(float damage)
    {
        if (CurrentSheild > 0)
        {
            Constant.getSoundManager().playSound(Constant.Sounds.PLAYERSHIELDHIT);
            CurrentSheild -= damage;
        } else
        {
            Constant.getSoundManager().playSound(Constant.Sounds.PLAYERHIT);
            sheildSprite.gameObject.SetActive(false);
            CurrentHealth -= damage;
        }
        if (CurrentHealth <= 0)
        {
            playerdiesound();
            Root.isWon = false;
            Root.showLevelFailCompleteScreen();
        }
    }
    public void playerdiesound()
    {
        Constant.getSoundManager().playSound(Constant.Sounds.PLAYERDIE);        
    }

    public float getMaxHealth()
    {
        return PlayerTotalHealth;
    }

    public float getCurrentHealth()
    {
        return CurrentHealth;
    }

    public float getMaxSheild()
    {
        return Constant.MAX_PLAYER_SHEILD;
    }
    public float getCurrentSheild()
    {
        return CurrentSheild;
    }

    /// <summary>
    /// Consumes one shield item; a full, visible shield is raised only if stock still remains after
    /// the decrement.
    /// </summary>
    public void useSheildItem(){
        if (Constant.SHEILD_INVETORY_COUNT > 0)
        {            
            Constant.SHEILD_INVETORY_COUNT--;
            if (Constant.SHEILD_INVETORY_COUNT > 0)
            {
                sheildSprite.gameObject.SetActive(true);
                CurrentSheild = Constant.MAX_PLAYER_SHEILD;
            }
        }
    }
    public void useSheildItemAtStart()
    {
        // Raises a full shield without consuming an item.
        if (Constant.SHEILD_INVETORY_COUNT > 0)
        {
            CurrentSheild = Constant.MAX_PLAYER_SHEILD;
            sheildSprite.gameObject.SetActive(true);
        }
    }


    public void resetHealth()
    {
        CurrentHealth = PlayerTotalHealth;
    }
    /// <summary>
    /// percent is a fraction: 0.2 restores 20% of the upgraded health, which is 30 on a maximum of
    /// 150. The cap is the untruncated upgraded health, not PlayerTotalHealth.
    /// </summary>
    public void upgradeHealth(float percent){

        float upgradedHealth = PreferenceManager.getUpgradedHealth();
        this.CurrentHealth += upgradedHealth * percent;
        if (this.CurrentHealth > upgradedHealth)
            this.CurrentHealth = upgradedHealth;
    }

    public void enableSheild(){
        CurrentSheild = Constant.MAX_PLAYER_SHEILD;
        sheildSprite.gameObject.SetActive(true);
    }

}
