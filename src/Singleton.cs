using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	private static T instance;

	/// <summary>
	/// The one in the scene, else a new object that is kept across scene loads.
	/// </summary>
	public static T Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<T>();
			}
			if (instance == null) {
				instance = new GameObject(typeof(T).Name).AddComponent<T>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}
}
