// Plain stand-in for the Unity engine: Camera, Renderer, Material, Texture, Animation, ParticleSystem (no rendering).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Cameras here project orthographically whatever their orthographic flag, and renderers,
	/// materials, textures and animations only hold data: nothing is drawn or moved.
	/// </summary>
	public enum TransparencySortMode { Default, Perspective, Orthographic }

	public class Camera : Behaviour
	{
		/// <summary>
		/// New cameras start orthographic here; a Unity camera added by script starts in
		/// perspective.
		/// </summary>
		public bool orthographic = true;
		public float orthographicSize = 5;
		public int cullingMask = -1;
		public TransparencySortMode transparencySortMode;
		public float aspect => (float)Screen.width / Screen.height;
		public static Camera main => Engine.SceneObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
			.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(l.x / (2 * orthographicSize * aspect) + 0.5f, l.y / (2 * orthographicSize) + 0.5f, l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		// The ray starts on the near clip plane (0.3) and runs along the camera's forward.
		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 v = ScreenToViewportPoint(s);
			var local = new Vector3((v.x - 0.5f) * 2 * orthographicSize * aspect, (v.y - 0.5f) * 2 * orthographicSize, 0.3f);
			return new Ray(transform.position + transform.rotation * local, transform.forward);
		}
	}

	// Blank placeholders with a name.
	public class Texture2D : Object { public Texture2D(int width, int height) { } }
	public class Material : Object { public Material(string name) { this.name = name; } }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		/// <summary>
		/// Play has an empty body here, so no particles are emitted.
		/// </summary>
		public void Play() { }
	}

	// A blank animation clip: a name and a length.
	public sealed class AnimationClip : Object
	{
		public float length { get; }
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}
	public sealed class AnimationState
	{
		public AnimationClip clip;
		public float speed = 1;
		public float length => clip.length;
	}

	// Clips by name; nothing is animated, CrossFade and PlayQueued only check the clip exists.
	public class Animation : Behaviour
	{
		public List<AnimationClip> clips = new List<AnimationClip>();
		[NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public void AddClip(string name, float length) => clips.Add(new AnimationClip(name, length));
		public AnimationState this[string name]
		{
			get
			{
				if (states.TryGetValue(name, out var s)) return s;
				AnimationClip c = clips.FirstOrDefault(k => k.name == name);
				return c == null ? null : states[name] = new AnimationState { clip = c };
			}
		}
		public void CrossFade(string name)
		{
			if (this[name] == null) Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
		}
		public AnimationState PlayQueued(string name) { CrossFade(name); return this[name]; }
	}
}
