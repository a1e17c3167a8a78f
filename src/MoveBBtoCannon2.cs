/*
 * Moves the BB's "BBBody" child to a second fixed world position and removes its collider's
 * physics material. It also makes the body kinematic without gravity, so it stays put there.
 */
using UnityEngine;

public class MoveBBtoCannon2 : MonoBehaviour
{
	public GameObject BB;

	public void MoveBB()
	{
		this.BB.transform.FindChild("BBBody").position = new Vector3(-1.2f, 8.5f, 81.99f);
		this.BB.transform.FindChild("BBBody").GetComponent<MeshCollider>().material = null;
		this.BB.transform.FindChild("BBBody").GetComponent<Rigidbody>().useGravity = false;
		this.BB.transform.FindChild("BBBody").GetComponent<Rigidbody>().isKinematic = true;
	}
}
