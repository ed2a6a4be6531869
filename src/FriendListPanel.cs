/*
 * Lists friends, one row per friend, and reorders the rows when a RefreshListSiblingEvent arrives.
 * Awake registers the handler once, and Close unregisters it before the object is destroyed. Open
 * first destroys the old rows, so reopening rebuilds the list instead of duplicating it.
 */
using UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row per friend. When a cooldown ends, the friends that can be stolen from move to the top.
/// </summary>
public class FriendListPanel : BaseUI
{
    private Transform list;

    void Awake()
    {
        list = AddChild(transform, "list");
        AddButton(transform, "close", Close);
        // Paired with the UnRegister in Close, so each panel instance holds one subscription while
        // it lives.
        TypeEventSystem.Register<RefreshListSiblingEvent>(RefreshListSibling);
    }

    public override void Open(BaseUIData data)
    {
        foreach (var item in list.GetComponentsInChildren<friendListItem>())
        {
            Destroy(item.gameObject);
        }
        foreach (var friendModel in FriendDataConfigModel.Get.GetFriendModels())
        {
            var item = AddChild<friendListItem>(list, "friend");
            item.name_text = AddChild<Text>(item.transform, "name");
            item.downTiem_text = AddChild<Text>(item.transform, "time");
            item.icon_image = AddChild<Image>(item.transform, "icon");
            item.go_button = AddChild<Button>(item.transform, "go");
            item.BindData(friendModel);
        }
    }

    public override void Close()
    {
        TypeEventSystem.UnRegister<RefreshListSiblingEvent>(RefreshListSibling);
        base.Close();
    }

    private void RefreshListSibling(RefreshListSiblingEvent e)
    {
        // top grows by one per ready friend, so ready rows take indices 0, 1, 2 in their current
        // order. If rows 2 and 4 are ready, they move to 0 and 1, and the others keep their
        // relative order.
        int top = 0;
        foreach (var item in list.GetComponentsInChildren<friendListItem>())
        {
            if (item.GetBindFriendModel().IsNoCoolingFinish())
            {
                item.transform.SetSiblingIndex(top++);
            }
        }
    }
}
