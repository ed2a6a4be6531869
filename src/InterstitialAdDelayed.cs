/// <summary>
/// 插屏广告延迟展示时间
/// </summary>
public static class InterstitialAdDelayed
{
    /// <summary>
    /// Seconds before an interstitial shows: 1 on home, otherwise 0.5.
    /// </summary>
    public static float GetInterstitialAdDelayedTime(bool home)
    {
        return home ? 1f : 0.5f;
    }
}
