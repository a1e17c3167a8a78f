/*
 * Hides the cannon object and up to six assigned objects when PopCannonAndBB is called.
 */
using UnityEngine;

public class HiddenCannon : MonoBehaviour
{
	public GameObject cannon;

	public GameObject BB1;

	public GameObject BB2;

	public GameObject BB3;

	public GameObject BB4;

	public GameObject BB5;

	public GameObject BB6;

	public void PopCannonAndBB()
	{
		// The cannon field must be assigned, since it alone is used without a null check. The six
		// others are each skipped when empty.
		this.cannon.SetActive(false);
		if (this.BB1 != null)
		{
			this.BB1.SetActive(false);
		}
		if (this.BB2 != null)
		{
			this.BB2.SetActive(false);
		}
		if (this.BB3 != null)
		{
			this.BB3.SetActive(false);
		}
		if (this.BB4 != null)
		{
			this.BB4.SetActive(false);
		}
		if (this.BB5 != null)
		{
			this.BB5.SetActive(false);
		}
		if (this.BB6 != null)
		{
			this.BB6.SetActive(false);
		}
	}
}
