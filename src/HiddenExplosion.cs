/*
 * Deactivates the assigned explosion object; the field must be set.
 */
using UnityEngine;

public class HiddenExplosion : MonoBehaviour
{
	public GameObject explosion;

	public void HideBoom()
	{
		this.explosion.SetActive(false);
	}
}
