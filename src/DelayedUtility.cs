using System;
using System.Collections;
using UnityEngine;

public class DelayedUtility : UnityDoDesSingle<DelayedUtility>
{
    /// <summary>
    /// Runs the action every interval seconds, for good.
    /// </summary>
    public void DelayedWhileFunc(Action action, float interval)
    {
        StartCoroutine(WhileFunc(action, interval));
    }

    private IEnumerator WhileFunc(Action action, float interval)
    {
        while (true)
        {
            yield return new WaitForSeconds(interval);
            action();
        }
    }
}
