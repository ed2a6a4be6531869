/*
 * Shows one friend's twelve cells and lets the player steal from them or move on to the next
 * friend. Awake builds the name text, the cells with an image and a check image each, and the
 * three buttons. Open binds a FriendModel and fills each cell from its FriendGatherDataModel.
 * Steal asks FriendDataConfigModel for a cell index and plays the award on that cell; Next reopens
 * this same panel with the next friend.
 */
using UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A friend's grid, to steal from.
/// </summary>
public class FriendGridsPanel : BaseUI
{
    private FriendModel BindFriendModel;
    private Text name_text;
    private FriendGridItem[] _gridItems = new FriendGridItem[12];

    void Awake()
    {
        name_text = AddChild<Text>(transform, "name");
        var grids = AddChild(transform, "grids");
        var sprites = Resources.LoadAll<Sprite>("Cell");
        for (int i = 0; i < _gridItems.Length; i++)
        {
            _gridItems[i] = AddChild<FriendGridItem>(grids, "cell");
            _gridItems[i].item_image = _gridItems[i].gameObject.AddComponent<Image>();
            _gridItems[i].checked_image = AddChild<Image>(_gridItems[i].transform, "check");
            _gridItems[i].gridEumSprites = sprites;
        }
        AddButton(transform, "steal", Steal);
        AddButton(transform, "next", Next);
        AddButton(transform, "close", Close);
    }

    public override void Open(BaseUIData data)
    {
        BindFriendModel = ((FriendGridsPanelData) data).BindFriendModel;
        name_text.text = BindFriendModel.name;
        for (int i = 0; i < _gridItems.Length; i++)
        {
            // Open needs gridItemEnums to hold at least twelve entries, one per cell in order.
            _gridItems[i].Init(BindFriendModel.FriendGatherDataModel.gridItemEnums[i]);
        }
    }

    private void Steal()
    {
        int index = FriendDataConfigModel.Get.stealItem(BindFriendModel);
        // -1 means nothing can be stolen now; a tooltip is shown and no cell changes.
        if (index == -1)
        {
            Tooltip.ShowTooltip("好友能量冷却中，稍后再来吧！");
            return;
        }
        _gridItems[index].GetAward();
    }

    private void Next()
    {
        var friendModel = FriendDataConfigModel.Get.ToNextFriend(BindFriendModel);
        if (friendModel == null)
        {
            Tooltip.ShowTooltip("暂时没有可以偷取的好友！");
            return;
        }
        // Calling Open again reuses this panel, so the cells are rebound in place, not recreated.
        Open(new FriendGridsPanelData() {BindFriendModel = friendModel});
    }
}
