using UnityEngine;

// Small builders shared by the example's scenes: objects carry only what the scripts look up.
public static class Build
{
	public static GameObject Obj(string name, GameObject parent = null, string tag = null)
	{
		var go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
		}
		if (tag != null) go.tag = tag;
		return go;
	}

	public static T Button<T>(string name, GameObject parent) where T : Component
	{
		var go = Obj(name, parent);
		go.AddComponent<UIButton>();
		go.AddComponent<BoxCollider>();
		return go.AddComponent<T>();
	}

	public static UILabel Label(string name, GameObject parent, string text = "")
	{
		var label = Obj(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	public static AudioClip Clip(string name, float length = 1f)
	{
		return new AudioClip(name, length);
	}

	// Named tween events (editor data) on the object, for iTweenEvent.GetEvent.
	public static void Events(GameObject go, params string[] names)
	{
		foreach (string name in names) go.AddComponent<iTweenEvent>().tweenName = name;
	}

	// The objects every scene holds and that outlive loads: the music player and the Batch manager.
	public static void Keepers(GameObject menuPopUp = null)
	{
		var music = Obj("MusicPlayer").AddComponent<PerpetualMusic>();
		music.drawSource = Music("DrawMusic", music.gameObject);
		music.rollSource = Music("RollMusic", music.gameObject);
		var batch = Obj("_BatchManager").AddComponent<BatchManager>();
		batch.BatchPlugin = batch.gameObject.AddComponent<Batch.BatchPlugin>();
		batch.redeemSound = Clip("Redeem");
		batch.mainMenuPopUp = menuPopUp;
	}

	static AudioSource Music(string name, GameObject parent)
	{
		var source = Obj(name, parent).AddComponent<AudioSource>();
		source.clip = Clip(name, 60f);
		source.loop = true;
		return source;
	}
}
