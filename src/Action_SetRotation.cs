using UnityEngine;

[AddComponentMenu("Cutscene/Actions/Set Rotation")]
[CutsceneEventOverrideName("Set Rotation")]
[ExecuteInEditMode]
/// <summary>
/// A cutscene action that will set the rotation of the of the current GameObject to this value.
/// </summary>
public class Action_SetRotation : CutsceneAction {

    /// <summary>
    /// Local Euler angles in degrees. Update reapplies them every frame, which overwrites rotation
    /// changes made elsewhere.
    /// </summary>
    public Vector3 rotation;

    [CutsceneEventExclude]
    public void Update() {
        // Euler angles read back may differ from those set (for example -90 may read as 270), so
        // this write can repeat every frame.
        if (transform.localEulerAngles != rotation) {
            transform.localEulerAngles = rotation;
        }
    }

    public void SetRotation (Vector3 value) {
        rotation = value;
        // Applies the value at once instead of waiting for the next frame.
        Update();
    }

    [CutsceneAction ("Set Rotation X")]
    public void SetRotationX (float value) {
        rotation.x = value;
        Update();
    }

    [CutsceneAction ("Set Rotation Y")]
    public void SetRotationY (float value) {
        rotation.y = value;
        Update();
    }

    [CutsceneAction ("Set Rotation Z")]
    public void SetRotationZ (float value) {
        rotation.z = value;
        Update();
    }
}
