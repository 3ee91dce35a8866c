// The start: plays the engine's part. It shows the splash scene, then loads the level's scene,
// drags the ship across the screen like a finger would and runs the frame loop until the result
// screen has shown (or a time limit), printing what happens. Game logic stays in src/.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Program
{
	public const float TimeLimit = 300f;

	public static int Main(string[] args)
	{
		int episode = args.Length > 0 ? int.Parse(args[0]) : 1;
		int level = args.Length > 1 ? int.Parse(args[1]) : 1;
		if (episode < 1 || episode > 5 || level < 1 || level > Constant.LEVEL_PER_EPISODE)
		{
			Console.Error.WriteLine("usage: dotnet run --project example [episode 1-5] [level 1-10]");
			return 2;
		}
		string prefs = Path.Combine(Application.persistentDataPath, "prefs.txt");
		PlayerPrefs.UseFile(prefs);
		Console.WriteLine("saved progress: " + prefs);

		Splash();
		Console.WriteLine("splash: " + Application.targetFrameRate + " fps, scene asked for: " + Application.loadedLevelName);
		Play(episode, level, Console.WriteLine);
		PlayerPrefs.Save();
		return 0;
	}

	/// <summary>The splash scene: SplashScript and the Upsight manager, for one frame.</summary>
	public static void Splash()
	{
		Engine.BeginScene();
		Build.Add<SplashScript>(Build.Obj("Splash"));
		Build.Add<UpsightAdmanager>(Build.Obj("UpsightAdmanager", null, 0, 0, 0, "UpsightManager"), u => { u.androidAppToken = "YOUR_UPSIGHT_TOKEN"; u.androidAppSecret = "YOUR_UPSIGHT_SECRET"; });
		Engine.EndScene();
		Engine.Step();
	}

	/// <summary>Plays the level to its result screen, telling out each event; returns that screen
	/// (null if the time limit came first).</summary>
	public static LevelCompleteScript Play(int episode, int level, Action<string> tell)
	{
		Constant.CURRENT_EP = episode;
		Constant.CURRENT_LVL = level;
		Constant.resumeGame();
		bool tutorial = !PreferenceManager.getHasTutorialPlayed();
		tell(tutorial ? "new player: the game starts the tutorial level first" : "playing episode " + episode + " level " + level);
		GameScene scene = GameScene.Load(episode);
		int parts = 0;
		Action partDown = () => tell("boss part destroyed (" + ++parts + ")");
		Boss5PartCollosion.onPartDestroyedEvent += partDown;
		TankPartCollision.onPartDestroyedEvent += partDown;

		int wave = 0, kills = 0, queued = 0;
		bool bossShown = false, resultShown = false;
		Dictionary<PickUpScript, string> pickups = new Dictionary<PickUpScript, string>();
		float t = 0;
		Input.SetMouse(true, scene.ship.transform.position);
		for (; t < TimeLimit && !resultShown; t += 1f / 60)
		{
			Engine.Step();
			// A finger on the ship, then sweeping it from side to side.
			Input.SetMouse(true, new Vector3(240 + 180 * Mathf.Sin(t * 0.9f), 200 + 60 * Mathf.Sin(t * 0.4f), 0));
			int now = scene.waves.airEnemies.Count;
			if (now > 0 && queued == 0) tell("wave " + ++wave + ": " + now + " groups");
			queued = now;
			for (; kills < (int)Constant.EnemyDeathCount; kills++) tell("kill " + (kills + 1));
			foreach (PickUpScript p in new List<PickUpScript>(pickups.Keys))
				if (p == null) { tell("pickup caught: " + pickups[p]); pickups.Remove(p); }
				else if (p.mPickUp != null) pickups[p] = p.mPickUp.isSecondaryWeaponUpgrade ? p.mPickUp.mSecondaryWeaponType.ToString() : p.mPickUp.mType.ToString();
			foreach (PickUpScript p in UnityEngine.Object.FindObjectsOfType(typeof(PickUpScript)))
				if (!pickups.ContainsKey(p) && p.transform.position.y > -40) pickups[p] = "?";
			if (!bossShown && scene.boss != null && scene.boss.activeSelf) { bossShown = true; tell("boss started: " + scene.boss.name); }
			resultShown = scene.control.isLevelCompleteFailShown;
		}
		Input.SetMouse(false, Vector3.zero);
		Boss5PartCollosion.onPartDestroyedEvent -= partDown;
		TankPartCollision.onPartDestroyedEvent -= partDown;
		if (!resultShown)
		{
			tell("time limit reached after " + TimeLimit + " s: no result screen");
			return null;
		}
		tell("result shown after " + t.ToString("0.0") + " s: " + (scene.control.isWon ? "won" : "failed"));
		tell("stars " + Constant.getStars() + ", score " + Constant.getScore() + ", kills " + (int)Constant.EnemyDeathCount + " of " + Constant.GroundEnemyCount + " spawned");
		tell("saved: coins " + PreferenceManager.GetCoins() + ", cash " + PreferenceManager.GetCash());
		LevelCompleteScript result = scene.root.GetComponentsInChildren<LevelCompleteScript>()[0];
		if (!tutorial)
		{
			// The player's choice on the result screen: next after a win, the main menu after a loss.
			string button = scene.control.isWon ? "ButtonsLevelComplete/BtnNext" : "ButtonsLevelFail/BtnMainMenu";
			result.transform.Find(button).GetComponent<tk2dButton>().Click();
		}
		Engine.Run(3);
		tell("scene asked for next: " + Application.loadedLevelName);
		return result;
	}
}
