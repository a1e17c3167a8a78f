/*
 * Marks a position in the Scene view with an icon gizmo.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Cutscene/Misc/Target")]
public class Target : MonoBehaviour
{
    public void OnDrawGizmos() { Gizmos.DrawIcon( transform.position, "Aperture_Target.tiff" ); }
}
