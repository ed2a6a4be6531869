// Stand-in for the SDK's side-bar download task: the platform's task "plays" like a video, and on
// completion pays through AdManager.GetReward and moves AdManager on to the next platform.
public class DownLoadTaskTool
{
    public static DownLoadTaskTool Get { get; } = new DownLoadTaskTool();
    public int StartTaskPlatform;

    public void ShowTask(AdPlatform platform)
    {
        ATSDKManager.Get.Play("download task " + platform, () =>
        {
            AdManager.Get.GetReward((int) platform, ATSDKManager.Get.ecpm);
            AdManager.Get.NextDownLoadTaskReward();
        });
    }
}
