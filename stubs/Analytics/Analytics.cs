// Stand-in for the analytics SDKs: each event is recorded in Sent and logged.
using System.Collections.Generic;
using UnityEngine;

public static class TalkingDataGA
{
    public static readonly List<string> Sent = new List<string>();

    public static void OnEvent(string name)
    {
        Sent.Add(name);
        Debug.Log("[analytics] " + name);
    }
}

public class StatisticsManager
{
    public static StatisticsManager Get { get; } = new StatisticsManager();

    public void SendAdEvent(string name) => TalkingDataGA.OnEvent("ad:" + name);
    public void SendEvent() => TalkingDataGA.OnEvent("event");
}
