using System;

// Points at a PlayerPreferenceArray2DInt held in a field of a component.
[Serializable]
public class ScriptFieldPlayerPreferenceArray2DInt : ScriptField<PlayerPreferenceArray2DInt>
{
}
