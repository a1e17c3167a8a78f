/*
 * Cutscene event that instantiates an object at this object's position and rotation. It uses
 * targetObject, or an object passed in. With spawnOnStart set, Start spawns targetObject once
 * automatically. The clone is not parented to this object.
 */
using System;
using UnityEngine;

[AddComponentMenu("Cutscene/Events/Spawn Object")]
[CutsceneEventOverrideName("Spawn Object")]

[Serializable]
public class Event_SpawnObject : CutsceneEvent
{
	public GameObject targetObject;
	public bool spawnOnStart;
	
	public Event_SpawnObject ()
	{
	}
	
	[CutsceneEventExclude]
	public void Start ()
	{
		if (this.spawnOnStart)
		{
			this.Spawn();
		}
	}

	public void Spawn ()
	{
		GameObject clone = Instantiate(this.targetObject, this.transform.position, this.transform.rotation) as GameObject;
	}

	public void Spawn (GameObject overrideObject)
	{
		GameObject clone = Instantiate(overrideObject, this.transform.position, this.transform.rotation) as GameObject;
	}
	
	public void Main ()
	{
	}
}
