using System;

/// <summary>
/// Marks a public field that holds run-time state only and is not saved with its object.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class DoNotSerializeAttribute : Attribute
{
}
