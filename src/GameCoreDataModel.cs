using System;

[Serializable]
public class GameCoreDataModel
{
    /// <summary>
    /// 当前波次
    /// </summary>
    public int CurrWavenumber = 1;
    /// <summary>
    /// 下一波时间
    /// </summary>
    public String NextHatchTime = "";
    /// <summary>
    ///球数据
    /// </summary>
    public GatherDataModel GatherDataModel = new GatherDataModel();
    /// <summary>
    /// 加速次数
    /// </summary>
    public int SpeedUpNum;
}
