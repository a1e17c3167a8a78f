using UnityEngine;

/// <summary>
/// A cutscene trigger that plays a cutscene when a specified object (or any) 
/// enters the attached collider.
/// </summary>
[AddComponentMenu("Cutscene/Triggers/Trigger Cutscene")]
public class TriggerCutscene : MonoBehaviour {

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
    /// Only play the cutscene one per trigger if true.
    /// If false, each time a trigger enters the collider the cutscene will play.
    /// </summary>
    public bool onceOnly = true;

    /// <summary>
    /// The key to press to activate the trigger.  Leave blank for no interaction.
    /// </summary>
    public string interactionKey = string.Empty;

    /// <summary>
    /// Internal variable to count how many times the trigger has been played.
    /// </summary>
    [HideInInspector]
    public int playCount = 0;

    /// <summary>
    /// Internal variable to cache the Cutscene
    /// </summary>
    [HideInInspector]
    public Cutscene cutscene;

    /// <summary>
    /// Internal variable to make sure the key was pressed.
    /// </summary>
    [HideInInspector]
    public bool keyPressed = false;

    /// <summary>
    /// Check for key presses.
    /// </summary>
    public void Update() 
    {
        // Input.GetKeyDown throws if interactionKey is not a known key name. The press stays
        // latched until OnTriggerStay clears it.
        if (interactionKey != string.Empty && Input.GetKeyDown(interactionKey)) 
        {
            keyPressed = true;
        }
    }

    /// <summary>
    ///  Detects a collider entering the cutscene trigger area.
    /// </summary>
    public void OnTriggerEnter(Collider other) 
    {
        // Drops a press made before entering, so an earlier press cannot play the cutscene on
        // arrival.
        keyPressed = false;  
        if (interactionKey == string.Empty) 
        {
            OnTrigger(other);
        }
    }

    /// <summary>
    /// Check if a key was pressed while the collider resides in the cutscene
    /// trigger area.
    /// </summary>
    public void OnTriggerStay(Collider other) 
    {
        if (interactionKey != string.Empty) 
        {
            if (keyPressed) 
            {
                OnTrigger(other);
            }
            // The latch is cleared by the trigger object's stay call (any collider's without one), so
            // another collider inside does not use up the press.
            if (!triggerObject || other.gameObject == triggerObject)
                keyPressed = false;
        }
    }

    /// <summary>
    /// Play a cutscene if the trigger is either the specified game object
    /// or any game object.
    /// </summary>
    public void OnTrigger(Collider other) {

        // playCount only rises when a cutscene was found and the collider matched, so onceOnly
        // blocks only after a real play.
        if (onceOnly && playCount > 0) {
            return;
        }
            
        // Looked up on every trigger rather than cached once.
        cutscene = Cutscene.Find (cutsceneName);

        // A destroyed triggerObject tests false, so any collider then plays the cutscene.
        if (triggerObject) 
        {
            if (other.gameObject == triggerObject) 
            {
                Play();
            }
        } 
        else 
        {
            Play();
        }
    }

    /// <summary>
    /// Start playing the cutscene.
    /// </summary>
    public void Play() {
        if (cutscene) {
            cutscene.Play();
            playCount++;
        }
    }
}
