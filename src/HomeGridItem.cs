/*
 * Home grid cell that claims its item through GatherCore when tapped. A red packet opens the
 * surprise panel and claims on either of its buttons; any other kind advances the guide, opens the
 * reward panel, claims at once and counts one "play" task.
 */
using System.Threading.Tasks;
using UI;
using UnityEngine.UI;

/*
 * 这只是采集物体类(仅仅格子)
 */ 
public class HomeGridItem : GridItem
{
    public Button get_button;
    public override void Init(GridItemEnum bindGridItemEnum)
    {
        base.Init(bindGridItemEnum);
        // Init runs again after each claim, so old listeners are removed first.
        get_button.onClick.RemoveAllListeners();
        get_button.onClick.AddListener(() =>
        {
            GetAward();
        });
    }

    public override async Task GetAward()
    {
        base.GetAward();
        if (bindGridItemEnum==GridItemEnum.Null)
        {
            return;
        }
        if (bindGridItemEnum == GridItemEnum.Redpacket)
        {
            UnityDoDesSingle<UIManager>.Get.OpenUI<HbNewAwardPanel>(
                new HbNewAwardPanelData()
                {
                    GetAction = () =>
                    {                    
                        // The sibling index is used as the position in gridItemEnums, so cell
                        // order under the grid must match the array order.
                        Init(GridItemEnum.Null);
                        GetComponentInParent<GatherCore>().Get(transform.GetSiblingIndex());
                    },
                    BackAction = () =>
                    {
                        Init(GridItemEnum.Null);
                        GetComponentInParent<GatherCore>().Get(transform.GetSiblingIndex());
                    },
                    HbNewAwardPaneEnum = HbNewAwardPaneEnum.Surprise
                });

        }
        else
        {
            // Moves the guide forward before the reward panel opens. Init runs before Get because
            // Get may start the next wave, which rebuilds every cell.
            UnityDoDesSingle<GuidanceManager>.Get.NextGuid();
            UnityDoDesSingle<UIManager>.Get.OpenUI<GetGratherPanel>(new GetGratherPanelData()
            {
                GridItemEnum = bindGridItemEnum
            });          
            Init(GridItemEnum.Null);
            GetComponentInParent<GatherCore>().Get(transform.GetSiblingIndex());
            // Runs after Get, which may already have set up the next wave.
            UnityDoDesSingle<TaskManager>.Get.RefreshTask(new TaskArgs(){sign = "play",amount = 1});
        }
        
    }
}
