// Stand-in for the Unity 4 engine API (UnityEngine): Time, Input, Screen, Application, Debug,
// Resources, PlayerPrefs, Handheld and the enums the game uses. Members marked "stand-in only" are
// for the host (the example and the tests), not Unity API.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		/// <summary>Advances by the unscaled steps of the frame loop, not the wall clock.</summary>
		public static float realtimeSinceStartup { get; internal set; }
		internal static void Reset() { deltaTime = time = realtimeSinceStartup = 0; timeScale = 1; }
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		static bool mouse, mouseWas, nextMouse;
		static Vector3 nextPosition;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysWere = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
		public static bool multiTouchEnabled = true;
		public static Vector3 mousePosition { get; private set; }

		/// <summary>Stand-in only: the mouse (the first touch) for the next frame.</summary>
		public static void SetMouse(bool pressed, Vector3 position) { nextMouse = pressed; nextPosition = position; }
		/// <summary>Stand-in only: a key held or released from the next frame.</summary>
		public static void SetKey(KeyCode key, bool pressed) { if (pressed) nextKeys.Add(key); else nextKeys.Remove(key); }

		internal static void BeginFrame()
		{
			mouseWas = mouse;
			mouse = nextMouse;
			mousePosition = nextPosition;
			keysWere.Clear();
			keysWere.UnionWith(keys);
			keys.Clear();
			keys.UnionWith(nextKeys);
		}
		internal static void Reset() { mouse = mouseWas = nextMouse = false; nextPosition = Vector3.zero; mousePosition = Vector3.zero; keys.Clear(); keysWere.Clear(); nextKeys.Clear(); }

		public static bool GetMouseButton(int button) { return button == 0 && mouse; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouse && !mouseWas; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !mouse && mouseWas; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !keysWere.Contains(key); }
	}

	public static class Screen
	{
		public static int width { get { return 480; } }
		public static int height { get { return 800; } }
	}

	public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static int targetFrameRate = -1;
		public static string loadedLevelName = "";
		/// <summary>Stand-in only: every URL opened, in order.</summary>
		public static readonly List<string> openedURLs = new List<string>();
		public static string persistentDataPath { get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "shmup"); } }

		/// <summary>Destroys every object not kept with DontDestroyOnLoad at the end of the frame;
		/// the host builds the next scene.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void OpenURL(string url) { openedURLs.Add(url); }
		internal static void Reset() { loadedLevelName = ""; openedURLs.Clear(); targetFrameRate = -1; platform = RuntimePlatform.Android; }
	}

	public static class Debug
	{
		/// <summary>Stand-in only: every line goes here (message, isError); by default to the console.</summary>
		public static Action<string, bool> listener = (message, isError) => Console.WriteLine(isError ? "ERROR: " + message : message);
		public static void Log(object message) { listener(message == null ? "Null" : message.ToString(), false); }
		public static void LogError(object message) { listener(message == null ? "Null" : message.ToString(), true); }
	}

	public static class Resources
	{
		/// <summary>Reads Resources/path.txt beside the program; null when absent, as Unity.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return systemTypeInstance == typeof(TextAsset) && File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = path } : null;
		}
	}

	/// <summary>Kept in memory; Save writes them to a file when the host has named one (UseFile).</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		/// <summary>Stand-in only: keep the prefs in this file, loading what it holds.</summary>
		public static void UseFile(string path)
		{
			file = path;
			values.Clear();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
			}
		}
		public static void Save()
		{
			if (file == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in values) lines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(file, lines);
		}
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
		public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out string v) ? v : defaultValue; }
	}

	public static class Handheld
	{
		/// <summary>Stand-in only: how often the device was asked to vibrate.</summary>
		public static int vibrations;
		public static void Vibrate() { vibrations++; }
	}
}
