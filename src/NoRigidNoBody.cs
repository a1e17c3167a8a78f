/*
 * Makes the BBBody rigidbody kinematic for the first seven BB entries; the array needs at least
 * seven.
 */
using UnityEngine;

public class NoRigidNoBody : MonoBehaviour
{
	public GameObject[] BB;

	public void NoRgdBd()
	{
		for (int i = 0; i < 7; i++)
		{
			this.BB[i].transform.FindChild("BBBody").GetComponent<Rigidbody>().isKinematic = true;
		}
	}
}
