/*
 * Spawns the dust prefab at any collider entering this trigger and parents it under the scene
 * object named Content.
 */
using UnityEngine;

public class LevelSelectorDust : MonoBehaviour {

	public GameObject dust;
	public Transform content;

	void OnTriggerEnter(Collider collision) {
		GameObject dust1 = Instantiate(dust);
		dust1.transform.position = collision.transform.position;
		dust1.transform.SetParent(content);
	}

	void Start(){
		content = GameObject.Find ("Content").transform;
	}
}
