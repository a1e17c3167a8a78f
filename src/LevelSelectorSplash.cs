/*
 * Spawns the splash prefab where a collider enters, parents it under the object named Content, and
 * plays the plouf clip when the sound setting is on.
 */
using UnityEngine;

public class LevelSelectorSplash : MonoBehaviour {

	public GameObject splash;
	public Transform content;

	public RefAudioClip plouf;

	void OnTriggerEnter(Collider collision) {
		GameObject splash1 = Instantiate(splash);
		splash1.transform.position = collision.transform.position;
		splash1.transform.SetParent(content);
		if (BBPlayerPref.Instance.Sound.val)
			SoundEventManager.I.PlayMulti (plouf, 0);
	}

	void Start(){
		content = GameObject.Find ("Content").transform;
	}
}
