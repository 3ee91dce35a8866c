using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's shared rules and state: enums, tags, tuning values, the level's running counters and
/// the score and reward formulas. All static.
/// </summary>
public class Constant
{
	public enum PlayerPlane { Plane1, Plane2, Plane3, Plane4, None }
	public enum Bullet_Pattern { STRAIGHT, CIRCULAR, FOLLOW, SPIRAL, WAVE, CLUSTER, LASER, OCCILATING }
	/// <summary>In the order of the bullet sprite collection, so the value is the sprite id.</summary>
	public enum BulletSprite { LaserShotGreen, Fire1, Boss10Fire2 }
	public enum Sounds { FIRE1, FIRE2, FIRE3, ENEMYDIE, BOSSEXPLODE, PLAYERHIT, PLAYERSHIELDHIT, PLAYERDIE, NEWHIGHSCORE }
	/// <summary>0 is "no weapon"; the names double as pickup sprite names.</summary>
	public enum Player_Secondary_Weapon_Type { None = 0, Bomb, Shield, Wingmen, LaserBurst, Lazer }
	/// <summary>The "more bullets" pickup is one value under the three names its readers use.</summary>
	public enum PICK_UP { Bullet_Count, BULLET = Bullet_Count, SINGLE = Bullet_Count, ATTACK, Bomb, Coins, Cash, Shield, Health }
	public enum EnemyLocation { AIR, GROUND, SEA }
	public enum DAILY_GIFT { NONE, COIN, CASH, BOMB, SHEILD }
	public enum EnemyType { Simple, Tracker, MovingTracker, Sucider, Bonus, Teleporter, Deformer, Spawner, FadeIn }
	/// <summary>The names double as the move paths' object names under the spawner's sources.</summary>
	public enum EnemyMovePattern
	{
		None, TopToDown, TopToDownLeft, TopToDownRight, DownToTop, DiagonalLeft, DiagonalRight, DiagonalLeftCurveOut, DiagonalRightCurveOut,
		LeftToRight, RightToLeft, Box, BoxLeft, BoxRight, Zigzag, ZigzagLeft, ZigzagRight, LShapeLeft, LShapeRight,
		Stay, StayLeft, StayRight, HorizontalDiagonalLeft, HorizontalDiagonalRight, NoMovement, RandomWaypoint
	}
	public enum Upgrades { Attack, Health, Regeneration, FireSpeed }
	public enum CurrentView { UPGRADES }
	public enum Bomb_Type { SCREEN_BLAST }

	public class TAGS
	{
		public const string ENEMY_SPAWNER = "EnemySpawner";
		public const string tutorialHandler = "TutorialHandler";
	}

	public const string TAG_PLAYER = "Player";
	public const string APP_URL = "https://play.google.com/store/apps/details?id=com.example.shmup";
	public const float BOSS_STOPTIME = 3f;
	public const int LEVEL_PER_EPISODE = 10;
	public const float MAX_PLAYER_SHEILD = 100f;
	public const float MIN_ENEMY_HEALTH = 20f;
	public const float NORMALENEMY_HIT_DAMAGE = 20f;
	public const float SUICIDER_HIT_DAMAGE = 40f;
	public const int FB_LIKE_CASH_REWARD = 10;
	public const int RATE_US_CASH_REWARD = 10;
	public const int SCREEN_WIDTH = 480;
	public const int SCREEN_HEIGHT = 800;
	public const int BOSS_SCORE = 500;
	public const string selectSheild = "Shield";
	public static bool AdsRemoved = false;
	/// <summary>The bullet metadata table read by parseJsonToBulletsData.</summary>
	public static string bullets = "[{\"id\":0,\"name\":\"LaserShotGreen\",\"damage\":10,\"speed\":10},{\"id\":1,\"name\":\"Fire1\",\"damage\":12,\"speed\":9},{\"id\":2,\"name\":\"Boss10Fire2\",\"damage\":15,\"speed\":8}]";

	/// <summary>PlayerControlScript applies this to Time.timeScale every frame; 0 while paused.</summary>
	public static float GAME_TIMESCALE = 1f;

	public static int CURRENT_EP = 1;
	public static int CURRENT_LVL = 1;
	public static int CURRENT_LVL_SURVIVAL = 1;
	public static bool isSurvival = false;
	public static bool IS_CURRENTLY_PLAYING_TUTORIAL = false;
	/// <summary>The same flag as IS_CURRENTLY_PLAYING_TUTORIAL, under the name its readers use.</summary>
	public static bool IS_TUTORIAL_ACTIVE { get { return IS_CURRENTLY_PLAYING_TUTORIAL; } set { IS_CURRENTLY_PLAYING_TUTORIAL = value; } }
	public static bool IS_LEVEL_COMPLETE_SCREEN_ACTIVE = false;
	public static bool isGiftReceived = false;
	public static bool ShowLevelsOnMain = false;
	public static bool showWeaponMenuInArsenal = false;
	public static CurrentView selectedView = CurrentView.UPGRADES;
	public static Player_Secondary_Weapon_Type secondaryWeaponType = Player_Secondary_Weapon_Type.None;
	public static int SELECTED_SECONDARY_WEAPON = 0;
	/// <summary>The stored shields: the count SetWeaponBought(Shield, n) saves.</summary>
	public static int SHEILD_INVETORY_COUNT
	{
		get { return PreferenceManager.GetWeaponCount(Player_Secondary_Weapon_Type.Shield); }
		set { PreferenceManager.SetWeaponCount(Player_Secondary_Weapon_Type.Shield, value); }
	}
	public static float EnemyDeathCount = 0f;
	public static int enemyDeathStreek = 0;
	public static int BossKilledCount = 0;
	/// <summary>Every enemy spawned in the level.</summary>
	public static int GroundEnemyCount = 0;
	public static float BossHealth = 0f;
	public static float enemySurvivalScore = 0f;
	public static float bossSurvivalScore = 0f;

	static SoundManager soundManager;

	/// <summary>The sound player, kept across scene loads; made on first use.</summary>
	public static SoundManager getSoundManager()
	{
		if (soundManager == null)
		{
			GameObject go = new GameObject("SoundManager");
			go.AddComponent<AudioSource>();
			soundManager = go.AddComponent<SoundManager>();
			Object.DontDestroyOnLoad(go);
		}
		return soundManager;
	}

	/// <summary>Radians from self to target, 0 pointing right and pi/2 straight up.</summary>
	public static float getAngle(Vector3 target, Vector3 self)
	{
		return Mathf.Atan2(target.y - self.y, target.x - self.x);
	}

	/// <summary>Yielded by the movement loops to wait for the next frame.</summary>
	public static object _sync(MonoBehaviour behaviour)
	{
		return null;
	}

	public static void pauseGame()
	{
		GAME_TIMESCALE = 0f;
		Time.timeScale = 0f;
	}

	public static void resumeGame()
	{
		GAME_TIMESCALE = 1f;
		Time.timeScale = 1f;
	}

	public static bool isPaused()
	{
		return GAME_TIMESCALE == 0f;
	}

	public static Dictionary<int, DTO.BulletMetaInfo> parseJsonToBulletsData(string json)
	{
		Dictionary<int, DTO.BulletMetaInfo> result = new Dictionary<int, DTO.BulletMetaInfo>();
		System.Text.Json.JsonSerializerOptions options = new System.Text.Json.JsonSerializerOptions { IncludeFields = true };
		foreach (DTO.BulletMetaInfo info in System.Text.Json.JsonSerializer.Deserialize<DTO.BulletMetaInfo[]>(json, options))
		{
			result[info.id] = info;
		}
		return result;
	}

	/// <summary>levelIndex runs 1 to 50 over the episodes: 20 at the first level, 2 more each level.</summary>
	public static float getEnemyHealth(int levelIndex)
	{
		return MIN_ENEMY_HEALTH + 2f * (levelIndex - 1);
	}

	public static int getBulletSpriteId(BulletSprite sprite)
	{
		return (int)sprite;
	}

	/// <summary>A jet's price in cash; the first jet is free.</summary>
	public static int getPlaneUnlockPrice(PlayerPlane plane)
	{
		switch (plane)
		{
			case PlayerPlane.Plane2: return 50;
			case PlayerPlane.Plane3: return 100;
			case PlayerPlane.Plane4: return 150;
			default: return 0;
		}
	}

	/// <summary>From the share of spawned enemies killed: 80% gives 3 stars, 50% gives 2, else 1.</summary>
	public static int getStars()
	{
		float share = GroundEnemyCount == 0 ? 1f : EnemyDeathCount / GroundEnemyCount;
		return share >= 0.8f ? 3 : share >= 0.5f ? 2 : 1;
	}

	/// <summary>10 points a kill.</summary>
	public static int getScore()
	{
		return (int)EnemyDeathCount * 10;
	}

	public static int getBossScore()
	{
		return BOSS_SCORE;
	}

	public static int getPlayerHealth()
	{
		GameObject player = GameObject.FindGameObjectWithTag(TAG_PLAYER);
		PlayerCollisionScript health = player != null ? player.GetComponent<PlayerCollisionScript>() : null;
		return health != null ? (int)health.getCurrentHealth() : 0;
	}

	public static int getBestScore()
	{
		return PreferenceManager.GetBestScore();
	}

	/// <summary>Score plus what was taken off the boss, at 1.5% for each level step past 10: score
	/// 200 on level 1 with the boss down gives (200 + 500) * 0.015 * 11 = 115.5.</summary>
	public static float getCoinsWon(int score, int level, float bossHealth)
	{
		return (score + BOSS_SCORE - bossHealth) * 0.015f * (10 + level);
	}

	/// <summary>17% of the coins, as the survival screen pays.</summary>
	public static float getCashWon(float coins)
	{
		return coins * 0.17f;
	}
}
