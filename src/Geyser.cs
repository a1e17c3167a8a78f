/*
 * Each frame moves the "HiddenForce" child upward in local space at 67.5 units per second.
 */
using UnityEngine;

public class Geyser : MonoBehaviour
{
	private void Update()
	{
		base.transform.FindChild("HiddenForce").Translate(0f, 100f * Time.deltaTime * 0.675f, 0f);
	}
}
