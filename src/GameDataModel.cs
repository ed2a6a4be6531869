using System;

[Serializable]
public class GameDataModel
{
    /// <summary>
    /// 今日已展示的banner、插屏、信息流次数
    /// </summary>
    public int bannerDayNum;
    public int intDayNum;
    public int feeDayNum;
    /// <summary>
    /// 今日观看激励视频次数
    /// </summary>
    public int DayLookAdSumNum;
    public int csjCbk;
    public float HBMoney;
    public float totalMoney;
    public bool IsFinishGuide;
    /// <summary>
    /// 上次启动日期
    /// </summary>
    public string LastStartDate = "";
}
