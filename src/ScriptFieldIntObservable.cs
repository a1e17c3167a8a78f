using System;

// Points at an int preference or counter held in a field of a component (a BBAchievments counter, for example).
[Serializable]
public class ScriptFieldIntObservable : ScriptField<PlayerPreferenceInt>
{
}
