using LitJson;
using UnityEngine;

/// <summary>
/// The first-start guide, two steps: guid_two's next button, then the tap on gold cell 9.
/// </summary>
public class GuidanceManager : UnityDoDesSingle<GuidanceManager>
{
    private const int StepCount = 2;
    private int guidIndex = -1;

    public void ReStart()
    {
        guidIndex = 0;
        StartGuid();
    }

    /// <summary>
    /// Shows the current step.
    /// </summary>
    public void StartGuid()
    {
        if (guidIndex >= 0)
        {
            Debug.Log("引导步骤--" + guidIndex);
        }
    }

    /// <summary>
    /// Moves to the next step; after the last one the guide is finished, saved and uploaded.
    /// </summary>
    public void NextGuid()
    {
        if (guidIndex < 0)
        {
            return;
        }
        guidIndex++;
        if (guidIndex < StepCount)
        {
            return;
        }
        guidIndex = -1;
        GameDataManager.Get.GameDataModel.IsFinishGuide = true;
        JsonTool.Save(GameDataManager.Get.GameDataModel);
        HttpTool.Get.UploadingGameData(new JsonData() {["GuideIndex"] = 1});
        var gatherCore = FindObjectOfType<GatherCore>();
        gatherCore.transform.Find("guid").gameObject.SetActive(false);
        gatherCore.transform.Find("guid_two").gameObject.SetActive(false);
        Debug.Log("引导完成");
    }
}
