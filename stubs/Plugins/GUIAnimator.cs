// Stand-in of the GUI Animator plug-in (GEAnim, eGUIMove): a panel's in and out transitions.
// MoveIn shows the object and runs its enabled in-parts (move, scale, rotation, fade), MoveOut its
// enabled out-parts, each for its Delay + Time on the unscaled clock (menus animate while the game
// is paused at timeScale 0); IsAnimating is true while one runs. MoveOut leaves the object shown:
// hiding it is the caller's work. Only the timing is kept: nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public enum eGUIMove
{
	Self,
	SelfAndChildren
}

public class GEAnim : MonoBehaviour
{
	// One part of a transition. By default only the moves are enabled.
	[System.Serializable]
	public class Part
	{
		public bool Enable;
		public float Delay;
		public float Time = 0.5f;
		[System.NonSerialized]
		float began = -1f;

		public bool Animating
		{
			get { return began >= 0f && UnityEngine.Time.realtimeSinceStartup < began + Delay + Time; }
		}

		public void Begin()
		{
			began = Enable ? UnityEngine.Time.realtimeSinceStartup : -1f;
		}

		public void Stop()
		{
			began = -1f;
		}
	}

	public Part m_MoveIn = new Part { Enable = true };
	public Part m_RotationIn = new Part();
	public Part m_ScaleIn = new Part();
	public Part m_FadeIn = new Part();
	public Part m_MoveOut = new Part { Enable = true };
	public Part m_RotationOut = new Part();
	public Part m_ScaleOut = new Part();
	public Part m_FadeOut = new Part();

	Part[] InParts { get { return new Part[] { m_MoveIn, m_RotationIn, m_ScaleIn, m_FadeIn }; } }
	Part[] OutParts { get { return new Part[] { m_MoveOut, m_RotationOut, m_ScaleOut, m_FadeOut }; } }

	public void MoveIn(eGUIMove move = eGUIMove.Self)
	{
		gameObject.SetActive(true);
		foreach (GEAnim anim in Targets(move))
			anim.Play(anim.InParts, anim.OutParts);
	}

	public void MoveOut(eGUIMove move = eGUIMove.Self)
	{
		foreach (GEAnim anim in Targets(move))
			anim.Play(anim.OutParts, anim.InParts);
	}

	// Back to the state before any move: nothing runs.
	public void Reset()
	{
		foreach (Part p in InParts)
			p.Stop();
		foreach (Part p in OutParts)
			p.Stop();
	}

	public void ResetAllChildren()
	{
		foreach (GEAnim anim in GetComponentsInChildren<GEAnim>(true))
			if (anim != this)
				anim.Reset();
	}

	public bool IsAnimating()
	{
		foreach (Part p in InParts)
			if (p.Animating)
				return true;
		foreach (Part p in OutParts)
			if (p.Animating)
				return true;
		return false;
	}

	// Self, and with SelfAndChildren the animators of the active children too.
	GEAnim[] Targets(eGUIMove move)
	{
		if (move == eGUIMove.Self)
			return new GEAnim[] { this };
		List<GEAnim> list = new List<GEAnim>();
		list.Add(this);
		foreach (GEAnim anim in GetComponentsInChildren<GEAnim>())
			if (anim != this)
				list.Add(anim);
		return list.ToArray();
	}

	void Play(Part[] start, Part[] stop)
	{
		foreach (Part p in stop)
			p.Stop();
		foreach (Part p in start)
			p.Begin();
	}
}
