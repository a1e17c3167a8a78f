/*
 * Loads the scene named in the scene field. Six known names go through the "Loading" scene after
 * storing the matching target in BBPlayerPref.sceneNeedToLoad, for that scene to pick up. Any
 * other name is loaded directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CutsceneLoadScene : MonoBehaviour
{
	public string scene;

	public void letsLoadScene()
	{
		string text = this.scene;
		switch (text)
		{
		// The name "LevelSelector 1" maps to the level selector target.
		case "LevelSelector 1":
			BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.levelSelector;
			SceneManager.LoadScene("Loading");
			return;
		case "SceneGame":
			BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.game;
			SceneManager.LoadScene("Loading");
			return;
		case "SceneTuto":
			BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.tuto;
			SceneManager.LoadScene("Loading");
			return;
		case "SceneCutsceneScaffold":
			BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.cinematic1;
			SceneManager.LoadScene("Loading");
			return;
		case "SceneCutsceneSmallIsland":
			BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.cinematic2;
			SceneManager.LoadScene("Loading");
			return;
		case "SceneCutsceneTrain":
			BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.cinematic3;
			SceneManager.LoadScene("Loading");
			return;
		}
		// Any name outside the six cases skips the Loading scene.
		SceneManager.LoadScene(this.scene);
	}
}
