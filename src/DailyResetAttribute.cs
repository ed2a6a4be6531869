using System;

/// <summary>
/// Marks a static method that clears the day's progress on the first start of a new day.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class DailyResetAttribute : Attribute
{
}
