/*
 * Shows one friend row: name, icon and a button that opens that friend's grid panel. Each frame it
 * rebuilds countdown text for a temporary friend's removal and for the steal cooldown. When the
 * removal time passes it deletes the friend and this row. When the cooldown ends it regrows the
 * friend's grid through CoolingFinish and sends RefreshListSiblingEvent.
 */
using System;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class friendListItem : MonoBehaviour
{
    public Text name_text;
    public Text downTiem_text;
    public Button go_button;
    public Image icon_image;
    private FriendModel BindFriendModel;

    public FriendModel GetBindFriendModel()
    {
        return BindFriendModel;
    }
    public void BindData(FriendModel BindFriendModel)
    {
        this.BindFriendModel = BindFriendModel;
        name_text.text = this.BindFriendModel.name;
        icon_image.sprite = this.BindFriendModel.GetIcon();
        // Listeners are cleared first, so binding the same row again leaves one handler, not
        // several.
        go_button.onClick.RemoveAllListeners();
        go_button.onClick.AddListener(() =>
        {                      
            UnityDoDesSingle<UIManager>.Get.OpenUI<FriendGridsPanel>(new FriendGridsPanelData()
            {
                BindFriendModel =this.BindFriendModel
            });
        });

    }

    void Update()
    {
        if (BindFriendModel != null)
        {
            System.Text.StringBuilder downTimeText = new System.Text.StringBuilder();
            
            if (!string.IsNullOrEmpty(BindFriendModel.vanishTime))
            {
                downTiem_text.enabled = true;
                // The stored time is a DateTime.Now.ToString() string parsed back here. Example:
                // 3725.6 seconds left truncates to 3725, giving 01:02:05.
                var downtime = DateTime.Parse(BindFriendModel.vanishTime).Subtract(DateTime.Now).TotalSeconds;
                var hour = (int)downtime/3600;
                var minute = (int)downtime%3600/60;
                var second = (int)downtime%3600%60;
                downTimeText.AppendLine("临时好友" +string.Format("{0:D2}:{1:D2}:{2:D2}",hour,minute,second) + "后移除");
                // The text is built before this check; on expiry the row is destroyed and the
                // method returns, so that text is never shown.
                if (downtime < 0)
                {
                    UnityDoDesSingle<FriendDataConfigModel>.Get.RemoveFriend(this.BindFriendModel);
                    Destroy(gameObject);
                    return;
                }
            }
            else
            {
                downTiem_text.enabled = false;
            }

            if (!string.IsNullOrEmpty(BindFriendModel.coolingFinishTime))
            {
                downTiem_text.enabled = true;
                var downtime = DateTime.Parse(BindFriendModel.coolingFinishTime).Subtract(DateTime.Now).TotalSeconds;
                var hour = (int)downtime/3600;
                var minute = (int)downtime%3600/60;
                var second = (int)downtime%3600%60;
                downTimeText.AppendLine(string.Format("{0:D2}:{1:D2}:{2:D2}",hour,minute,second) + "后冷却");
                go_button.interactable = false;
                // CoolingFinish empties coolingFinishTime, so from the next frame the else branch
                // keeps the button enabled.
                if (downtime<0)
                {
                    go_button.interactable = true;
                    UnityDoDesSingle<FriendDataConfigModel>.Get.CoolingFinish(this.BindFriendModel);
                    TypeEventSystem.SendEvent<RefreshListSiblingEvent>();
                    return;
                }
            }
            else
            {
                go_button.interactable = true;
            }
            
            downTiem_text.enabled = true;
            downTiem_text.text = downTimeText.ToString();   
        }
    }
}
