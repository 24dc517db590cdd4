using System.Linq;
using UnityEngine;

// Each test starts the program afresh in a scene and drives it with the example's typed commands.
public abstract class GameTest
{
	protected static void Start(string scene)
	{
		Scenes.Setup();
		Host.Load(scene);
		Host.Step(2);
	}

	protected static string Run(params string[] lines) => string.Concat(lines.Select(Commands.Run));

	protected static int Pref(string key) => PlayerPrefs.GetInt(key);

	protected static bool Shown(string name)
	{
		var go = GameObject.Find(name);
		return go != null && go.activeInHierarchy;
	}

	protected static string Text(string name) => GameObject.Find(name).GetComponent<UILabel>().text;
}
