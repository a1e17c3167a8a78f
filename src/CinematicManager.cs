/*
 * Runs a cutscene scene: it picks which camera is shown, loads a default level if none is chosen,
 * and switches to the game scene when skipped.
 */
using UnityEngine;

public class CinematicManager : MonoBehaviour
{
    public Camera[] cam;
    public SceneLoader sceneLoader;

    /// <summary>
    /// Deactivates every camera and then activates the one at value, which must be a valid index.
    /// </summary>
    public void OnCamera(int value)
    {
        for (int i = 0; i < cam.Length; i++)
        {
            cam[i].gameObject.SetActive(false);
        }
        cam[value].gameObject.SetActive(true);
    }

    void Start()
    {
        if (LevelsManagerPrefab.Instance != null)
        {
            // A negative lvToLoad means no level was picked, so level 0 is loaded.
            if (LevelsManagerPrefab.Instance.lvToLoad < 0)
            {
                LevelsManagerPrefab.Instance.loadALevel(0);
                LevelsManagerPrefab.Instance.lvToLoad = 0;
                Debug.Log("Load default level");
            }
        }
    }

	public	void skipCinematic()
	{
        // Stops the cinematic's looping sound, if a SoundCinematic exists, before the game scene
        // loads.
        if (FindObjectOfType<SoundCinematic>())
            FindObjectOfType<SoundCinematic>().StopLoop(17);
        sceneLoader.LoadCutscene("SceneGame");

	}

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            skipCinematic();
        }
    }
}
