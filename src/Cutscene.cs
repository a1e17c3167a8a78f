using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A timeline in the scene, found by its object's name. While playing, each frame it calls every
/// event whose time has come and that is not finished yet: a public method of a component (an
/// Action_*, an Event_* or any other), with the arguments the event holds.
/// </summary>
[AddComponentMenu("Cutscene/Cutscene")]
public class Cutscene : MonoBehaviour
{
	public enum ArgumentKind { Bool, Int, Float, String, Vector3, Object }

	/// <summary>
	/// One argument of an event: the field of its kind is passed.
	/// </summary>
	[Serializable]
	public class Argument
	{
		public ArgumentKind kind;
		public bool boolValue;
		public int intValue;
		public float floatValue;
		public string stringValue;
		public Vector3 vector3Value;
		public UnityEngine.Object objectValue;

		public object GetValue()
		{
			switch (kind)
			{
			case ArgumentKind.Bool: return boolValue;
			case ArgumentKind.Int: return intValue;
			case ArgumentKind.Float: return floatValue;
			case ArgumentKind.String: return stringValue;
			case ArgumentKind.Vector3: return vector3Value;
			default: return objectValue;
			}
		}
	}

	/// <summary>
	/// At startTime (seconds from the start of the cutscene), calls target's public method of that
	/// name taking these arguments (none, one or more).
	/// </summary>
	[Serializable]
	public class TimedEvent
	{
		public float startTime;
		public Component target;
		public string method;
		public Argument[] arguments = new Argument[0];
	}

	public TimedEvent[] events = new TimedEvent[0];

	[HideInInspector]
	public List<TimedEvent> finishedEvents = new List<TimedEvent>();

	[HideInInspector]
	public bool playing;

	/// <summary>
	/// On Time.timeSinceLevelLoad. Playing, the time since it is the time reached; rewinding, it is
	/// the time left down from the total (so the time reached is the total minus it).
	/// </summary>
	[HideInInspector]
	public float startTime;

	[HideInInspector]
	public bool rewinding;

	// The time reached on the timeline, as of the last frame.
	private float position;

	public static Cutscene Find(string name)
	{
		foreach (Cutscene c in FindObjectsOfType<Cutscene>())
		{
			if (c.name == name)
				return c;
		}
		return null;
	}

	/// <summary>
	/// The time of the latest event.
	/// </summary>
	public float GetTotalTime()
	{
		float total = 0.0f;
		foreach (TimedEvent e in events)
			total = Mathf.Max(total, e.startTime);
		return total;
	}

	/// <summary>
	/// Plays from the start: every event fires again.
	/// </summary>
	public void Play()
	{
		startTime = Time.timeSinceLevelLoad;
		finishedEvents.Clear();
		position = 0.0f;
		rewinding = false;
		playing = true;
	}

	public void Stop()
	{
		playing = false;
	}

	/// <summary>
	/// Plays backwards from the time reached to the start.
	/// </summary>
	public void Rewind()
	{
		startTime = Time.timeSinceLevelLoad - (GetTotalTime() - position);
		rewinding = true;
		playing = true;
	}

	void Update()
	{
		if (!playing)
			return;

		float total = GetTotalTime();
		float elapsed = Time.timeSinceLevelLoad - startTime;

		if (rewinding)
		{
			position = Mathf.Max(0.0f, total - elapsed);
			RewindTo(position);
			if (position <= 0.0f)
				playing = false;
			return;
		}

		position = Mathf.Min(elapsed, total);
		// Due events fire in time order; ToList because an event may change this cutscene.
		foreach (TimedEvent e in events.Where(ev => ev.startTime <= elapsed && !finishedEvents.Contains(ev)).OrderBy(ev => ev.startTime).ToList())
		{
			finishedEvents.Add(e);
			Fire(e);
			if (!playing || rewinding)
				return;
		}
		if (elapsed >= total)
			playing = false;
	}

	/// <summary>
	/// Events back past time are no longer finished (they fire again when played forward). An
	/// action (a value on the timeline) gets back the value its last earlier event gave it.
	/// </summary>
	void RewindTo(float time)
	{
		foreach (TimedEvent e in finishedEvents.Where(ev => ev.startTime > time).OrderByDescending(ev => ev.startTime).ToList())
		{
			finishedEvents.Remove(e);
			if (!(e.target is CutsceneAction))
				continue;
			TimedEvent before = null;
			foreach (TimedEvent f in finishedEvents)
			{
				if (f.target == e.target && f.method == e.method && (before == null || f.startTime >= before.startTime))
					before = f;
			}
			if (before != null)
				Fire(before);
		}
	}

	void Fire(TimedEvent e)
	{
		// A target destroyed by an earlier event (Destroy Object) is skipped.
		if (!e.target)
			return;

		object[] args = new object[e.arguments.Length];
		for (int i = 0; i < args.Length; i++)
			args[i] = e.arguments[i].GetValue();

		foreach (MethodInfo m in e.target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
		{
			if (m.Name == e.method && Accepts(m, args) && !m.IsDefined(typeof(CutsceneEventExcludeAttribute), true))
			{
				m.Invoke(e.target, BindingFlags.DoNotWrapExceptions, null, args, null);
				return;
			}
		}
		Debug.Log("Warning: cutscene " + name + " found no method " + e.method + " on " + e.target.name + " for its arguments.");
	}

	static bool Accepts(MethodInfo m, object[] args)
	{
		ParameterInfo[] ps = m.GetParameters();
		if (ps.Length != args.Length)
			return false;
		for (int i = 0; i < ps.Length; i++)
		{
			Type t = ps[i].ParameterType;
			if (args[i] == null ? t.IsValueType : !t.IsInstanceOfType(args[i]))
				return false;
		}
		return true;
	}
}
