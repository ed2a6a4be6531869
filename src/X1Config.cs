/// <summary>
/// 渠道配置
/// </summary>
public static class X1Config
{
    public static bool IsExemptAd = false;
    public static bool ISOPENAD = true;
}
