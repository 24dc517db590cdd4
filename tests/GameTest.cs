using System.Linq;
using UnityEngine;
using Xunit;

// Each test starts the program afresh in a scene and drives it with the example's typed commands.
public abstract class GameTest
{
	// A fresh start in scene, over what an earlier run saved.
	protected static void Start(string scene, params (string key, int value)[] saved)
	{
		Scenes.Setup();
		foreach (var (key, value) in saved) PlayerPrefs.SetInt(key, value);
		Host.Load(scene);
		Host.Step(2);
	}

	// As LevelButton / NewGameButton do from the menu: the tracker's world, level and mode, then `World`. The help
	// pop-ups count as seen unless prefs say otherwise; prefs are what earlier play would have saved.
	protected static void Play(int world, int level, bool story = false, params (string key, int value)[] prefs)
	{
		Start("_MainMenu");
		PlayerPrefs.SetInt("PopUpHelpScreenBasicShown", 1);
		PlayerPrefs.SetInt("PopUpHelpScreenCheckpointShown", 1);
		foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
		var menu = LevelMenuTracker.Instance;
		(menu.WorldMenu, menu.Level, menu.StoryMode, menu.InGameScene) = (world, level, story, true);
		Host.Load("World");
		Host.Step(2);
	}

	// Draw mode, a drag from the dragon through the points, Go, then game time.
	protected static string Go(string points, float seconds) => Run("tap DrawButton", "wait 1", "drag " + points, "tap GoButton", "wait " + seconds);

	protected static bool Enabled(string name) => GameObject.Find(name).GetComponent<UIButton>().isEnabled;
	protected static int Played(string name, string tween) => iTweenEvent.GetEvent(GameObject.Find(name), tween).playCount;
	protected static void NoErrors() => Assert.DoesNotContain(Host.Log, l => l.StartsWith("Error: "));

	protected static string Run(params string[] lines) => string.Concat(lines.Select(Commands.Run));

	protected static int Pref(string key) => PlayerPrefs.GetInt(key);

	protected static bool Shown(string name)
	{
		var go = GameObject.Find(name);
		return go != null && go.activeInHierarchy;
	}

	protected static string Text(string name) => GameObject.Find(name).GetComponent<UILabel>().text;
}
