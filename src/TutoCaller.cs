using UnityEngine;

/// <summary>
/// Marks a tutorial scene: after the intro, MainGameCamera shows "TutoPannel" instead of "GameUI".
/// </summary>
public class TutoCaller : MonoBehaviour
{
}
