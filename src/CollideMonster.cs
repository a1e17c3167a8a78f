/*
 * When an object named BBBody hits this body, it gets a large random push, mostly upward and along
 * Z.
 */
using UnityEngine;

public class CollideMonster : MonoBehaviour
{
	void Start ()
    {
	
	}
	
	void Update ()
    {
	}


    void OnCollisionEnter(Collision collision)
    {
		if (collision.gameObject.name == "BBBody")
		{
			Explosion ();
		}
    }

	void Explosion()
	{
		GetComponent<Rigidbody> ().AddForce (new Vector3 (Random.Range (-50000f, 50000f), Random.Range (70000f, 100000f), Random.Range (70000f, 100000f)));
	}
}
