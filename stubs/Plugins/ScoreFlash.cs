// Stand-in for ScoreFlash and ScoreFlashFollow3D (score pop-up texts): each keeps the texts pushed to it.
using System.Collections.Generic;
using UnityEngine;

public class ScoreFlash : MonoBehaviour
{
	static ScoreFlash instance;
	static ScoreFlash() { Host.Resetting += () => instance = null; }

	// The one in the scene, else a new one.
	public static ScoreFlash Instance
	{
		get { if (!instance) instance = new GameObject("ScoreFlash").AddComponent<ScoreFlash>(); return instance; }
	}

	public List<string> Pushed { get; } = new List<string>();

	void Awake() { if (!instance) instance = this; }

	public void PushLocal(string text) { Pushed.Add(text); }
}

public class ScoreFlashFollow3D : MonoBehaviour
{
	public List<string> Pushed { get; } = new List<string>();

	public void Push(string text) { Pushed.Add(text); }
}
