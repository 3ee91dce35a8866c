/*
 * Turns single-finger touches into relative movement of the player, can slide the background
 * toward the side being touched, and puts up the end-of-level screen. Start resets the shared
 * Constant counters and, when the background moves, points the static bulletParent at the
 * background's BulletContainer child; showLevelFailCompleteScreen clears it again. Each touch
 * handler returns early while the game is paused. The touch start position is the baseline from
 * which movePlayer turns later positions into per-move deltas.
 */
using UnityEngine;

public class PlayerControlScript : TouchHandler {

    /// <summary>
    /// Shared by all instances. Start sets it only when shouldMoveBG is on, and it is set back to
    /// null when the end screen appears.
    /// </summary>
    public static Transform bulletParent;
    private const int MOVEMENT_TYPE = 1;
    private const float MOVE_SPEED = 100f;
    private const float TOUCH_MOVEUP = 75f;

    public bool isWon;
    public bool NoHit = true;

    private float touchX;
    private float touchY;
    private float offsetX;
    private float offsetY;
    /// <summary>
    /// A nudge applied to the player on every unpaused frame. Its sign flips each time, so each
    /// pair of nudges cancels out.
    /// </summary>
    private float moveOff = .001f;
    private GameObject touchedGameObject;

    [SerializeField]
    private PlayerEntity Player;

    public GameObject LevelCompleteFail;
    public GameObject LevelCompleteFailSurvival;
    public bool isLevelCompleteFailShown = false;

    public bool shouldMoveBG;
    public GameObject background;
    public Transform levelCompleteFailSpawnLocationOverride;
    public float bgMovementOffset = 10.0f;
    private bool playerIsControlling = false;

    private void Start()
    {
        NoHit = true;
        Constant.GroundEnemyCount = 0;
        Constant.EnemyDeathCount = 0;
        Constant.enemySurvivalScore = 0;
        Constant.bossSurvivalScore = 0;

        Constant.BossHealth = 0;
        Input.multiTouchEnabled = false;

        GameObject temp = GameObject.Find("WormHole");
        if (temp != null)
        {
            iTween.ScaleTo(temp, new Vector3(1f, 1f, 1f), 240f);
        }

        if (shouldMoveBG)
        {
            bulletParent = background.transform.FindChild("BulletContainer");
        }
    }

    private void Update()
    {
        // This runs before the pause check, so the time scale from Constant is applied every
        // frame, even while paused.
        Time.timeScale = Constant.GAME_TIMESCALE;

        if (Constant.isPaused())
            return;

        Player.transform.Translate(moveOff, 0, 0);
        moveOff *= -1;

    }

    protected override void OnTouchStart(Vector3 tapPosition, TouchHandler.ScreenTouchType touchType)
    {
        if (Constant.isPaused())
            return;

        // The tap position becomes the reference point for the next move. A touch on a
        // player-tagged object also passes a movement of (0, TOUCH_MOVEUP) to the player.
        touchedGameObject = GetTouchedGameObj(tapPosition);
        touchX = tapPosition.x;
        touchY = tapPosition.y;

        if (touchedGameObject != null && touchedGameObject.tag.Equals(Constant.TAG_PLAYER))
        {
            Player.setMovement(0, TOUCH_MOVEUP);
        }

        playerIsControlling = true;
    }

    protected override void OnTouchMoved(Vector3 tapPosition, Vector3 deltaMove, float duration, TouchHandler.ScreenTouchType touchType)
    {
        if (Constant.isPaused())
            return;

        // Lets forget about those GameObject for a while.
        touchedGameObject = null;
        movePlayer(tapPosition);

        if (shouldMoveBG)
        {
            moveBackground(tapPosition);
        }
    }

    //Stop movement once the finger has been removed and nullyfy th game object 
    protected override void OnTouchEnd(Vector3 tapPosition, float duration, TouchHandler.ScreenTouchType touchType)
    {
        if (Constant.isPaused())
            return;

        touchedGameObject = null;

        playerIsControlling = false;
    }

    void moveBackground(Vector3 posVect)
    {
        // Maps the finger's x to -1..1 across the screen, treats the middle half as a dead zone,
        // and shifts the outer parts into -0.5..0.5. At 90% of the width, 0.8 becomes 0.3, and
        // with the default bgMovementOffset of 10 the target x is 3 screen widths.
        float input = (posVect.x / Screen.width - 0.5f) * 2f;
        if (input > 0.5f)
        {
            input -= 0.5f;
        }
        else if (input < -0.5f)
        {
            input += 0.5f;
        }
        else
        {
            input = 0;
        }
        
        print(input);

        Vector3 wantedPos = background.transform.localPosition;
        
        wantedPos.x = input *bgMovementOffset *Screen.width;

        // Moves a fraction Time.deltaTime*3 of the way on each call, and only while the finger
        // moves, so the background can stop short of the target when the finger rests.
        background.transform.localPosition = Vector3.Lerp(background.transform.localPosition, wantedPos, Time.deltaTime * 3);
    }

    void movePlayer(Vector3 posVect)
    {  
        float newTouchX = posVect.x;
        float newTouchY = posVect.y;

        // The movement is the distance since the previous touch event, not since the first touch.
        // The baseline is advanced afterwards, so each delta is counted once.
        offsetX = newTouchX - touchX;
        offsetY = newTouchY - touchY;

        Player.setMovement(offsetX, offsetY);

        touchX = newTouchX;
        touchY = newTouchY;
    }

    public void showLevelFailCompleteScreen()
    {
        //bullets no longer move with player air craft
        bulletParent = null;

        if (Constant.isSurvival)
        {
            // The flag keeps repeated calls from spawning a second screen. In survival, the result
            // is always passed as not won.
            if (!this.isLevelCompleteFailShown)
            {
                Debug.Log("IN-IN-IN-IN-IN-IN-IN");

                this.isLevelCompleteFailShown = true;
                Constant.pauseGame();
                GameObject spawned = (GameObject)Instantiate(this.LevelCompleteFailSurvival);

                spawned.GetComponent<LevelCompleteScript>().setValues(
                    false,
                    Constant.getStars(),
                    Constant.getScore(),
                    Constant.getBossScore(),
                    Constant.getPlayerHealth()
                    );
                // The position is set while the spawned screen is still at the root, so it acts as
                // a world position 40 units above this object or the override, at z -80. Assigning
                // the parent afterwards keeps that world position.
                if (levelCompleteFailSpawnLocationOverride == null)
                    spawned.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y + 40.0f, -80.0f);
                else
                    spawned.transform.localPosition = new Vector3(levelCompleteFailSpawnLocationOverride.localPosition.x, levelCompleteFailSpawnLocationOverride.localPosition.y + 40.0f, -80.0f);
                spawned.transform.parent = this.transform;
                Debug.Log("parent : " + spawned.transform.parent.name);
            }
        }
        else
        {
            if (!this.isLevelCompleteFailShown)
            {
                this.isLevelCompleteFailShown = true;
                Constant.pauseGame();
                GameObject spawned = (GameObject)Instantiate(this.LevelCompleteFail);

                // For tutorial parts just skip the reporting
                if (Constant.IS_CURRENTLY_PLAYING_TUTORIAL)
                {
                    // Relife the player
                    Relife();

                    // Toggle tutorial playing flag
                    Constant.IS_CURRENTLY_PLAYING_TUTORIAL = false;
                    // The flag is cleared and the tutorial recorded as played before the jump, so
                    // later calls take the achievement path below.
                    PreferenceManager.setHasTutorialPlayed();

                    // Trigger jump to main menu
                    spawned.GetComponent<LevelCompleteScript>().onMainMenuPressedTutorialJump();
                }
                else
                {
                    //Achievement
                    AchievementController.UnlockIncrementalAchievement("ACHIEVEMENT_ID_DESTROYER", (int)Constant.EnemyDeathCount);
                    // Each incremental achievement receives the full enemy kill count, which Start
                    // reset to zero.
                    AchievementController.UnlockIncrementalAchievement("ACHIEVEMENT_ID_ELIMINATOR", (int)Constant.EnemyDeathCount);
                    AchievementController.UnlockIncrementalAchievement("ACHIEVEMENT_ID_EXPUNGER", (int)Constant.EnemyDeathCount);
                    AchievementController.UnlockIncrementalAchievement("ACHIEVEMENT_ID_SLAUGHTERER", (int)Constant.EnemyDeathCount);
                    AchievementController.UnlockIncrementalAchievement("ACHIEVEMENT_ID_WIPENOT", (int)Constant.EnemyDeathCount);

                    // The no-hit rewards need both a win and NoHit still true; Start sets NoHit to
                    // true.
                    if (isWon && NoHit)
                    {
                        AchievementController.UnlockAchievement("ACHIEVEMENT_ID_COWABUNGA");
                        AchievementController.UnlockIncrementalAchievement("ACHIEVEMENT_ID_NINJAVIRGIN", 1);
                        AchievementController.UnlockIncrementalAchievement("ACHIEVEMENT_ID_NINJASAMURAI", 1);
                        AchievementController.UnlockIncrementalAchievement("ACHIEVEMENT_ID_NINJAMASTER", 1);
                    }

                    spawned.GetComponent<LevelCompleteScript>().setValues(
                        isWon,
                        Constant.getStars(),
                        Constant.getScore(),
                        Constant.getBossScore(),
                        Constant.getPlayerHealth()
                        );
                }

                if (levelCompleteFailSpawnLocationOverride == null)
                    spawned.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y + 40.0f, -80.0f);
                else
                    spawned.transform.localPosition = new Vector3(levelCompleteFailSpawnLocationOverride.localPosition.x, levelCompleteFailSpawnLocationOverride.localPosition.y + 40.0f, -80.0f);
                spawned.transform.parent = this.transform;
            }
        }
    }

    public void Relife()
    {
        // Restores health through the PlayerCollisionScript on the player's object. It is called
        // when the tutorial ends, before the jump to the main menu.
        Player.gameObject.GetComponent<PlayerCollisionScript>().resetHealth();
    }

    public void disableCollider()
    {
        // Turns off the player's collider, so it stops taking part in collisions.
        Player.collider.enabled = false;
    }
}
