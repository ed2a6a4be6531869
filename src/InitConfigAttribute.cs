using System;

/// <summary>
/// Marks a static method that gets the game config (Resources/GameConfig.json) at the start.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class InitConfigAttribute : Attribute
{
}
