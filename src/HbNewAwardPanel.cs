/*
 * Red-packet panel whose actions come from HbNewAwardPanelData. "get" plays a rewarded video and,
 * once it pays, adds the amount to HBMoney, saves, runs GetAction and closes. "back" runs
 * BackAction and closes.
 */
using UI;
using UnityEngine.UI;

/// <summary>
/// The surprise red packet: "get" pays out after a rewarded video, "back" leaves it.
/// </summary>
public class HbNewAwardPanel : BaseUI
{
    private HbNewAwardPanelData data;
    private Text title_text;

    void Awake()
    {
        title_text = AddChild<Text>(transform, "title");
        AddButton(transform, "get", GetButtonFunc);
        AddButton(transform, "back", () =>
        {
            data.BackAction?.Invoke();
            Close();
        });
    }

    public override void Open(BaseUIData data)
    {
        this.data = (HbNewAwardPanelData) data;
        title_text.text = "惊喜红包";
    }

    private void GetButtonFunc()
    {
        AdManager.Get.ShowRewardAd(hb =>
        {
            // Runs only when the reward callback is called; if it never is, the panel stays open
            // with nothing added.
            GameDataManager.Get.GameDataModel.HBMoney += hb;
            JsonTool.Save(GameDataManager.Get.GameDataModel);
            data.GetAction?.Invoke();
            Close();
        });
    }
}
