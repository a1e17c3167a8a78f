/*
 * Moves this GameObject's world position, either to a given point, to another Transform's current
 * position, or along one axis while the other two axes keep their values. Each setter writes only
 * when the new value differs from the current one.
 */
using UnityEngine;

/// <summary>
/// A cutscene action that will change the position of a particular GameObject.
/// </summary>
[AddComponentMenu("Cutscene/Actions/Set Position")]
[CutsceneEventOverrideName("Set Position")]
[ExecuteInEditMode]
public class Action_SetPosition : CutsceneAction {

    public void SetPosition (Vector3 position) {
        if (transform.position != position) {
            transform.position = position;
        }
    }

    /// <summary>
    /// Copies only the other Transform's world position, read at the moment of the call.
    /// </summary>
    public void SetPosition (Transform transformPosition) {
        if (transform.position != transformPosition.position) {
            transform.position = transformPosition.position;
        }
    }

    [CutsceneAction("Set Position X")]
    public void SetPositionX (float value) {
        if (transform.position.x != value) {

            // Transform.position returns a Vector3 copy, so the axis is changed on a local copy
            // and then written back whole.
            Vector3 v = transform.position;
            v.x = value;
            transform.position = v;
        }
    }

    [CutsceneAction("Set Position Y")]
    public void SetPositionY (float value) {
        if (transform.position.y != value) {
            Vector3 v = transform.position;
            v.y = value;
            transform.position = v;
        }
    }

    [CutsceneAction("Set Position Z")]
    public void SetPositionZ (float value) {
        if (transform.position.z != value) {

            Vector3 v = transform.position;
            v.z = value;
            transform.position = v;
        }
    }
}
