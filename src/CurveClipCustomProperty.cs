/// <summary>
/// A custom property of a cutscene curve clip; only held as an element of UnityScript.Lang.Array.
/// </summary>
public class CurveClipCustomProperty
{
}
