/// <summary>
/// 每天各类广告展示上限
/// </summary>
public static class AdConfig
{
    /// <summary>
    /// Mutable statics, not constants, so they can change at runtime.
    /// </summary>
    public static int BannerDayMax = 50;
    public static int IntDayMax = 20;
    public static int FeeDayMax = 30;
}
