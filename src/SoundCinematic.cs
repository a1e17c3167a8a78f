using UnityEngine;

// A cutscene's soundtrack: its events start a looping sound by index; skipping stops it. The
// voices sit on this object, so they end with the cutscene's scene.
public class SoundCinematic : MonoBehaviour
{
	public RefAudioClip[] sounds;
	AudioSource[] loops;

	public void PlayLoop(int index)
	{
		if (!BBPlayerPref.Instance.Sound.val)
			return;
		if (loops == null)
			loops = new AudioSource[sounds.Length];
		if (loops[index] == null)
			loops[index] = gameObject.AddComponent<AudioSource>();
		loops[index].clip = sounds[index].clip;
		loops[index].loop = true;
		loops[index].Play();
	}

	// A loop that was never started is left alone.
	public void StopLoop(int index)
	{
		if (loops != null && index >= 0 && index < loops.Length && loops[index] != null)
			loops[index].Stop();
	}
}
