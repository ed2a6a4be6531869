/*
 * Shows a tooltip by writing its text to the Unity log.
 */
using UnityEngine;

public static class Tooltip
{
    public static void ShowTooltip(string text)
    {
        Debug.Log("Tooltip: " + text);
    }
}
