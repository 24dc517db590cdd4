// Plain stand-in for the Unity engine: silent audio (clips with lengths, sources that "play" for them).
using System;

namespace UnityEngine
{
	// A silent placeholder clip: a name and a length in seconds.
	public sealed class AudioClip : Object
	{
		public float length { get; }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		[NonSerialized] bool playing;
		[NonSerialized] float start;
		// Audio runs in real time, whatever the timeScale.
		public bool isPlaying => playing && enabled && gameObject.activeInHierarchy && (loop || Time.realTime < start + (clip == null ? 0 : clip.length));
		public void Play() { playing = true; start = Time.realTime; }
		public void PlayDelayed(float delay) { playing = true; start = Time.realTime + delay; }
		public void Pause() => playing = false;
		public void Stop() => playing = false;

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			var go = new GameObject("One shot audio");
			go.transform.position = position;
			var s = go.AddComponent<AudioSource>();
			s.clip = clip;
			s.Play();
			Engine.destroyQueue.Add((go, Time.realTime + (clip == null ? 0 : clip.length), true));
		}
	}
}
