// Stand-in for iTweenEvent (the iTween visual editor's named tweens): the tween is editor data; Play is counted.
using UnityEngine;

public class iTweenEvent : MonoBehaviour
{
	public string tweenName = "";
	public int playCount { get; private set; }

	public static iTweenEvent GetEvent(GameObject obj, string name)
	{
		foreach (iTweenEvent e in obj.GetComponents<iTweenEvent>())
			if (e.tweenName == name) return e;
		throw new System.ArgumentException("No iTweenEvent '" + name + "' on " + obj.name);
	}

	public void Play() { playCount++; }
}
