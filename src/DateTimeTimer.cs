using System;

/// <summary>
/// A named wait on the clock.
/// </summary>
public class DateTimeTimer
{
    public string name;
    private readonly TimeSpan length;
    private DateTime endTime;

    public DateTimeTimer(string name, int seconds, int minutes, int hours)
    {
        this.name = name;
        length = new TimeSpan(hours, minutes, seconds);
    }

    public void Start()
    {
        endTime = DateTime.Now + length;
    }

    /// <summary>
    /// True once the time is over.
    /// </summary>
    public bool UpdateCurrentTime()
    {
        return DateTime.Now >= endTime;
    }

    /// <summary>
    /// The time left.
    /// </summary>
    public TimeSpan GetTimeSpan()
    {
        return endTime - DateTime.Now;
    }
}
