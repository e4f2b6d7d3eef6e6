using System;

/// <summary>
/// Marks a public method as a target that level objects may call by name through RNRMessenger
/// groups and broadcasters (SendMessage). Written as [RNRMessengable] or [RNRMessengableAttribute].
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class RNRMessengableAttribute : Attribute
{
}
