// A plain stand-in for the Unity engine (no rendering, no sound): this file is its host entry,
// which registers scenes by name and loads them, steps frames at a fixed delta, feeds pointer, buttons
// and keys, keeps the log and resets every state between tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Each Step runs one frame in a fixed order: pending Starts, Update, coroutines, LateUpdate,
	/// triggers, end-of-frame coroutines, queued destroys, and then any level load asked for during
	/// that frame. Objects flagged to be kept survive a Load.
	/// </summary>
	public static class Host
	{
		public static float FrameDelta = 1f / 30f;
		public static event Action Resetting;
		public static readonly List<string> Log = new List<string>();
		public static bool Echo;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		public static string CurrentScene { get; private set; } = "";
		public static int Loads { get; private set; }
		public static IEnumerable<GameObject> AllObjects => Engine.SceneObjects();

		public static void Reset()
		{
			Engine.Reset();
			PlayerPrefs.File = null;
			scenes.Clear();
			LayerMask.ResetNames();
			Log.Clear();
			Input.Clear();
			Time.time = Time.deltaTime = Time.realTime = 0; Time.timeScale = 1; Time.frameCount = 0;
			Random.rng = new System.Random(1);
			CurrentScene = "";
			Application.pendingLevel = null; Application.HasQuit = false;
			AudioListener.volume = 1;
			Advertisements.Advertisement.NextResult = Advertisements.ShowResult.Finished;
			Resetting?.Invoke();
		}

		public static void SetLayer(int index, string name) => LayerMask.names[index] = name;
		public static void RegisterScene(string name, Action build) => scenes[name] = build;

		public static void Load(string name)
		{
			if (!scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in Engine.SceneObjects()) if (go.transform.parent == null && !go.keep) Engine.DestroyNow(go);
			CurrentScene = name;
			Loads++;
			Engine.building = true;
			try { build(); }
			finally { Engine.building = false; }
			Engine.ActivateAll();
		}

		public static void Step(int frames = 1)
		{
			for (int f = 0; f < frames; f++)
			{
				Time.frameCount++;
				Time.deltaTime = FrameDelta * Time.timeScale;
				Time.time += Time.deltaTime;
				Time.realTime += FrameDelta;
				Input.BeginFrame();
				Engine.StartAll();
				Engine.ForEachScript("Update", mb => mb.started);
				Coroutines.Run(false);
				Engine.ForEachScript("LateUpdate", mb => mb.started);
				Physics.Triggers();
				Coroutines.Run(true);
				Engine.RunDestroyQueue(false);
				string level = Application.pendingLevel;
				Application.pendingLevel = null;
				if (level != null) Load(level);
			}
		}
		public static void Wait(float seconds) => Step((int)Math.Ceiling(seconds / FrameDelta - 1e-3));

		public static GameObject NewPrefab(string name)
		{
			var go = new GameObject(name) { prefabRoot = true };
			go.transform.SetParentRaw(null);
			return go;
		}
		public static void SetPointer(Vector3 screenPos) => Input.mousePosition = screenPos;
		public static void SetButton(int button, bool down)
		{
			Input.held[button] = down;
		}
		public static void PressKey(KeyCode key) => Input.pendingKeys.Add(key);
	}
}
