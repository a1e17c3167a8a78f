/*
 * Plays menu sound effects through SoundEventManager, but only while the player's sound preference
 * is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlaySFX : MonoBehaviour {

	public PlayerPreferenceFloat volume;
    	public RefAudioClip cutsound;
	public RefAudioClip click;
    
    public void PlaySFXNow(RefAudioClip clip)
    {
        if(BBPlayerPref.Instance.Sound.val)
        {
          SoundEventManager.I.PlayMulti(clip, 0);
        }
    }
    /// <summary>
    /// Plays the cutsound clip without an argument, so a button can call it directly.
    /// </summary>
    public void ItsSoundMenu()
    {
        if(BBPlayerPref.Instance.Sound.val)
        {
          SoundEventManager.I.PlayMulti(cutsound, 0);
        }
    }
}
