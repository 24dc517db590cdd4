// Plain stand-in for the Unity engine: GameObject, Component, Behaviour, MonoBehaviour, Transform, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Objects, components and transforms are kept in the Engine's shared lists. Scripts are woken
	/// through Engine.Activate when they are added or enabled. Coroutines advance in the
	/// Coroutines.Run passes that Host.Step makes after Update and at the frame's end.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeSelfRaw = true, keep, prefabRoot, prefab;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddRaw(typeof(Transform), true);
			Engine.objects.Add(this);
		}
		public bool activeSelf => activeSelfRaw;
		public bool activeInHierarchy => activeSelfRaw && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool inScene => !destroyed && !prefab;
		public void SetActive(bool value)
		{
			if (value == activeSelfRaw || destroyed) return;
			bool was = activeInHierarchy;
			activeSelfRaw = value;
			if (was != activeInHierarchy) Engine.ActiveChanged(this);
		}

		internal Component AddRaw(Type t, bool enabled)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			c.go = this;
			if (c is Behaviour b) b.enabledRaw = enabled;
			components.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		static readonly HashSet<(GameObject, Type)> adding = new HashSet<(GameObject, Type)>();
		public Component AddComponent(Type t)
		{
			adding.Add((this, t));
			foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type r in rc.types)
					if (GetComponent(r) == null && !adding.Any(a => a.Item1 == this && r.IsAssignableFrom(a.Item2))) AddComponent(r);
			adding.Remove((this, t));
			Component c = AddRaw(t, true);
			if (c is MonoBehaviour mb) Engine.Activate(mb);
			return c;
		}

		public T GetComponent<T>() { foreach (Component c in components) if (c is T t && !c.destroyed) return t; return default; }
		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool inactive, List<T> list)
		{
			if (!inactive && !go.activeInHierarchy) return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform ch in go.transform.children) Collect(ch.gameObject, inactive, list);
		}

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) return;
			bool any = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) any |= Engine.Call(mb, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = parts.Length - 1;
				for (; i >= 0 && t != null && t.name == parts[i]; i--) t = t.parent;
				if (i < 0 && (!rooted || t == null)) return go;
			}
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.SceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go.name; set => go.name = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value, options);
	}

	public class Behaviour : Component
	{
		internal bool enabledRaw = true;
		public bool enabled
		{
			get => enabledRaw;
			set
			{
				if (value == enabledRaw) return;
				enabledRaw = value;
				if (this is MonoBehaviour mb) { if (value) Engine.Activate(mb); else Engine.Deactivate(mb); }
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started, onEnabled;
		public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var m = Engine.Method(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Coroutines.Start(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null), methodName);
		}
		public void StopCoroutine(string methodName) => Coroutines.StopAll(c => c.owner == this && c.name == methodName);
		public static void print(object message) => Debug.Log(message);
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
	}

	static class Coroutines
	{
		static readonly List<Coroutine> all = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var c = new Coroutine { owner = owner, name = name };
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			c.stack.Push(routine);
			all.Add(c);
			Advance(c);
			return c;
		}
		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogError(e.ToString()); moved = false; c.stack.Clear(); }
				if (!moved)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					if (c.stack.Count == 0) { Stop(c); foreach (Coroutine p in all.FindAll(p => p.wait == c)) Advance(p); }
					continue;
				}
				if (top.Current is IEnumerator e2) { c.stack.Push(e2); continue; }
				c.wait = top.Current;
				c.frame = Time.frameCount;
				if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
				return;
			}
		}
		// One pass: after Update (endOfFrame false) or at the frame's end (true).
		internal static void Run(bool endOfFrame)
		{
			foreach (Coroutine c in all.ToArray())
			{
				if (c.done) continue;
				if (!Object.Alive(c.owner) || !c.owner.gameObject.activeInHierarchy) { Stop(c); continue; }
				bool ready = c.wait is WaitForEndOfFrame ? endOfFrame
					: !endOfFrame && c.frame < Time.frameCount && (c.wait is WaitForSeconds ? c.until <= Time.time : c.wait is Coroutine k ? k.done : true);
				if (ready) Advance(c);
			}
		}
		static void Stop(Coroutine c) { c.done = true; all.Remove(c); }
		internal static void StopAll(Predicate<Coroutine> which) { foreach (Coroutine c in all.FindAll(which)) Stop(c); }
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] Transform parentRaw;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent { get => parentRaw; set => SetParent(value); }
		public Transform root => parentRaw == null ? this : parentRaw.root;
		public int childCount => children.Count;
		public Transform GetChild(int i) => children[i];
		/// <summary>
		/// The loop walks a copy of the child list made when it starts, so children added or
		/// removed during it are not seen; Unity's enumerator reads the live children by index.
		/// </summary>
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
		internal void SetParentRaw(Transform p)
		{
			parentRaw?.children.Remove(this);
			parentRaw = p;
			p?.children.Add(this);
			MarkPrefab(p != null ? p.go.prefab : go.prefabRoot);
		}
		void MarkPrefab(bool prefab) { go.prefab = prefab; foreach (Transform ch in children) ch.MarkPrefab(prefab); }
		// Keeps the world position, rotation and scale, as Unity does.
		void SetParent(Transform p)
		{
			Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
			SetParentRaw(p);
			position = pos; rotation = rot;
			Vector3 ps = p == null ? Vector3.one : p.lossyScale;
			localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
		}

		public Vector3 position
		{
			get => parentRaw == null ? localPosition : parentRaw.TransformPoint(localPosition);
			set => localPosition = parentRaw == null ? value : parentRaw.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentRaw == null ? localRotation : parentRaw.rotation * localRotation;
			set => localRotation = parentRaw == null ? value : Quaternion.Inverse(parentRaw.rotation) * value;
		}
		public Vector3 lossyScale => parentRaw == null ? localScale : Vector3.Scale(parentRaw.lossyScale, localScale);
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentRaw == null ? q : parentRaw.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = Quaternion.Inverse(localRotation) * ((parentRaw == null ? p : parentRaw.InverseTransformPoint(p)) - localPosition);
			return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
		}

		public Transform FindChild(string name) => Find(name);
		public Transform Find(string name) => Find(name.Split('/'), 0);
		Transform Find(string[] parts, int i)
		{
			foreach (Transform ch in children)
				if (ch.name == parts[i])
				{
					Transform r = i == parts.Length - 1 ? ch : ch.Find(parts, i + 1);
					if (r != null) return r;
				}
			return null;
		}
	}
}
