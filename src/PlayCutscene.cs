using UnityEngine;

/// <summary>
/// A cutscene trigger that will play the cutscene when the game starts.
/// You could also use this script to play scenes other than at the start of a level
/// but make sure you write your own begin and delay functions to call Play() to play the Cutscene.
/// </summary>
[AddComponentMenu("Cutscene/Triggers/Play On Start")]
public class PlayCutscene : MonoBehaviour {

    /// <summary>
    /// The name of the cutscene to play.
    /// </summary>
    public string cutsceneName = "Cutscene01";

    /// <summary>
    /// The number of seconds to delay the cutscene from playing.
    /// </summary>
    public float delay = 0.0f;

    /// <summary>
    /// Internal variable to cache the cutscene.
    /// </summary>
    [HideInInspector]
    public Cutscene cutscene;

    /// <summary>
    /// Internal variable to make sure only play each cutscene ones.
    /// </summary>
    [HideInInspector]
    public int playCount = 0;

    /// <summary>
    /// Play the cutscene after the specified delay.
    /// </summary>
    public void Update() 
    {
        // Runs every frame until a play succeeds. If the cutscene cannot be found, the lookup
        // repeats each frame.
        if (playCount <= 0) 
        {	
            if (Time.timeSinceLevelLoad >= delay) {
                cutscene = Cutscene.Find (cutsceneName);
                Play();
            }
        }
    }

    /// <summary>
    /// Play the cutscene.
    /// </summary>
    public void Play() {
        if (cutscene) {
            cutscene.Play();
            // Only counts once a cutscene was found and played, which stops further attempts.
            playCount++;
        }
    }
}
