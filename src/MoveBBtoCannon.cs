/*
 * Moves the BB's "BBBody" child to a fixed world position and removes its collider's physics
 * material. It also makes the body kinematic without gravity, so it stays put there.
 */
using UnityEngine;

public class MoveBBtoCannon : MonoBehaviour
{
	public GameObject BB;

	public void MoveBB()
	{
		this.BB.transform.FindChild("BBBody").position = new Vector3(-44.487f, 58.274f, -106.932f);
		this.BB.transform.FindChild("BBBody").GetComponent<MeshCollider>().material = null;
		this.BB.transform.FindChild("BBBody").GetComponent<Rigidbody>().useGravity = false;
		this.BB.transform.FindChild("BBBody").GetComponent<Rigidbody>().isKinematic = true;
	}
}
