/*
 * Sends scene changes through the "Loading" scene. LoadLevel stores the destination in
 * GlobalManager and opens "Loading", where the coroutine started in Start reads it back and loads
 * the target scene. The level selector takes two passes: the coroutine sets BBPlayerPref's
 * sceneNeedToLoad and reloads "Loading", and on that pass the early exit leaves LoadingScript to
 * load it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingManager : MonoBehaviour
{
	public enum enumSceneToLoad
	{
		None,
		Home,
		LevelSelector,
		Game
	}

    public Slider uiSlider;


	/// <summary>
	/// Start reads the destination only after the scene opens, so it is stored here before
	/// "Loading" is loaded.
	/// </summary>
	public static void LoadLevel (enumSceneToLoad sceneToLoad)
	{
		if (LevelsManagerPrefab.Instance != null)
		{
			LevelsManagerPrefab.Instance.KillMeIfIamFamous(false);
		}
		GlobalManager.Instance.sceneToLoad = sceneToLoad;
		// Cleared so that LoadingScript, in the same scene, leaves the route to this class.
		BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.None;
		SceneManager.LoadScene("Loading");
	}

    void Awake()
    {
    }

    // Use this for initialization
    void Start ()
	{
		
		StartCoroutine (loadCoroutine ());
	}
	
    IEnumerator loadCoroutine()
    {
        yield return new WaitForSeconds(.01f);
        
        // Once the destination is handed to LoadingScript (the reloaded "Loading" below), it routes.
        if (BBPlayerPref.Instance.sceneNeedToLoad != BBPlayerPref.enumSceneToLoad.None)
            yield break;

        switch (GlobalManager.Instance.sceneToLoad)
        {
            // None and Home go to "Menu", and so does any value outside the enum through the
            // default case.
            case enumSceneToLoad.None:
                SceneManager.LoadScene("Menu");
                break;
            case enumSceneToLoad.Home:
                SceneManager.LoadScene("Menu");
                break;
            case enumSceneToLoad.LevelSelector:
                BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.levelSelector;
                SceneManager.LoadScene("Loading");
                break;
            case enumSceneToLoad.Game:
                SceneManager.LoadScene("Main2");
                break;
            default:
                SceneManager.LoadScene("Menu");
                break;
        }
	}
}
