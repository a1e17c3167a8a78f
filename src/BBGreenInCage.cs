using UnityEngine;

/// <summary>
/// A caged friend. Touched by a shot's body ("BBBody"), it dies once and reports its instance id
/// to GameManager, which recorded it in Start.
/// </summary>
public class BBGreenInCage : MonoBehaviour
{
	private bool isDead = false;

	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.name == "BBBody")
			Die();
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "BBBody")
			Die();
	}

	void Die()
	{
		if (isDead || GameManager.Instance == null)
			return;
		isDead = true;
		// Hidden, not destroyed: the cage's CageExplosion still looks its child up on a win.
		gameObject.SetActive(false);
		GameManager.Instance.BBCageKilled(GetInstanceID());
	}
}
