public static class EcpmDataManager
{
    /// <summary>
    /// The red-packet coins for the video just watched, from the per-view table on today's count.
    /// </summary>
    public static double GetRedPackageNumber(double ecpm, int dayLookAdSumNum)
    {
        return AdManager.Get.GetAdIndexToHb();
    }
}
