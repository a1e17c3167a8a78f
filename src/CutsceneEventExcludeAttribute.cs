using System;

/// <summary>
/// Keeps a public method from being offered (or called) as a cutscene event.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class CutsceneEventExcludeAttribute : Attribute
{
}
