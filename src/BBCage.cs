using UnityEngine;

/// <summary>
/// A cage body: GameManager waits while its Rigidbody moves fast, and opens it on a win.
/// </summary>
public class BBCage : MonoBehaviour
{
	public void ExploseMyPrison()
	{
		CageExplosion explosion = GetComponentInChildren<CageExplosion>();
		if (explosion != null)
			explosion.ExploseMeNow();
	}
}
