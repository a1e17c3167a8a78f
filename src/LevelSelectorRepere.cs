/*
 * Empty marker component; the manager reads its world positions as layout anchors.
 */
using UnityEngine;

public class LevelSelectorRepere : MonoBehaviour {


}
