using System;

/// <summary>
/// Offers a float method of a CutsceneAction to the cutscene under a display name.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class CutsceneActionAttribute : Attribute
{
	public string displayName;

	public CutsceneActionAttribute(string displayName)
	{
		this.displayName = displayName;
	}
}
