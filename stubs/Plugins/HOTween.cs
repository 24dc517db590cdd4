// Stand-in for HOTween (Holoville's tween engine): tweens move float, Vector3 and Color members (rotations as
// Euler angles) of their target over game time, with delay, loops (Restart, Yoyo, Incremental; -1 forever) and
// relative values; every ease is linear. A hidden runner kept across loads steps them each frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

namespace Holoville.HOTween
{
	public enum EaseType { Linear, EaseInBack, EaseOutBack, EaseInOutQuad }
	public enum LoopType { Restart, Yoyo, Incremental }

	public class TweenParms
	{
		internal List<(string name, object value, bool relative)> props = new List<(string, object, bool)>();
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType;

		public TweenParms Prop(string name, object endValue, bool isRelative = false) { props.Add((name, endValue, isRelative)); return this; }
		public TweenParms Ease(EaseType easeType) { return this; }
		public TweenParms Delay(float seconds) { delay = seconds; return this; }
		public TweenParms Loops(int count, LoopType type = LoopType.Restart) { loops = count; loopType = type; return this; }

		internal TweenParms Copy()
		{
			TweenParms c = (TweenParms)MemberwiseClone();
			c.props = new List<(string, object, bool)>(props);
			return c;
		}
	}

	public class Tweener
	{
		internal readonly object target;
		internal readonly TweenParms parms;
		readonly float duration;
		internal PlugMember[] plugs;
		internal bool killed;
		float time;

		internal Tweener(object target, float duration, TweenParms parms) { this.target = target; this.duration = duration; this.parms = parms; }

		// False once the tween is over.
		internal bool Step(float dt)
		{
			if (killed || target is UnityEngine.Object o && !o) return false;
			time += dt;
			float t = time - parms.delay;
			if (t < 0) return true;
			if (plugs == null)
			{
				plugs = parms.props.ConvertAll(p => new PlugMember(target, p.name, p.value, p.relative)).ToArray();
				HOTween.Overwrite(this);
			}
			float d = Math.Max(duration, 1e-6f);
			int k = (int)Math.Floor(t / d), n = Math.Max(parms.loops, 1);
			float f = t / d - k;
			bool done = parms.loops >= 0 && k >= n;
			if (done) { k = n - 1; f = 1; }
			float s = parms.loopType == LoopType.Incremental ? k + f : parms.loopType == LoopType.Yoyo && k % 2 == 1 ? 1 - f : f;
			foreach (PlugMember p in plugs) p.Set(s);
			return !done;
		}
	}

	public static class HOTween
	{
		static readonly List<Tweener> tweens = new List<Tweener>();
		static bool overwrite;
		static TweenRunner runner;

		static HOTween() { Host.Resetting += () => { tweens.Clear(); overwrite = false; runner = null; }; }

		/// <summary>
		/// This stub ignores permanentInstance and renameInstanceToCountTweens and always keeps its
		/// runner across scene loads. HOTween uses them to keep its holder object alive when no
		/// tweens are running and to name that object by the tween count.
		/// </summary>
		public static void Init(bool permanentInstance, bool renameInstanceToCountTweens, bool allowOverwriteManager)
		{
			overwrite = allowOverwriteManager;
		}

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			if (!runner)
			{
				GameObject go = new GameObject("HOTween");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<TweenRunner>();
			}
			Tweener t = new Tweener(target, duration, parms.Copy());
			tweens.Add(t);
			return t;
		}

		public static Tweener To(object target, float duration, string propName, object endValue)
		{
			return To(target, duration, new TweenParms().Prop(propName, endValue));
		}

		public static int Kill()
		{
			int n = tweens.Count;
			tweens.Clear();
			return n;
		}

		// With the overwrite manager on, a tween that starts ends the running ones on the same target member.
		internal static void Overwrite(Tweener t)
		{
			if (!overwrite) return;
			foreach (Tweener o in tweens)
				if (o != t && o.plugs != null && o.target == t.target && o.parms.props.Exists(a => t.parms.props.Exists(b => a.name == b.name)))
					o.killed = true;
		}

		internal static void Step(float dt)
		{
			foreach (Tweener t in tweens.ToArray())
				if (!t.Step(dt)) tweens.Remove(t);
		}
	}
}

namespace Holoville.HOTween.Core
{
	// The hidden object that steps every tween once a frame with game time.
	public class TweenRunner : MonoBehaviour
	{
		void Update() { HOTween.Step(Time.deltaTime); }
	}
}

namespace Holoville.HOTween.Plugins
{
	// One tweened member (field or property) of a target; values are handled as their float components.
	public class PlugMember
	{
		const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		readonly object target;
		readonly MemberInfo member;
		readonly float[] start, delta;

		public PlugMember(object target, string name, object endValue, bool relative)
		{
			if (name == "rotation" && endValue is Vector3) name = "eulerAngles";
			this.target = target;
			Type type = target.GetType();
			member = (MemberInfo)type.GetProperty(name, All) ?? type.GetField(name, All)
				?? throw new ArgumentException("HOTween: " + type.Name + " has no member " + name);
			start = Floats(member is PropertyInfo p ? p.GetValue(target) : ((FieldInfo)member).GetValue(target));
			float[] v = Floats(endValue);
			delta = new float[start.Length];
			for (int i = 0; i < delta.Length; i++) delta[i] = relative ? v[i] : v[i] - start[i];
		}

		public void Set(float s)
		{
			float[] f = new float[start.Length];
			for (int i = 0; i < f.Length; i++) f[i] = start[i] + delta[i] * s;
			object value = f.Length == 3 ? new Vector3(f[0], f[1], f[2]) : f.Length == 4 ? new Color(f[0], f[1], f[2], f[3]) : (object)f[0];
			if (member is PropertyInfo p) p.SetValue(target, value); else ((FieldInfo)member).SetValue(target, value);
		}

		static float[] Floats(object o)
		{
			if (o is Vector3 v) return new[] { v.x, v.y, v.z };
			if (o is Color c) return new[] { c.r, c.g, c.b, c.a };
			return new[] { Convert.ToSingle(o) };
		}
	}
}
