using System;

/// <summary>
/// The game's scene layout; SceneItems is one entry of GlobalSceneBuilder's world list.
/// </summary>
public class SceneStructure
{
	[Serializable]
	public class SceneItems
	{
	}
}
