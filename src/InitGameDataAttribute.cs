using System;

/// <summary>
/// Marks a static method that gets the player's record from the server at the start.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class InitGameDataAttribute : Attribute
{
}
