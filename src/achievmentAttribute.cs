using System;

/// <summary>
/// Marks a string field that holds an achievement id (as PluginScript.GetAchievment looks it up).
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class achievmentAttribute : Attribute
{
}
