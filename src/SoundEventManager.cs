using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Plays the game's sounds (RefAudioClip) on AudioSources of its own object, kept across scenes
// with the managers. Callers check BBPlayerPref.Sound themselves. Waits are in real time, as the
// sound plays on while the game is paused.
public class SoundEventManager : MonoBehaviour
{
	public static SoundEventManager I;

	// Per-sound settings; a sound not listed gets a default config on first use.
	public List<AudioClipConfig> configs = new List<AudioClipConfig>();

	// Every voice made so far and the config it last played; a voice that has stopped is reused.
	List<AudioSource> voices = new List<AudioSource>();
	List<AudioClipConfig> owners = new List<AudioClipConfig>();

	void Awake()
	{
		if (I == null)
			I = this;
	}

	public AudioClipConfig findcfg(RefAudioClip clip)
	{
		foreach (AudioClipConfig c in configs)
			if (c.clip == clip)
				return c;
		AudioClipConfig cfg = new AudioClipConfig();
		cfg.clip = clip;
		configs.Add(cfg);
		return cfg;
	}

	// Play keeps one voice per sound: it stops the one playing.
	public void Play(RefAudioClip clip, float delay = 0f)
	{
		Play(findcfg(clip), delay);
	}

	public void Play(AudioClipConfig cfg, float delay)
	{
		cfg.Stop();
		Launch(cfg, delay, false, null);
	}

	// PlayMulti lets the sound play over itself; onDone runs once it has finished.
	public void PlayMulti(RefAudioClip clip, float delay = 0f)
	{
		Launch(findcfg(clip), delay, false, null);
	}

	public void PlayMulti(RefAudioClip clip, Action onDone, float delay = 0f)
	{
		Launch(findcfg(clip), delay, false, onDone);
	}

	public void PlayLoop(RefAudioClip clip)
	{
		AudioClipConfig cfg = findcfg(clip);
		cfg.Stop();
		Launch(cfg, 0f, true, null);
	}

	public void StopLoopNow(RefAudioClip clip)
	{
		findcfg(clip).Stop();
	}

	void Launch(AudioClipConfig cfg, float delay, bool loop, Action onDone)
	{
		if (delay > 0f)
		{
			StartCoroutine(Delayed(cfg, delay, onDone));
			return;
		}
		float length = Voice(cfg, loop);
		if (onDone != null)
			StartCoroutine(After(length, onDone));
	}

	IEnumerator Delayed(AudioClipConfig cfg, float delay, Action onDone)
	{
		int stops = cfg.stops;
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(delay));
		float length = 0f;
		if (cfg.stops == stops)
			length = Voice(cfg, false);
		if (onDone != null)
			yield return StartCoroutine(After(length, onDone));
	}

	IEnumerator After(float seconds, Action onDone)
	{
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(seconds));
		onDone();
	}

	// Starts the sound on a free voice and returns its clip's length.
	float Voice(AudioClipConfig cfg, bool loop)
	{
		AudioSource src = null;
		for (int i = 0; i < voices.Count && src == null; i++)
		{
			if (!voices[i].isPlaying)
			{
				src = voices[i];
				owners[i].voices.Remove(src);
				owners[i] = cfg;
			}
		}
		if (src == null)
		{
			src = gameObject.AddComponent<AudioSource>();
			voices.Add(src);
			owners.Add(cfg);
		}
		cfg.voices.Add(src);
		AudioClip clip = cfg.pick();
		src.clip = clip;
		src.loop = loop;
		src.volume = cfg.volume * cfg.globalMulVolume;
		src.Play();
		return clip != null ? clip.length : 0f;
	}
}
