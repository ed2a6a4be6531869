/*
 * A cell on a friend's grid: claiming a filled cell shows a check mark, and after a pause a kind
 * other than a red packet opens the reward panel and counts one "play" task; every filled kind
 * ends with the cell emptied.
 */
using System;
using System.Threading.Tasks;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/*
 * 这只是采集物体类(仅仅格子)
 */ 
public class FriendGridItem : GridItem
{
    public Image checked_image;
    public override void Init(GridItemEnum bindGridItemEnum)
    {
        base.Init(bindGridItemEnum);
        checked_image.gameObject.SetActive(false);
    }

    public override async Task GetAward()
    {
        base.GetAward();
        if (bindGridItemEnum==GridItemEnum.Null)
        {
            return;
        }
        checked_image.gameObject.SetActive(true);
        // The check mark stays on screen for 1.4 seconds before the panel opens and the cell is
        // cleared.
        await Task.Delay(TimeSpan.FromSeconds(1.4f));
        if (bindGridItemEnum!=GridItemEnum.Redpacket)
        {
            Debug.Log(bindGridItemEnum);
            UnityDoDesSingle<UIManager>.Get.OpenUI<GetGratherPanel>(new GetGratherPanelData()
            {
                GridItemEnum = bindGridItemEnum
            });      
            UnityDoDesSingle<TaskManager>.Get.RefreshTask(new TaskArgs(){sign = "play",amount = 1});
        }
        Init(GridItemEnum.Null);
    }
}
