// Plain stand-in for the Unity engine: colliders, character controllers, raycasts, triggers and layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform => collider?.transform;
	}

	public struct LayerMask
	{
		internal static readonly string[] names = new string[32];
		internal static void ResetNames()
		{
			Array.Clear(names, 0, 32);
			names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
		}
		static LayerMask() { ResetNames(); }
		public int value;
		public static int NameToLayer(string name) => Array.IndexOf(names, name);
		public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? names[layer] ?? "" : "";
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy && gameObject.inScene;
		// World-space closest point of the solid to p (p itself when inside).
		internal virtual Vector3 Closest(Vector3 p) => p;
		internal virtual bool Hit(Ray ray, out float t) { t = 0; return false; }
		internal virtual (Vector3 center, Vector3 size) Box => (Vector3.zero, Vector3.zero);
		internal bool Inside(Vector3 p) => (Closest(p) - p).sqrMagnitude < 1e-8f;

		public Bounds bounds
		{
			get
			{
				var (c, s) = Box;
				var b = new Bounds(transform.TransformPoint(c), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(c + Vector3.Scale(s * 0.5f, new Vector3(i % 2 * 2 - 1, i / 2 % 2 * 2 - 1, i / 4 * 2 - 1))));
				return b;
			}
		}
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = default;
			if (!Live || Inside(ray.origin) || !Hit(ray, out float t) || t > maxDistance) return false;
			hit = new RaycastHit { point = ray.GetPoint(t), distance = t, collider = this };
			return true;
		}
		// Ray against this collider's oriented box in local space (distances stay world distances).
		internal bool BoxHit(Ray ray, out float t)
		{
			var (c, s) = Box;
			Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float lo = c[i] - Math.Abs(s[i]) / 2, hi = c[i] + Math.Abs(s[i]) / 2;
				if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo || o[i] > hi) { t = 0; return false; } continue; }
				float a = (lo - o[i]) / d[i], b = (hi - o[i]) / d[i];
				near = Math.Max(near, Math.Min(a, b)); far = Math.Min(far, Math.Max(a, b));
			}
			t = Math.Max(near, 0);
			return near <= far && far >= 0;
		}
		internal Vector3 BoxClosest(Vector3 p)
		{
			var (c, s) = Box;
			Vector3 l = transform.InverseTransformPoint(p);
			for (int i = 0; i < 3; i++) l[i] = Mathf.Clamp(l[i], c[i] - Math.Abs(s[i]) / 2, c[i] + Math.Abs(s[i]) / 2);
			return transform.TransformPoint(l);
		}
		internal float MaxScale(bool withY = true) { Vector3 s = transform.lossyScale; return Math.Max(Math.Abs(s.x), Math.Max(withY ? Math.Abs(s.y) : 0, Math.Abs(s.z))); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override (Vector3, Vector3) Box => (center, size);
		internal override bool Hit(Ray ray, out float t) => BoxHit(ray, out t);
		internal override Vector3 Closest(Vector3 p) => BoxClosest(p);
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override (Vector3, Vector3) Box => (center, Vector3.one * radius * 2);
		internal float WorldRadius => radius * MaxScale();
		internal override Vector3 Closest(Vector3 p) => SphereClosest(transform.TransformPoint(center), WorldRadius, p);
		internal static Vector3 SphereClosest(Vector3 c, float r, Vector3 p) => (p - c).magnitude <= r ? p : c + (p - c).normalized * r;
		internal override bool Hit(Ray ray, out float t)
		{
			Vector3 oc = ray.origin - transform.TransformPoint(center);
			float b = Vector3.Dot(oc, ray.direction), disc = b * b - oc.sqrMagnitude + WorldRadius * WorldRadius;
			t = -b - (float)Math.Sqrt(Math.Max(disc, 0));
			return disc >= 0 && t >= 0;
		}
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		internal override (Vector3, Vector3) Box => (center, new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2));
		/// <summary>
		/// Unlike Unity, where a ray meets the controller's capsule, this stub tests the box that
		/// encloses it, so a ray can hit near a corner where the capsule has no surface.
		/// </summary>
		internal override bool Hit(Ray ray, out float t) => BoxHit(ray, out t);
		// A capsule: the segment between the two sphere centres, widened by the radius.
		internal (Vector3 a, Vector3 b, float r) Capsule
		{
			get
			{
				float half = Math.Max(height / 2 - radius, 0);
				return (transform.TransformPoint(center + Vector3.up * half), transform.TransformPoint(center - Vector3.up * half), radius * MaxScale(false));
			}
		}
		internal static Vector3 OnSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			Vector3 ab = b - a; float l = ab.sqrMagnitude;
			return l < 1e-10f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
		}
		internal override Vector3 Closest(Vector3 p) { var (a, b, r) = Capsule; return SphereCollider.SphereClosest(OnSegment(a, b, p), r, p); }
		internal bool Overlaps(Collider other)
		{
			var (a, b, r) = Capsule;
			Vector3 s = OnSegment(a, b, other.transform.position);
			for (int i = 0; i < 4; i++) s = OnSegment(a, b, other.Closest(s));
			return (other.Closest(s) - s).magnitude <= r;
		}
		/// <summary>
		/// Unlike Unity, whose Move stops at colliders and returns collision flags, this stub
		/// shifts the transform by the full motion and returns nothing.
		/// </summary>
		public void Move(Vector3 motion) => transform.position += motion;
		/// <summary>
		/// Unlike Unity, which applies gravity and returns whether the controller is grounded, this
		/// stub drops the vertical speed, applies no gravity and always returns true.
		/// </summary>
		public bool SimpleMove(Vector3 speed)
		{
			speed.y = 0;
			Move(speed * Time.deltaTime);
			return true;
		}
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2);
		internal static readonly HashSet<(CharacterController, Collider)> pairs = new HashSet<(CharacterController, Collider)>();

		static IEnumerable<Collider> Live() => Engine.SceneObjects().SelectMany(g => g.GetComponents<Collider>()).Where(c => c.Live);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default;
			bool any = false;
			foreach (Collider c in Live())
				if ((layerMask & 1 << c.gameObject.layer) != 0 && c.Raycast(ray, out RaycastHit h, maxDistance) && (!any || h.distance < hitInfo.distance))
				{ hitInfo = h; any = true; }
			return any;
		}

		// Once a frame: OnTriggerEnter / OnTriggerExit between character controllers and trigger colliders.
		internal static void Triggers()
		{
			// Unlike Unity, where rigidbody colliders also raise trigger messages, this stub pairs
			// only character controllers with trigger colliders.
			var live = Live().ToList();
			var now = new HashSet<(CharacterController, Collider)>();
			foreach (CharacterController cc in live.OfType<CharacterController>())
				foreach (Collider t in live)
					if (t.isTrigger && t.gameObject != cc.gameObject && cc.Overlaps(t)) now.Add((cc, t));
			foreach (var p in now) if (!pairs.Contains(p)) Send(p, "OnTriggerEnter");
			foreach (var p in pairs) if (!now.Contains(p) && p.Item1.Live && p.Item2.Live) Send(p, "OnTriggerExit");
			pairs.Clear();
			pairs.UnionWith(now);
		}
		static void Send((CharacterController cc, Collider t) p, string message)
		{
			foreach (MonoBehaviour mb in p.cc.GetComponents<MonoBehaviour>()) if (!mb.destroyed) Engine.Call(mb, message, p.t);
			foreach (MonoBehaviour mb in p.t.GetComponents<MonoBehaviour>()) if (!mb.destroyed) Engine.Call(mb, message, p.cc);
		}
	}
}
