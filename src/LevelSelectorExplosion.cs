/*
 * Spawns a copy of the explosion object at the position of any collider entering this trigger,
 * parented under the scene object named Content.
 */
using UnityEngine;

public class LevelSelectorExplosion : MonoBehaviour {

	public GameObject explosion;
	public Transform content;

	
	void OnTriggerEnter(Collider collision) {
		explosion.transform.position = collision.transform.position;
		GameObject explo = Instantiate(explosion);
		explo.transform.position = collision.transform.position;
		explo.transform.SetParent (content);
	}

	void Start(){
		content = GameObject.Find ("Content").transform;
	}
}
