using System;

/// <summary>
/// The name a component (or field) is shown under in the cutscene instead of its own.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
public class CutsceneEventOverrideNameAttribute : Attribute
{
	public string name;

	public CutsceneEventOverrideNameAttribute(string name)
	{
		this.name = name;
	}
}
