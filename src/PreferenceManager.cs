using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// The player's saved progress on PlayerPrefs: currency, jets and their upgrades, weapons, levels
/// and episodes, the daily login streak and the one-time flags. A new player owns and flies Plane1,
/// has no coins, cash or levels, and has not played the tutorial.
/// </summary>
public static class PreferenceManager
{
	const string COINS = "Coins", CASH = "Cash", SELECTED_PLANE = "SelectedPlane", SELECTED_WEAPON = "SelectedWeapon";
	const string LAST_LOGIN = "LastLoginDate", DAY_COUNT = "DayCount", TUTORIAL_PLAYED = "TutorialPlayed", BEST_SCORE = "BestScore";
	const string SCREEN_COUNTER = "LevelCompleteScreenCounter", RATED_US = "HasRatedUs", LIKED_FB = "HasLikedFB";

	static void SetFlag(string key) { PlayerPrefs.SetInt(key, 1); }
	static bool GetFlag(string key) { return PlayerPrefs.GetInt(key, 0) == 1; }
	static int UpgradeLevel(Constant.Upgrades upgrade) { return GetUpgradeBought(getSelectedPlane(), upgrade); }

	// Upgrades of the selected jet, from the levels bought.
	public static float getUpgradedAttack() { return 30f + 6f * UpgradeLevel(Constant.Upgrades.Attack); }
	public static float getUpgradedHealth() { return 100f + 20f * UpgradeLevel(Constant.Upgrades.Health); }
	/// <summary>Health regained per second.</summary>
	public static float getUpgradedRegenration() { return 1f + 0.5f * UpgradeLevel(Constant.Upgrades.Regeneration); }
	/// <summary>Seconds between shots: 0.25 less 0.02 a level, never under 0.1.</summary>
	public static float getUpgradedRateOfFire() { return Mathf.Max(0.1f, 0.25f - 0.02f * UpgradeLevel(Constant.Upgrades.FireSpeed)); }
	public static int GetUpgradeBought(Constant.PlayerPlane plane, Constant.Upgrades upgrade) { return PlayerPrefs.GetInt("Upgrade_" + plane + "_" + upgrade, 0); }
	public static void SetUpgradeBought(Constant.PlayerPlane plane, Constant.Upgrades upgrade, int level)
	{
		PlayerPrefs.SetInt("Upgrade_" + plane + "_" + upgrade, level);
	}

	// Daily gift.
	/// <summary>DateTime.MinValue until a login is saved.</summary>
	public static DateTime getLastLoginDate()
	{
		string saved = PlayerPrefs.GetString(LAST_LOGIN, "");
		return saved == "" ? DateTime.MinValue : DateTime.Parse(saved, CultureInfo.InvariantCulture);
	}
	public static void setLastLoginDate() { PlayerPrefs.SetString(LAST_LOGIN, DateTime.Now.ToString("o", CultureInfo.InvariantCulture)); }
	/// <summary>One more day in the login streak.</summary>
	public static void setDayCount() { PlayerPrefs.SetInt(DAY_COUNT, getDayCount() + 1); }
	public static int getDayCount() { return PlayerPrefs.GetInt(DAY_COUNT, 0); }
	public static void resetDayCount() { PlayerPrefs.SetInt(DAY_COUNT, 0); }

	// Currency.
	public static void addCoins(int coins) { PlayerPrefs.SetInt(COINS, GetCoins() + coins); }
	public static int GetCoins() { return PlayerPrefs.GetInt(COINS, 0); }
	public static void addCash(int cash) { PlayerPrefs.SetInt(CASH, GetCash() + cash); }
	public static int GetCash() { return PlayerPrefs.GetInt(CASH, 0); }

	// Secondary weapons.
	/// <summary>Adds count to the weapon's saved stock.</summary>
	public static void SetWeaponBought(Constant.Player_Secondary_Weapon_Type type, int count) { SetWeaponCount(type, GetWeaponCount(type) + count); }
	public static int GetWeaponCount(Constant.Player_Secondary_Weapon_Type type) { return PlayerPrefs.GetInt("Weapon_" + type, 0); }
	public static void SetWeaponCount(Constant.Player_Secondary_Weapon_Type type, int count) { PlayerPrefs.SetInt("Weapon_" + type, count); }
	/// <summary>The chosen weapon as its int value; 0 is none.</summary>
	public static int GetSelectedWeapon() { return PlayerPrefs.GetInt(SELECTED_WEAPON, 0); }
	public static void SetSelectedWeapon(Constant.Player_Secondary_Weapon_Type type) { PlayerPrefs.SetInt(SELECTED_WEAPON, (int)type); }

	public static bool getHasTutorialPlayed() { return GetFlag(TUTORIAL_PLAYED); }
	public static void setHasTutorialPlayed() { SetFlag(TUTORIAL_PLAYED); }

	public static void incrementLevelCompleteScreenCounter() { PlayerPrefs.SetInt(SCREEN_COUNTER, GetLevelCompleteScreenCounter() + 1); }
	public static int GetLevelCompleteScreenCounter() { return PlayerPrefs.GetInt(SCREEN_COUNTER, 0); }

	// Levels and episodes.
	/// <summary>The stars a level was completed with; 0 while it is not done.</summary>
	public static int GetLevelCompleteStatus(int episode, int level) { return PlayerPrefs.GetInt("Level_" + episode + "_" + level, 0); }
	/// <summary>Keeps the best stars, and at least one, so a done level never reads 0.</summary>
	public static void SaveLevelComplete(int episode, int level, int stars)
	{
		PlayerPrefs.SetInt("Level_" + episode + "_" + level, Math.Max(Math.Max(stars, 1), GetLevelCompleteStatus(episode, level)));
	}
	public static void SaveEpisodeCompleted(int episode) { SetFlag("EpisodeCompleted_" + episode); }
	public static bool getEpisodeCompleted(int episode) { return GetFlag("EpisodeCompleted_" + episode); }
	public static void SaveEpisodeUnlocked(int episode) { SetFlag("EpisodeUnlocked_" + episode); }
	public static void SaveBestScore(int score) { PlayerPrefs.SetInt(BEST_SCORE, score); }
	public static int GetBestScore() { return PlayerPrefs.GetInt(BEST_SCORE, 0); }

	public static bool GetHasRatedUs() { return GetFlag(RATED_US); }
	public static void SetHasRatedUs() { SetFlag(RATED_US); }
	public static bool GetHasLikedFB() { return GetFlag(LIKED_FB); }
	public static void SetHasLikedFB() { SetFlag(LIKED_FB); }

	// Jets.
	public static Constant.PlayerPlane getSelectedPlane() { return (Constant.PlayerPlane)PlayerPrefs.GetInt(SELECTED_PLANE, (int)Constant.PlayerPlane.Plane1); }
	public static void setSelectedPlane(Constant.PlayerPlane plane) { PlayerPrefs.SetInt(SELECTED_PLANE, (int)plane); }
	/// <summary>Plane1 is always owned; None never is.</summary>
	public static bool getPlaneUnlockStatus(Constant.PlayerPlane plane)
	{
		return plane == Constant.PlayerPlane.Plane1 || (plane != Constant.PlayerPlane.None && GetFlag("PlaneUnlocked_" + plane));
	}
	public static void setPlaneUnlockStatus(Constant.PlayerPlane plane) { SetFlag("PlaneUnlocked_" + plane); }
}
