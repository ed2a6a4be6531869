using System;
using System.Collections;
using UnityEngine;

public static class Tool
{
    /// <summary>
    /// For StartCoroutine: runs the action after the given seconds.
    /// </summary>
    public static IEnumerator DelayedAction(Action action, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }

    /// <summary>
    /// Unix time in seconds.
    /// </summary>
    public static double GetTimeStamp()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000d;
    }
}
