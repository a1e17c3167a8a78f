/*
 * Shows and hides a UI panel with enter and exit animations. SetActive(true) cancels any pending
 * hide, activates the object, broadcasts the current page as "myPopup" and restarts move-in on the
 * panel and its active GEAnim children. SetActive(false) starts move-out and a coroutine that
 * deactivates the object after a delay. canMoveOut blocks a second move-out while that delay runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CPanelNix : MonoBehaviour
{
	private bool hasGEAnimation;
	private GEAnim GeAnim;
	/// <summary>
	/// Cleared while DeactivateMeLater waits, so a repeated restartAnim(false) returns early and
	/// does not restart the exit animation.
	/// </summary>
	private bool canMoveOut = true;
	public GameObject BroadcastTarget;
	public string BroadcastOnEnable = string.Empty;
	public string BroadcastOnDisable = string.Empty;
	public bool immediateDeactivation;
	private bool Initialized;

	void Init()
	{
		if(GetComponent<GEAnim>() != null)
		{
			hasGEAnimation = true;
			GeAnim = GetComponent<GEAnim>();
		}
		Initialized = true;
	}

	IEnumerator DeactivateMeLater ()
	{
		canMoveOut = false;
		// At timeScale zero, WaitForSeconds would never finish, so the paused branch waits in
		// unscaled real time instead.
		if(Time.timeScale!=0)
		{
			if (immediateDeactivation)
			{
				yield return new WaitForSeconds(0.01f);
			}
			else
			{
				yield return new WaitForSeconds(1f);
			}
		}else
		{
			if (immediateDeactivation)
			{
				yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.01f));
			}
			else
			{
				yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1f));
			}
		}
		gameObject.SetActive(false);
		canMoveOut = true;
	}
	
	public void SetActive(bool a)
	{
		if(!Initialized)
		{
			Init();
		}
		if(a)
		{
			// Cancels a pending DeactivateMeLater so it cannot switch the panel off after it is
			// shown again. canMoveOut is reset because the cancelled coroutine never reached its
			// own reset.
			StopAllCoroutines();
			canMoveOut = true;
			gameObject.SetActive(a);
			gameObject.BroadcastMessage("myPopup", UIServerNix.main._currentPage, SendMessageOptions.DontRequireReceiver);
			restartAnim(a);
		}
		else
		{
			StopAllCoroutines();
			restartAnim(a);
			if(gameObject.activeSelf)
			{
			StartCoroutine(DeactivateMeLater());
			}
		}
	}

	public void restartAnim(bool a)
	{
		if(!a && !canMoveOut)
			return;
		if(hasGEAnimation)
		{
			if(a)
			{
				gameObject.SetActive(true);
				GeAnim.Reset();
				GeAnim.ResetAllChildren();
				GeAnim.MoveIn(eGUIMove.SelfAndChildren);
			}else{
				GeAnim.MoveOut(eGUIMove.SelfAndChildren);
			}
		}
		if(a)
		{
			foreach(GEAnim ge in GetComponentsInChildren<GEAnim>(true))
			{
				if(ge.gameObject.activeSelf)
				{
				ge.Reset();
				ge.ResetAllChildren();
				ge.MoveIn(eGUIMove.SelfAndChildren);
				}
			}
		}
		else
		{
			foreach(GEAnim ge in GetComponentsInChildren<GEAnim>(true))
			{
				ge.MoveOut();
			}
		}
	}

	void Update()
	{
	if(!Initialized)
	{
	Init();
	}
	}

	void OnDisable ()
	{	
		if(BroadcastTarget!=null && BroadcastOnDisable!=string.Empty)
		{
			BroadcastTarget.BroadcastMessage(BroadcastOnDisable);
		}
	}
	void OnEnable ()
	{	
		if(BroadcastTarget!=null && BroadcastOnEnable!=string.Empty)
		{
			BroadcastTarget.BroadcastMessage(BroadcastOnEnable);
		}
	}
}
