/*
 * Spawns the shake prefab where any collider enters this trigger, and parents it under the scene
 * object named Content.
 */
using UnityEngine;

public class LevelSelectorGreen : MonoBehaviour {

	public GameObject shake;
	public Transform content;

	void OnTriggerEnter(Collider collision) {
		GameObject shake1 = Instantiate(shake);
		shake1.transform.position = collision.transform.position;
		shake1.transform.SetParent(content);
	}

	void Start(){
		content = GameObject.Find ("Content").transform;
	}
}
