using System;
using System.Collections.Generic;
using UnityEngine;

// One sound's settings and the voices (AudioSources of SoundEventManager) now playing it.
[Serializable]
public class AudioClipConfig
{
	public RefAudioClip clip;
	public float volume = 1f;
	[SerializeField]
	float mulVolume = 1f;

	[NonSerialized]
	internal List<AudioSource> voices = new List<AudioSource>();
	// Counts the Stop calls, so that a delayed play started before one is dropped.
	[NonSerialized]
	internal int stops;

	// Scales the volume, also of the voices now playing.
	public float globalMulVolume
	{
		get { return mulVolume; }
		set
		{
			mulVolume = value;
			foreach (AudioSource s in voices)
				s.volume = volume * mulVolume;
		}
	}

	public bool isPlaying
	{
		get
		{
			foreach (AudioSource s in voices)
				if (s != null && s.isPlaying)
					return true;
			return false;
		}
	}

	public void Stop()
	{
		stops++;
		foreach (AudioSource s in voices)
			if (s != null)
				s.Stop();
	}

	// A copy with the same settings and no voices, whose volume can change on its own.
	public AudioClipConfig dup()
	{
		AudioClipConfig c = new AudioClipConfig();
		c.clip = clip;
		c.volume = volume;
		c.mulVolume = mulVolume;
		return c;
	}

	// One of the sound's clips, at random.
	internal AudioClip pick()
	{
		if (clip == null || clip.clips == null || clip.clips.Length == 0)
			return null;
		return clip.clips[UnityEngine.Random.Range(0, clip.clips.Length)];
	}
}
