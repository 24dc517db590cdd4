using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Made on first use in each scene and destroyed with it; observers add themselves again in their
/// Awake. Observers destroyed since they were added compare equal to null and are dropped.
/// </summary>
public class NotificationCenter : MonoBehaviour {
	private static NotificationCenter defaultCenter;
	private Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

	public static NotificationCenter DefaultCenter {
		get {
			if (defaultCenter == null) {
				defaultCenter = new GameObject("_NotificationCenter").AddComponent<NotificationCenter>();
			}
			return defaultCenter;
		}
	}

	public void AddObserver(Component observer, string name) {
		List<Component> list;
		if (!observers.TryGetValue(name, out list)) {
			list = new List<Component>();
			observers.Add(name, list);
		}
		if (!list.Contains(observer)) {
			list.Add(observer);
		}
	}

	public void PostNotification(Component aSender, string aName) {
		List<Component> list;
		if (!observers.TryGetValue(aName, out list)) {
			return;
		}
		list.RemoveAll(observer => observer == null);
		Notification notification = new Notification(aSender, aName);
		// A copy, as receivers may add observers while it is sent.
		foreach (Component observer in list.ToArray()) {
			observer.SendMessage(aName, notification, SendMessageOptions.DontRequireReceiver);
		}
	}
}
