/*
 * Moves the assigned explosion to a fixed world position and then activates it.
 */
using UnityEngine;

public class CannonExplosion : MonoBehaviour {

	public GameObject explosion;

	public void AnExplosiooon()
	{
		explosion.transform.position = new Vector3 (-44.42f, 58.33f, -107.01f);
		explosion.gameObject.SetActive (true);	
	}
}
