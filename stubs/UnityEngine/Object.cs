// Plain stand-in for the Unity engine: Object (null semantics, Instantiate, Destroy) and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objName = "";
		public virtual string name { get => objName; set => objName = value; }
		public override string ToString() => name + " (" + GetType().FullName + ")";

		internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object x ? this == x : o == null && !Alive(this);
		public override int GetHashCode() => base.GetHashCode();

		public static Object Instantiate(Object original) => Engine.Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);
		public static void Destroy(Object obj, float t = 0) { if (Alive(obj)) Engine.destroyQueue.Add((obj, Time.time + t, false)); }
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go) go.transform.root.gameObject.keep = true;
		}
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.SceneObjects())
				if (go.activeInHierarchy) { T c = go.GetComponent<T>(); if (c != null) return c; }
			return null;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type[] types;
		/// <summary>
		/// Unlike Unity, which also has a constructor taking three types, this stub accepts only
		/// one or two.
		/// </summary>
		public RequireComponent(Type t) { types = new[] { t }; }
		public RequireComponent(Type t, Type t2) { types = new[] { t, t2 }; }
	}
	[AttributeUsage(AttributeTargets.Method)]
	public class ContextMenu : Attribute { public string menuItem; public ContextMenu(string name) { menuItem = name; } }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

	// The engine's internals: object lists, the life cycle, copying.
	static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(Object obj, float time, bool real)> destroyQueue = new List<(Object, float, bool)>();
		internal static bool building;

		internal static List<GameObject> SceneObjects() => objects.FindAll(g => g.inScene);

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo Method(Type t, string name)
		{
			if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
			for (Type k = t; m == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType)
				foreach (MethodInfo mi in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition) { m = mi; break; }
			return methods[(t, name)] = m;
		}
		internal static bool Call(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = Method(mb.GetType(), name);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
			object r;
			try { r = m.Invoke(mb, args); }
			catch (Exception e) { Debug.LogError(e is TargetInvocationException ? e.InnerException : e); return true; }
			if (r is IEnumerator en) mb.StartCoroutine(en);
			return true;
		}

		static IEnumerable<MonoBehaviour> Scripts(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) yield return mb;
		}

		// Awake (first time) and OnEnable for a script whose object is active in the scene.
		internal static void Activate(MonoBehaviour mb)
		{
			if (building || !mb.gameObject.inScene || !mb.gameObject.activeInHierarchy || mb.destroyed) return;
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.enabled && !mb.onEnabled && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.onEnabled = true; Call(mb, "OnEnable"); }
		}
		internal static void Deactivate(MonoBehaviour mb)
		{
			if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
		}
		// Called after an object's active state changed: walks the subtree.
		internal static void ActiveChanged(GameObject go)
		{
			bool on = go.activeInHierarchy;
			foreach (MonoBehaviour mb in Scripts(go)) if (on) Activate(mb); else Deactivate(mb);
			if (!on) Coroutines.StopAll(c => c.owner.gameObject == go);
			foreach (Transform ch in go.transform.children.ToArray()) if (ch.gameObject.activeSelf) ActiveChanged(ch.gameObject);
		}
		internal static void ActivateAll()
		{
			foreach (GameObject go in SceneObjects()) if (go.activeInHierarchy) foreach (MonoBehaviour mb in Scripts(go)) Activate(mb);
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.Alive(obj)) return;
			if (obj is GameObject go)
			{
				foreach (Transform ch in go.transform.children.ToArray()) DestroyNow(ch.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				go.destroyed = true;
				go.transform.SetParentRaw(null);
				objects.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					Deactivate(mb);
					Coroutines.StopAll(k => k.owner == mb);
					if (mb.awoken) Call(mb, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		internal static void RunDestroyQueue(bool all)
		{
			foreach (var d in destroyQueue.ToArray())
				if (all || d.time <= (d.real ? Time.realTime : Time.time)) { destroyQueue.Remove(d); DestroyNow(d.obj); }
		}

		internal static void ForEachScript(string method, Func<MonoBehaviour, bool> when)
		{
			foreach (GameObject go in SceneObjects())
				foreach (MonoBehaviour mb in Scripts(go))
					if (!mb.destroyed && mb.gameObject.activeInHierarchy && mb.enabled && mb.awoken && when(mb)) Call(mb, method);
		}
		internal static void StartAll() => ForEachScript("Start", mb => { if (mb.started) return false; mb.started = true; return true; });

		// ---- Instantiate ----
		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(src, map);
			copy.name = src.name + "(Clone)";
			Transform t = copy.transform;
			if (pos.HasValue) { t.localPosition = pos.Value; t.localRotation = rot.Value; }
			else { t.localPosition = src.transform.position; t.localRotation = src.transform.rotation; }
			foreach (var kv in map) if (kv.Key is Component c && !(c is Transform)) CopyFields(c, (Component)kv.Value, map);
			if (copy.activeInHierarchy) ActiveChanged(copy);
			return map[original];
		}
		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go.activeSelfRaw = src.activeSelf;
			map[src] = go; map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
				if (!(c is Transform)) map[c] = go.AddRaw(c.GetType(), c is Behaviour b ? b.enabled : true);
			foreach (Transform ch in src.transform.children) CopyTree(ch.gameObject, map).transform.SetParentRaw(go.transform);
			return go;
		}
		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			Type type = from.GetType();
			if (!fieldCache.TryGetValue(type, out var fields))
			{
				fields = new List<FieldInfo>();
				// Unlike Unity, which copies only public or [SerializeField] fields, this also
				// copies private fields declared by any type in the same assembly as Object.
				for (Type k = type; k != typeof(Component); k = k.BaseType)
					foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType) &&
							(f.IsPublic || f.IsDefined(typeof(SerializeField)) || k.Assembly == typeof(Object).Assembly))
							fields.Add(f);
				fieldCache[type] = fields;
			}
			foreach (FieldInfo f in fields) f.SetValue(to, Remap(f.GetValue(from), map));
		}
		/// <summary>
		/// Unlike Unity, where a clone gets its own copy of each serializable plain class held in a
		/// field, this stub rebuilds only arrays and List&lt;T&gt;. Any other reference value is
		/// shared between the original and the clone, and engine objects inside the copied tree are
		/// swapped for their copies.
		/// </summary>
		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
			if (v is Array a)
			{
				var r = (Array)a.Clone();
				for (int i = 0; i < r.Length; i++) r.SetValue(Remap(r.GetValue(i), map), i);
				return r;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var r = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) r.Add(Remap(e, map));
				return r;
			}
			return v;
		}

		internal static void Reset()
		{
			building = false;
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); destroyQueue.Clear();
			Coroutines.StopAll(c => true);
			Physics.pairs.Clear();
		}
	}
}
