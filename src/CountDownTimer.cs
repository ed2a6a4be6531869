using System;
using UnityEngine;

/// <summary>
/// A countdown on Time.time that can be paused, continued and restarted.
/// </summary>
public class CountDownTimer
{
    private readonly float duration;
    private readonly bool autoCycle;
    private float startTime;
    private float pauseTime = -1;

    public CountDownTimer(float seconds, bool autoCycle, bool autoStart)
    {
        duration = seconds;
        this.autoCycle = autoCycle;
        Reset();
        if (!autoStart)
        {
            Pause();
        }
    }

    private float Elapsed => (pauseTime >= 0 ? pauseTime : Time.time) - startTime;

    /// <summary>
    /// Seconds left.
    /// </summary>
    public float GetTime()
    {
        return Math.Max(0, duration - Elapsed);
    }

    /// <summary>
    /// From 0 to exactly 1 once run out. A cycling timer starts again after that.
    /// </summary>
    public float GetPercent()
    {
        if (Elapsed < duration)
        {
            return Elapsed / duration;
        }
        if (autoCycle)
        {
            Reset();
        }
        return 1;
    }

    public void Pause()
    {
        if (pauseTime < 0)
        {
            pauseTime = Time.time;
        }
    }

    public void Continue()
    {
        if (pauseTime >= 0)
        {
            startTime += Time.time - pauseTime;
            pauseTime = -1;
        }
    }

    public void Reset()
    {
        startTime = Time.time;
        pauseTime = -1;
    }
}
