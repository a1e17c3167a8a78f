using UnityEngine;

/// <summary>
/// An enemy. Touched by a shot's body ("BBBody"), it dies once: it counts a kill and reports its
/// instance id to GameManager, which recorded it in Start.
/// </summary>
public class BBMonster : MonoBehaviour
{
	public int hatType;
	public bool isTutoTarget = false;

	// Eyebrow variants; a tap shows the next one.
	public GameObject[] sourcils;
	private int sourcilIndex = 0;
	private bool isDead = false;

	public void SwitchSourcilFromRayCast()
	{
		if (sourcils == null || sourcils.Length == 0)
			return;
		sourcilIndex = (sourcilIndex + 1) % sourcils.Length;
		for (int i = 0; i < sourcils.Length; i++)
		{
			if (sourcils[i] != null)
				sourcils[i].SetActive(i == sourcilIndex);
		}
	}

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
		Destroy(gameObject);
		// Counted before the report, since the end-of-game check reads it.
		GameManager.Instance.NbMonsterKilled += 1;
		GameManager.Instance.BBMonsterKilled(GetInstanceID());
	}
}
