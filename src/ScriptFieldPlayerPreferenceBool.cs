using System;

// Points at a PlayerPreferenceBool held in a field of a component.
[Serializable]
public class ScriptFieldPlayerPreferenceBool : ScriptField<PlayerPreferenceBool>
{
}
