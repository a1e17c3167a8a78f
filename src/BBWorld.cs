using UnityEngine;

/// <summary>
/// Marks a level's world scenery, which LevelsManagerPrefab removes before building a level.
/// </summary>
public class BBWorld : MonoBehaviour
{
}
