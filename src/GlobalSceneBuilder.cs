using System.Collections.Generic;

/// <summary>
/// Holds the list of worlds that GlobalVariable copies on its first use; made on first access so
/// it is there whenever GlobalVariable.Instance is.
/// </summary>
public class GlobalSceneBuilder
{
	private static GlobalSceneBuilder instance;

	public static GlobalSceneBuilder Instance
	{
		get
		{
			if (instance == null)
				instance = new GlobalSceneBuilder();
			return instance;
		}
	}

	private List<SceneStructure.SceneItems> worldList = new List<SceneStructure.SceneItems>();

	public List<SceneStructure.SceneItems> getWorldList()
	{
		return worldList;
	}
}
