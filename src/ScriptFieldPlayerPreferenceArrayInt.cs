using System;

// Points at a PlayerPreferenceArrayInt held in a field of a component.
[Serializable]
public class ScriptFieldPlayerPreferenceArrayInt : ScriptField<PlayerPreferenceArrayInt>
{
}
