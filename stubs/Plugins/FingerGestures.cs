// Stand-in of the FingerGestures plug-in: the static tap and drag events fed by the engine's
// pointer (finger 0). A press released within Defaults.Tap.MoveTolerance of where it started is a
// tap at the release point; a press that moves past Defaults.Drag.MoveTolerance begins a drag,
// which then reports each frame's move with its delta. As the plug-in's FingerGestures object in a
// scene, a kept FingerGestures object polls the pointer in Update; it is made on the first
// subscription.
using System;
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public enum SwipeDirection { Right, Left, Up, Down }

	// Settings of a gesture recognizer.
	public class Settings
	{
		public int RequiredFingerCount = 1;
		public GestureRecognizer.GestureResetMode ResetMode = GestureRecognizer.GestureResetMode.StartOfTouchSequence;
		public float MoveTolerance = 5f;
		public float MaxDuration; // 0: no limit
	}

	public static class Defaults
	{
		public static Settings Tap = new Settings();
		public static Settings Drag = new Settings();
	}

	static Action<int, Vector2> onFingerTap;
	static Action<int, Vector2, Vector2> onFingerDragBegin;
	static Action<int, Vector2, Vector2> onFingerDragMove;

	// (fingerIndex, fingerPos)
	public static event Action<int, Vector2> OnFingerTap
	{
		add { Ensure(); onFingerTap += value; }
		remove { onFingerTap -= value; }
	}
	// (fingerIndex, fingerPos, startPos)
	public static event Action<int, Vector2, Vector2> OnFingerDragBegin
	{
		add { Ensure(); onFingerDragBegin += value; }
		remove { onFingerDragBegin -= value; }
	}
	// (fingerIndex, fingerPos, delta)
	public static event Action<int, Vector2, Vector2> OnFingerDragMove
	{
		add { Ensure(); onFingerDragMove += value; }
		remove { onFingerDragMove -= value; }
	}

	static FingerGestures instance;

	static void Ensure()
	{
		if (instance != null)
			return;
		GameObject go = new GameObject("FingerGestures");
		DontDestroyOnLoad(go);
		instance = go.AddComponent<FingerGestures>();
	}

	bool down;
	bool dragging;
	bool tapFailed;
	Vector2 startPos;
	Vector2 lastPos;
	float startTime;

	void Update()
	{
		Vector2 pos = Input.mousePosition;
		if (Input.GetMouseButtonDown(0))
		{
			down = true;
			dragging = false;
			tapFailed = Input.touchCount > Defaults.Tap.RequiredFingerCount;
			startPos = lastPos = pos;
			startTime = Time.realtimeSinceStartup;
			return;
		}
		if (!down)
			return;

		float moved = (pos - startPos).magnitude;
		if (moved > Defaults.Tap.MoveTolerance)
			tapFailed = true;

		if (Input.GetMouseButton(0))
		{
			if (!dragging)
			{
				if (moved > Defaults.Drag.MoveTolerance && Input.touchCount <= Defaults.Drag.RequiredFingerCount)
				{
					dragging = true;
					lastPos = pos;
					if (onFingerDragBegin != null)
						onFingerDragBegin(0, pos, startPos);
				}
			}
			else if (pos != lastPos)
			{
				Vector2 delta = pos - lastPos;
				lastPos = pos;
				if (onFingerDragMove != null)
					onFingerDragMove(0, pos, delta);
			}
			return;
		}

		// released
		down = false;
		if (dragging || tapFailed)
			return;
		if (Defaults.Tap.MaxDuration > 0f && Time.realtimeSinceStartup - startTime > Defaults.Tap.MaxDuration)
			return;
		if (onFingerTap != null)
			onFingerTap(0, pos);
	}
}

// Stand-in of the plug-in's GestureRecognizer: only its reset mode setting.
public static class GestureRecognizer
{
	public enum GestureResetMode { StartOfTouchSequence }
}
