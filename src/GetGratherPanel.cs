/*
 * A panel with one text and a close button; Open shows one message for Golden and another for any
 * other GridItemEnum value, Null included.
 */
using UI;
using UnityEngine.UI;

/// <summary>
/// Says which energy was gathered.
/// </summary>
public class GetGratherPanel : BaseUI
{
    private Text award_text;

    void Awake()
    {
        award_text = AddChild<Text>(transform, "award");
        AddButton(transform, "close", Close);
    }

    public override void Open(BaseUIData data)
    {
        var gridItemEnum = ((GetGratherPanelData) data).GridItemEnum;
        award_text.text = gridItemEnum == GridItemEnum.Golden ? "获得金色能量" : "获得绿色能量";
    }
}
