using UnityEngine;

/// <summary>
/// Marks a level's object, which LevelsManagerPrefab removes before building a level.
/// </summary>
public class BBObject : MonoBehaviour
{
}
