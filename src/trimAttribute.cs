using System;

/// <summary>
/// Marks a string id field whose inspector value is entered without surrounding whitespace.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class trimAttribute : Attribute
{
}
