using UnityEngine;

/// <summary>
/// A cutscene trigger that rewinds a cutscene and either plays or reverses playback
/// as a trigger enters or exits the collider.
/// </summary>
[AddComponentMenu("Cutscene/Triggers/Trigger Cutscene Continuous")]
public class TriggerCutsceneContinuous : MonoBehaviour {

    /// <summary>
    /// The name of the cutscene to play.
    /// </summary>
    public string cutsceneName = "Cutscene01";

    /// <summary>
    /// The game object that will trigger the cutscene playback.
    /// Set as null (none) to allow any other object to start the playback.
    /// </summary>
    public GameObject triggerObject;

    /// <summary>
    /// Internal variable to cache the Cutscene
    /// </summary>
    [HideInInspector]
    public Cutscene cutscene;

    /// <summary>
    /// Detects collider entering the cutscene trigger area.
    /// </summary>
    public void OnTriggerEnter(Collider other) 
    {
        if (!triggerObject || other.gameObject == triggerObject)
            Play();
    }

    /// <summary>
    /// Detects collider exiting the cutscene trigger area.
    /// </summary>
    public void OnTriggerExit(Collider other) 
    {
        if (!triggerObject || other.gameObject == triggerObject)
            Rewind();
    }

    /// <summary>
    /// Play the cutscene from the already played portion.
    /// </summary>
    public void Play() {

        cutscene = Cutscene.Find (cutsceneName);

        if (cutscene) {

            bool wasPlaying = cutscene.playing;
            // Elapsed time, clamped to between zero and the total length. With a total of 10 s and
            // a start 4 s ago, playTime is 4.
            float playTime = Time.timeSinceLevelLoad - cutscene.startTime;
            playTime = Mathf.Max(0.0f, Mathf.Min(playTime, cutscene.GetTotalTime()));

            // Stops first so that Play() restarts a cutscene that is already running.
            if (wasPlaying) {
                cutscene.Stop();
            }

            cutscene.Play();

            /// rewind
            if (wasPlaying) {
                // Moves startTime back by the total minus playTime. With a total of 10 s and
                // playTime 4 s, it moves back 6 s.
                cutscene.startTime = cutscene.startTime - (cutscene.GetTotalTime() - playTime);

                for (int i = 0; i < cutscene.events.Length; i++) {
                    /// if the event occurs in the earlier part of the play then dont fire
                    if (cutscene.events[i].startTime < cutscene.GetTotalTime() - playTime) {
                        // Removing before adding keeps each event listed once. Events before the
                        // resume point (the total minus playTime) are marked finished so they do
                        // not fire again.
                        cutscene.finishedEvents.Remove(cutscene.events[i]);
                        cutscene.finishedEvents.Add(cutscene.events[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rewind playback on the cutscene.
    /// </summary>
    public void Rewind() {

        // Looked up on every exit, so a cutscene created after the last lookup is still found.
        cutscene = Cutscene.Find (cutsceneName);

        if (cutscene) {
            cutscene.Rewind();
        }
    }
}
