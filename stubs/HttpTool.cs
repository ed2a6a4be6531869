// Stand-in for the game's server: the player's record is a JSON file under
// Application.persistentDataPath, and each report is recorded in Reports and logged.
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

public class HttpTool : UnityDoDesSingle<HttpTool>
{
    public readonly List<string> Reports = new List<string>();
    private static string RecordPath => Path.Combine(Application.persistentDataPath, "record.json");

    /// <summary>The player's record; a new player's when there is none.</summary>
    public JsonData GetGameData()
    {
        return JsonMapper.ToObject(File.Exists(RecordPath)
            ? File.ReadAllText(RecordPath)
            : "{\"GuideIndex\":0,\"Date\":\"\",\"TodayAdNumber\":0,\"TaskList\":\"\"}");
    }

    /// <summary>Merges the keys into the player's record.</summary>
    public void UploadingGameData(JsonData jsonData)
    {
        var record = GetGameData();
        foreach (var key in jsonData.Keys)
        {
            record[key] = jsonData[key];
        }
        File.WriteAllText(RecordPath, record.ToJson());
    }

    private void Report(string report)
    {
        Reports.Add(report);
        Debug.Log("[server] " + report);
    }

    public void GetPassportNow() => Report("GetPassportNow");
    public void PostVerify(int adid) => Report("PostVerify " + adid);
    public void SendAds() => Report("SendAds");
    public void sendADTT() => Report("sendADTT");
    public void sendTTcb(int type) => Report("sendTTcb " + type);
}
