/*
 * Holds the player's GameDataModel, loaded lazily from PlayerPrefs through JsonTool on first
 * access. Subtract counts a watched video, saves it and uploads the new total. DailyResetAdNum
 * clears the day's display counts when GameManager runs the daily reset.
 */
using System;
using LitJson;
using UnityEngine;

public class GameDataManager : UnityDoDesSingle<GameDataManager>
{
    private GameDataModel gameDataModel;

    public GameDataModel GameDataModel
    {
        get
        {
            if (gameDataModel == null)
            {
                gameDataModel = JsonTool.Load<GameDataModel>();
            }
            return gameDataModel;
        }
    }

    /// <summary>
    /// True when the last start was today.
    /// </summary>
    public bool IsSameData => GameDataModel.LastStartDate == DateTime.Today.ToString("yyyy-MM-dd");

    /// <summary>
    /// One more video watched today.
    /// </summary>
    public void Subtract(bool isresidue)
    {
        // Each call adds exactly one, saves locally, then sends the new total to the server.
        GameDataModel.DayLookAdSumNum += 1;
        JsonTool.Save(GameDataModel);
        HttpTool.Get.UploadingGameData(new JsonData() {["TodayAdNumber"] = GameDataModel.DayLookAdSumNum});
    }

    [DailyReset]
    public static void DailyResetAdNum()
    {
        // Only the three display counts are reset here; this method leaves DayLookAdSumNum as it
        // is.
        Get.GameDataModel.bannerDayNum = 0;
        Get.GameDataModel.intDayNum = 0;
        Get.GameDataModel.feeDayNum = 0;
        JsonTool.Save(Get.GameDataModel);
        Debug.Log("刷新每天广告展示次数");
    }
}
