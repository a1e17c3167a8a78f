using UnityEngine;
using System.Collections;

// On the level selector's UIServerNix object: its button lock, as GameManager's in the game scene.
public class LvSelectUIManager : MonoBehaviour
{
	public bool isWaitingForEvent = false;

	// True while a shown panel (or its "Panel" child) is animating, or a sound callback is pending.
	public bool checkPanelAnimating()
	{
		foreach (CPanelNix p in GetComponentsInChildren<CPanelNix>(true))
		{
			if (!p.isActiveAndEnabled)
				continue;
			GEAnim anim = p.GetComponent<GEAnim>();
			if (anim == null && p.transform.Find("Panel") != null)
				anim = p.transform.Find("Panel").GetComponent<GEAnim>();
			if (anim != null && anim.IsAnimating())
				return true;
		}
		return isWaitingForEvent;
	}

	public void call_checkButtonState()
	{
		StartCoroutine("check_buttonState", 0.5f);
	}

	public void stop_checkButtonState()
	{
		StopCoroutine("check_buttonState");
	}

	IEnumerator check_buttonState(float delay)
	{
		if (Time.timeScale != 0)
			yield return new WaitForSeconds(delay);
		else
			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(delay));
		isWaitingForEvent = false;
	}
}
