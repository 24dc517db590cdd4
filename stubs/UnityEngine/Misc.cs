// Plain stand-in for the Unity engine: Time, Input, Debug, Screen, Application, PlayerPrefs and the ad service.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27 }
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime => Host.FrameDelta;
		public static float timeScale { get; set; } = 1;
		internal static int frameCount;
		internal static float realTime;
	}

	public static class Input
	{
		internal static readonly bool[] held = new bool[3];
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), pendingKeys = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetMouseButton(int button) => held[button];
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		internal static void BeginFrame()
		{
			keys.Clear(); keys.UnionWith(pendingKeys); pendingKeys.Clear();
		}
		internal static void Clear()
		{
			Array.Clear(held, 0, 3);
			keys.Clear(); pendingKeys.Clear(); mousePosition = Vector3.zero;
		}
	}

	public static class Debug
	{
		static void Write(string line) { Host.Log.Add(line); if (Host.Echo) Console.WriteLine(line); }
		static string Text(object m) => m == null ? "Null" : m.ToString();
		public static void Log(object message) => Write(Text(message));
		public static void LogWarning(object message) => Write("Warning: " + Text(message));
		public static void LogError(object message) => Write("Error: " + Text(message));
	}

	public static class Screen
	{
		public static int width => 1136;
		public static int height => 640;
	}

	public static class Application
	{
		internal static string pendingLevel;
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static string loadedLevelName => Host.CurrentScene;
		public static bool HasQuit { get; internal set; }
		public static void LoadLevel(string name) => pendingLevel = name;
		public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);
		public static void Quit() => HasQuit = true;
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value)
		{
			ints[key] = value;
			if (file == null) return;
			System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
			System.IO.File.WriteAllLines(file, ints.Select(p => p.Key + "\t" + p.Value));
		}
		// The file that keeps the prefs between runs, as the engine does on disk: naming it loads it (a missing or
		// unreadable file starts with no prefs), and each SetInt writes it. Null (Host.Reset) keeps them in memory only.
		static string file;
		public static string File
		{
			set
			{
				ints.Clear();
				file = value;
				try { if (file != null && System.IO.File.Exists(file)) foreach (var p in System.IO.File.ReadAllLines(file).Select(l => l.Split('\t'))) ints[p[0]] = int.Parse(p[1]); }
				catch (Exception) { ints.Clear(); Debug.LogWarning("PlayerPrefs: " + file + " is unreadable, starting with no prefs"); }
			}
		}
		public static IEnumerable<string> Keys => ints.Keys.OrderBy(k => k, StringComparer.Ordinal).ToList();
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }
	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}
	// The ad service: always ready; an ad "plays" at once and reports NextResult (Finished unless a test sets it).
	public static class Advertisement
	{
		public static ShowResult NextResult = ShowResult.Finished;
		public static bool IsReady(string zoneId = null) => true;
		public static void Show(string zoneId = null, ShowOptions options = null) => options?.resultCallback?.Invoke(NextResult);
	}
}
