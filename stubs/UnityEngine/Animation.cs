// Stand-in of the Unity engine (UnityEngine): blank animation. Legacy Animation plays named clip states on the
// scaled clock (a crossfade switches at once); a state plays for its clip's length unless it loops. Animator
// keeps only its enabled state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		public float length { get; set; } // settable here: a blank clip has no curves to measure
		public WrapMode wrapMode { get; set; }
		public AnimationClip() { }
	}

	public sealed class AnimationState
	{
		internal Animation owner;
		float baseTime, baseClock, spd = 1f;
		bool on;
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }

		void Fold() { baseTime = time; baseClock = Time.time; }
		public float time { get { return on ? baseTime + (Time.time - baseClock) * spd : baseTime; } set { baseTime = value; baseClock = Time.time; } }
		public float speed { get { return spd; } set { Fold(); spd = value; } }
		public bool enabled { get { return on; } set { Fold(); on = value; } }

		WrapMode Mode
		{
			get
			{
				WrapMode m = wrapMode != WrapMode.Default ? wrapMode : clip != null && clip.wrapMode != WrapMode.Default ? clip.wrapMode : owner.wrapMode;
				return m;
			}
		}
		// Loop, PingPong and ClampForever go on until stopped; Once/Default end after the clip's length.
		internal bool Playing
		{
			get
			{
				if (!on) return false;
				WrapMode m = Mode;
				if (m == WrapMode.Loop || m == WrapMode.PingPong || m == WrapMode.ClampForever) return true;
				return spd >= 0f ? time < length : time > 0f;
			}
		}
	}

	public sealed class Animation : Behaviour
	{
		readonly List<AnimationClip> clips = new List<AnimationClip>();
		readonly List<string> names = new List<string>();
		[NonSerialized] List<AnimationState> st; // per instance, built from the clips (a clone gets its own)
		List<AnimationState> states
		{
			get
			{
				if (st == null) { st = new List<AnimationState>(); for (int i = 0; i < clips.Count; i++) st.Add(new AnimationState { owner = this, name = names[i], clip = clips[i] }); }
				return st;
			}
		}
		public AnimationClip clip { get; set; } // the default clip
		public WrapMode wrapMode { get; set; }

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) return;
			AnimationState s = this[newName];
			if (s == null) { states.Add(s = new AnimationState { owner = this, name = newName }); names.Add(newName); clips.Add(clip); }
			else clips[names.IndexOf(newName)] = clip;
			s.clip = clip;
			if (this.clip == null) this.clip = clip;
		}

		public bool isPlaying { get { return isActiveAndEnabled && states.Exists(s => s.Playing); } }

		// Stops the other states; the named one starts from its beginning unless it is already playing.
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null || !isActiveAndEnabled) return false;
			foreach (AnimationState o in states) if (o != s) { o.enabled = false; o.time = 0f; }
			if (!s.Playing) { s.time = s.speed >= 0f ? 0f : s.length; s.enabled = true; }
			return true;
		}
		public bool Play() { return clip != null && Play(states.Find(s => s.clip == clip)?.name ?? ""); }
		public void CrossFade(string animation, float fadeLength = 0.3f) { Play(animation); }
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
	}

	public class Animator : Behaviour { }
}
