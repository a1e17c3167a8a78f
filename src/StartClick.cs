using UnityEngine;

// On the object "SoundClick": the UI's click and back sounds, played when sound is on.
public class StartClick : MonoBehaviour
{
	public RefAudioClip click;
	public RefAudioClip back;

	public void isClick()
	{
		if (BBPlayerPref.Instance.Sound.val)
			SoundEventManager.I.PlayMulti(click);
	}

	public void isBack()
	{
		if (BBPlayerPref.Instance.Sound.val)
			SoundEventManager.I.PlayMulti(back);
	}
}
