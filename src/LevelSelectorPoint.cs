/*
 * Empty component with no fields or behaviour; it only marks objects.
 */
using UnityEngine;

public class LevelSelectorPoint : MonoBehaviour {


}
