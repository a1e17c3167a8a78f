using UnityEngine;

/// <summary>
/// Marks a level's weather effect, which LevelsManagerPrefab removes before building a level.
/// </summary>
public class BBWeather : MonoBehaviour
{
}
