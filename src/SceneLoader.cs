using UnityEngine;

// Loads a scene by name through CutsceneLoadScene's routing (game scenes go through "Loading").
public class SceneLoader : CutsceneLoadScene
{
	public void letsLoadScene(string sceneName)
	{
		scene = sceneName;
		base.letsLoadScene();
	}

	// Leaving a cutscene takes the same route.
	public void LoadCutscene(string sceneName)
	{
		letsLoadScene(sceneName);
	}
}
