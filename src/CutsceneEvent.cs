using UnityEngine;

/// <summary>
/// Base of the Event_* components: their public methods are what a Cutscene calls at an event's time.
/// </summary>
public class CutsceneEvent : MonoBehaviour
{
}
