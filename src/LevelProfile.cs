using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A level's saved layout: the prefabs LevelsManagerPrefab.loadALevel instantiates by name, and the
/// level's tutorial, cinematic, stars and lock state.
/// </summary>
[Serializable]
public class LevelProfile
{
	public int nbTuto;
	public int nbCinematic;
	public int nbStar;
	public bool isLocked;
	public List<SceneObject> sceneObjects = new List<SceneObject>();

	/// <summary>
	/// One placed object; name is its key in LevelsManagerPrefab.ObjNameList.
	/// </summary>
	[Serializable]
	public class SceneObject
	{
		public string name;
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 scale = Vector3.one;
		public int HatType;
		public bool tutoTarget;
	}
}
