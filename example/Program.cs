/*
 * Starts the host, loads the first scene, then runs one typed command per standard-input line
 * until the application quits, input ends, or the line is quit. Commands.Run turns each line
 * either into host actions or into text describing the scene. Taps, drags, keys, context-menu
 * calls and offers end with Host.Step, so their effects show before the next command. Run compares
 * the host's load count before and after each command to report a scene change and step its first
 * frames. Object lookups go through Find, which accepts a name or the end of a slash-separated
 * path as Path prints it.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

// The start: the host's part (settings, scenes, frames) and typed commands on standard input.
public static class Program
{
	public static void Main(string[] args)
	{
		// Setup registers layers and scenes and clears static state, so it must run before the
		// first Load.
		Scenes.Setup();
		Host.Echo = true;
		// Preferences persist in a text file under the user's local application data folder.
		PlayerPrefs.File = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DragonPathGame", "prefs.txt");
		// The first argument, if any, names the starting scene; otherwise the intro loads.
		Host.Load(args.Length > 0 ? args[0] : "_Intro");
		Host.Step();
		string line;
		while (!Application.HasQuit && (line = Console.ReadLine()) != null && line.Trim() != "quit") Console.Write(Commands.Run(line));
	}
}

public static class Commands
{
	public static string Run(string line)
	{
		var o = new StringBuilder();
		// Splits once: the first word is the command, and the trimmed rest is its argument, which
		// may contain spaces.
		var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		// Snapshot of the load count; any command that loads a scene changes it.
		int loads = Host.Loads;
		try
		{
			switch (words.Length > 0 ? words[0] : "")
			{
				case "": case "quit": break;
				case "tap": Tap(arg, o); break;
				// Each argument is an x,z ground point. With no points, points[0] throws and the
				// catch below reports it.
				case "drag": Drag(arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Ground).ToArray()); break;
				case "key":
					// Key names match KeyCode members case-insensitively, e.g. key escape.
					if (Enum.TryParse(arg, true, out KeyCode key)) { Host.PressKey(key); Host.Step(); }
					else o.AppendLine("unknown key: " + arg);
					break;
				// Seconds, parsed with the invariant culture so 0.5 reads the same in any locale.
				case "wait": Host.Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				case "show":
					// One object can yield several lines: one each for a label, a button, a slider
					// and a playing source. Sources at volume 0.005 or less count as silent.
					foreach (var go in Host.AllObjects.Where(Active))
					{
						var label = go.GetComponent<UILabel>(); var button = go.GetComponent<UIButton>(); var slider = go.GetComponent<UISlider>(); var audio = go.GetComponent<AudioSource>();
						if (label) o.AppendLine(Path(go) + ": \"" + label.text + "\"");
						if (button) o.AppendLine(Path(go) + (button.isEnabled ? " [button]" : " [button, disabled]"));
						if (slider) o.AppendLine(Path(go) + " = " + slider.sliderValue.ToString("0.00", CultureInfo.InvariantCulture));
						if (audio && audio.isPlaying && audio.volume > 0.005f) o.AppendLine(Path(go) + " plays " + audio.clip?.name + " at volume " + audio.volume.ToString("0.00", CultureInfo.InvariantCulture));
					}
					break;
				case "where":
					var obj = Find(arg);
					if (obj) o.AppendLine(Path(obj) + " at " + obj.transform.position + (Active(obj) ? ", active" : ", inactive"));
					else o.AppendLine("no object " + arg);
					break;
				// Every key is read and printed as an int.
				case "prefs": foreach (var k in PlayerPrefs.Keys) o.AppendLine(k + " = " + PlayerPrefs.GetInt(k)); break;
				case "menu": Menu(arg.Split(' ', StringSplitOptions.RemoveEmptyEntries), o); break;
				case "offer": if (!Offer(arg)) o.AppendLine("no one takes offers here"); Host.Step(); break;
				default: o.AppendLine("unknown command: " + words[0]); break;
			}
		}
		catch (Exception e) { o.AppendLine("error: " + (e.InnerException ?? e).Message); }
		if (Application.HasQuit) o.AppendLine("[application quit]");
		if (Host.Loads != loads) { Host.Step(2); o.AppendLine("[scene " + Host.CurrentScene + "]"); } // its first frames show before a tap
		return o.ToString();
	}

	static bool Active(GameObject go) => go.activeInHierarchy;

	static string Path(GameObject go) => go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;

	/// <summary>
	/// Tries GameObject.Find first, then the first object in Host.AllObjects whose name matches or
	/// whose path ends in /name. So Panel-Shop/BackButton can single out one of several same-named
	/// buttons.
	/// </summary>
	static GameObject Find(string name) => GameObject.Find(name) ?? Host.AllObjects.FirstOrDefault(g => g.name == name || Path(g).EndsWith("/" + name));

	// OnClick as NGUI delivers it: to an active object whose UIButton, if any, is enabled.
	static void Tap(string name, StringBuilder o)
	{
		// Missing, inactive and disabled targets get a message and no frame step.
		var go = Find(name);
		var button = go ? go.GetComponent<UIButton>() : null;
		if (!go) o.AppendLine("no object " + name);
		else if (!Active(go)) o.AppendLine(name + " is not active");
		else if (button && !button.isEnabled) o.AppendLine(name + " is disabled");
		else { go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); Host.Step(); }
	}

	static Vector3 Ground(string xz)
	{
		var v = xz.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
		return new Vector3(v[0], 0, v[1]);
	}

	// Pointer down at the first ground point, through the others in steps of at most half a unit a frame, then up.
	// On a menu's paged panel the drag swipes the pages as NGUI would: the content follows the pointer (times the
	// panel's scale) and centres the nearest page on release.
	static void Drag(Vector3[] points)
	{
		var center = Host.AllObjects.Where(Active).Select(g => g.GetComponent<UICenterOnChild>()).FirstOrDefault(c => c);
		Vector3 last = Camera.main.WorldToScreenPoint(points[0]);
		Host.SetPointer(last);
		Host.SetButton(0, true);
		Host.Step();
		for (int i = 1; i < points.Length; i++)
		{
			// Half-unit steps, at least one per segment: points 2 units apart take 4 frames, and a
			// repeated point takes 1.
			int steps = Mathf.Max(1, (int)Math.Ceiling(Vector3.Distance(points[i - 1], points[i]) / 0.5f));
			for (int s = 1; s <= steps; s++)
			{
				var screen = Camera.main.WorldToScreenPoint(Vector3.Lerp(points[i - 1], points[i], (float)s / steps));
				// Screen-pixel motion times the panel's scale gives the UI-unit distance Scroll
				// expects.
				if (center) MenuScenes.Scroll(center, (screen.x - last.x) * center.transform.parent.GetComponent<UIDraggablePanel>().scale.x, false);
				Host.SetPointer(last = screen);
				Host.Step();
			}
		}
		Host.SetButton(0, false);
		// On release the nearest page snaps into place.
		if (center) MenuScenes.Scroll(center, 0, true);
		Host.Step();
	}

	// menu NAME ITEM [ARG...]: the [ContextMenu(ITEM)] method of NAME's scripts; missing arguments are 0.
	static void Menu(string[] a, StringBuilder o)
	{
		var go = a.Length > 1 ? Find(a[0]) : null;
		// Collects every public or private instance method, across all MonoBehaviours on the
		// object, whose ContextMenu item equals ITEM; every match is invoked.
		var hits = go ? go.GetComponents<MonoBehaviour>().SelectMany(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.Where(m => m.GetCustomAttribute<ContextMenu>()?.menuItem == a[1]).Select(m => (c, m))).ToList() : null;
		if (hits == null || hits.Count == 0) { o.AppendLine("no menu item " + string.Join(" ", a)); return; }
		foreach (var (c, m) in hits)
			m.Invoke(c, m.GetParameters().Select((p, i) => (object)(a.Length > i + 2 ? int.Parse(a[i + 2]) : 0)).ToArray());
		Host.Step();
	}

	// offer "MESSAGE" REF=QTY ...: the Batch stand-in redeems an offer with that message and those resources.
	static bool Offer(string arg)
	{
		// The argument must open with a quoted message, and end is the closing quote. So "Thanks"
		// lives=2 gives message Thanks and one resource lives with quantity 2.
		int end = arg.IndexOf('"', 1);
		var offer = new Batch.Offer();
		offer.AdditionalParameters["reward_message"] = arg.Substring(1, end - 1);
		foreach (var r in arg.Substring(end + 1).Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => s.Split('=')))
			offer.Resources.Add(new Batch.Resource { Reference = r[0], Quantity = int.Parse(r[1]) });
		// Run prints a notice when Redeem returns false and steps a frame either way.
		return Batch.BatchPlugin.Redeem(offer);
	}
}
