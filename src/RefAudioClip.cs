/*
 * An asset listing audio clips; in the editor, size tracks their count but never drops below 1.
 */
using UnityEngine;

public class RefAudioClip : ScriptableObject {
	
    public AudioClip[] clips;
    public int size = 1;
    void OnValidate()
    {
        size = clips.Length;
        if (size < 1)
            size = 1;
    }
    public AudioClip clip{get{return clips[0];}}
}
