/*
 * Deactivates the assigned target object; the field must be set.
 */
using UnityEngine;

public class HiddenTarget : MonoBehaviour
{
	public GameObject target;

	public void TargetNoNow()
	{
		this.target.SetActive(false);
	}
}
