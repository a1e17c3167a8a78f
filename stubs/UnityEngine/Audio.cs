// Stand-in of the Unity engine (UnityEngine): silent audio. A clip has a length; a source plays it on the
// engine's unscaled clock (audio ignores Time.timeScale), so isPlaying and time follow the clip's length.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
		AudioClip() { }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;

		[NonSerialized] bool playing, paused;
		[NonSerialized] float start, pausedAt, stopped; // start: clock value at time 0 of the clip
		static float Now { get { return Time.realtimeSinceStartup; } }

		float Elapsed { get { return ((paused ? pausedAt : Now) - start) * Mathf.Abs(pitch); } }

		public float time
		{
			get
			{
				if (!playing || clip == null) return stopped;
				float t = Mathf.Max(0f, Elapsed), len = clip.length;
				return loop && len > 0f ? t % len : Mathf.Min(t, len);
			}
			set { stopped = value; start = (paused ? pausedAt : Now) - value / Mathf.Max(Mathf.Abs(pitch), 1e-6f); }
		}

		public bool isPlaying
		{
			get
			{
				if (!isActiveAndEnabled) return false;
				return playing && !paused && clip != null && (loop || Elapsed < clip.length);
			}
		}

		public void Play() { PlayDelayed(0f); }
		public void PlayDelayed(float delay)
		{
			if (!isActiveAndEnabled) return;
			playing = true; paused = false; start = Now + delay - stopped / Mathf.Max(Mathf.Abs(pitch), 1e-6f); stopped = 0f; // starts at a time set before
		}
		public void Stop() { playing = paused = false; stopped = 0f; }
		public void Pause() { if (playing && !paused) { paused = true; pausedAt = Now; } }

		void OnEnable() { if (playOnAwake && clip != null) Play(); }
		void OnDisable() { Stop(); }
	}
}
