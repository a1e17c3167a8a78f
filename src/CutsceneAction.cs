using UnityEngine;

/// <summary>
/// Base of the Action_* components: their [CutsceneAction] methods take the float a Cutscene passes.
/// </summary>
public class CutsceneAction : MonoBehaviour
{
}
