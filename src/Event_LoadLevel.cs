/*
 * Cutscene event that loads a scene by name or by build index through Application.LoadLevel.
 */
using System;
using UnityEngine;

[AddComponentMenu("Cutscene/Events/Load Level")]
[CutsceneEventOverrideName("Load Level")]

[Serializable]
public class Event_LoadLevel : CutsceneEvent
{
	public Event_LoadLevel ()
	{
	}

	public void LoadLevel (string levelName)
	{
		Application.LoadLevel(levelName);
	}

	public void LoadLevel (int levelIndex)
	{
		Application.LoadLevel(levelIndex);
	}

}
