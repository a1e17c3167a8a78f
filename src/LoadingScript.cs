/*
 * Runs when its scene opens and maps BBPlayerPref's sceneNeedToLoad to a scene name, which it
 * loads asynchronously.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScript : MonoBehaviour
{
	private void
	Start()
	{
		string	sceneName = String.Empty;

		switch (BBPlayerPref.Instance.sceneNeedToLoad)
		{
			case BBPlayerPref.enumSceneToLoad.levelSelector:
				sceneName = "LevelSelector 1";
				break;

			case BBPlayerPref.enumSceneToLoad.cinematic1:
				sceneName = "SceneCutsceneScaffold";
				break;

			case BBPlayerPref.enumSceneToLoad.cinematic2:
				sceneName = "SceneCutsceneSmallIsland";
				break;

			case BBPlayerPref.enumSceneToLoad.cinematic3:
				sceneName = "SceneCutsceneTrain";
				break;

			case BBPlayerPref.enumSceneToLoad.tuto:
				sceneName = "SceneTuto";
				break;

			case BBPlayerPref.enumSceneToLoad.game:
				sceneName = "SceneGame";
				break;

			// None, the value LoadingManager.LoadLevel sets, also lands here: an error is logged
			// and nothing loads, so LoadingManager's coroutine does the routing on that pass.
			default:
				Debug.LogError("BAD SCENE NAME!!!!");
				return ;
		}

		SceneManager.LoadSceneAsync(sceneName);
	}
}
