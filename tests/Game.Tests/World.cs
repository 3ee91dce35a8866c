using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Every test starts from a fresh world: engine, saved progress and the game's statics.</summary>
public abstract class GameTest
{
	protected readonly List<string> log = new List<string>();

	protected GameTest()
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		ResetStatics();
		Social.reports.Clear();
		StoreBilling.SetPaying(false);
		tk2dSpriteCollectionData.Default = Build.Collection(GameScene.SpriteNames);
		Debug.listener = (message, isError) => log.Add(isError ? "ERROR: " + message : message);
	}

	static readonly Dictionary<System.Reflection.FieldInfo, object> initial = new Dictionary<System.Reflection.FieldInfo, object>();

	/// <summary>The game's static state back to its start, as first seen.</summary>
	protected static void ResetStatics()
	{
		if (initial.Count == 0)
			foreach (System.Type type in new[] { typeof(Constant), typeof(AdManager) })
			foreach (System.Reflection.FieldInfo f in type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly) initial[f] = f.GetValue(null);
		foreach (KeyValuePair<System.Reflection.FieldInfo, object> f in initial) f.Key.SetValue(null, f.Value);
	}

	/// <summary>A played level: the player has done the tutorial.</summary>
	protected GameScene Level(int episode, int level = 1)
	{
		PreferenceManager.setHasTutorialPlayed();
		Constant.CURRENT_EP = episode;
		Constant.CURRENT_LVL = level;
		return GameScene.Load(episode);
	}

	/// <summary>A played level with its spawner off, after its first frame.</summary>
	protected GameScene QuietLevel(int episode = 1, int level = 1)
	{
		GameScene scene = Level(episode, level);
		scene.spawner.SetActive(false);
		Engine.Step();
		return scene;
	}

	protected static void Run(float seconds) { Engine.Run(seconds); }
	protected static bool RunUntil(System.Func<bool> done, float seconds = 120) { Engine.Run(seconds, done); return done(); }
}
