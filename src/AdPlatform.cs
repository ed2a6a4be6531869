/// <summary>
/// The ad platforms, in the order of the download-task switches.
/// </summary>
public enum AdPlatform
{
    None = 0,
    Csj = 1,
    Ylb,
    OneWay
}
