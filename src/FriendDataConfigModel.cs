using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Holds the friend list. Every change to it is uploaded as a whole under the "TaskList" key.
/// </summary>
public class FriendDataConfigModel : UnityDoDesSingle<FriendDataConfigModel>
{
    private static FriendsModel FriendsModel
    {
        get
        {
            return _friendsModel;
        }
        set
        {
            _friendsModel = value;
        }
    }
    
    /// <summary>
    /// The friend list is read from the "TaskList" key, the same key Save writes. An empty string
    /// produces a new FriendsModel, which holds two blank friends. If parsing throws, the error is
    /// logged and the previous _friendsModel is kept, or a new FriendsModel made when there is none.
    /// </summary>
    [InitGameData]
    public static void InitConfig(LitJson.JsonData jsonData)
    {
        try
        {
            string friendJson = jsonData["TaskList"].ToString();
            if (string.IsNullOrEmpty(friendJson))
            {
                _friendsModel = new FriendsModel();
            }
            else
            {
                _friendsModel = LitJson.JsonMapper.ToObject<FriendsModel>(friendJson);
            }
            Debug.Log("好友数据转换成功" + friendJson);
        }
        catch (Exception e)
        {
            Debug.LogError("好友数据转换错误" + e);
            _friendsModel ??= new FriendsModel();
        }
    }

    /// <summary>
    /// Lazily fills any friend left blank by its constructor: a random name, a random icon index
    /// and a freshly rolled grid. The changes are saved as they are made, so they stay the same on
    /// the next load. Save runs once per friend, even when nothing changed.
    /// </summary>
    public List<FriendModel> GetFriendModels()
    {
        foreach (var friendModel in FriendsModel.FriendModels)
        {
            if (string.IsNullOrEmpty(friendModel.name))
            {
                friendModel.name = NameList[Random.Range(0, NameList.Length)];
            }

            if (friendModel.iconIndex == -1)
            {
                friendModel.iconIndex = Random.Range(0, Icons.Length);
            }

            if (friendModel.FriendGatherDataModel.gridItemEnums==null)
            {
                friendModel.FriendGatherDataModel.gridItemEnums = GatherCore.RandGridItemEnum(_friendGridItemCounts);
            }
            Save();
        }
        return FriendsModel.FriendModels;
    }

    #region 下一个可以偷取的好友
    /// <summary>
    /// 下一个可以偷取的好友
    /// </summary>
    /// <returns></returns>
    public FriendModel ToNextFriend(FriendModel friendModel)
    {
        // Walks the list cyclically, starting after the given friend, and returns the first one
        // that is not cooling down. It returns null only after coming back to the given friend's
        // own position. That friend is never returned, even when it is free. A friend already
        // removed from the list (an expired temporary friend) has no position, so the first free
        // friend in the list is returned.
        int index;
        int lastIndex = index= FriendsModel.FriendModels.IndexOf(friendModel);
        if (lastIndex == -1)
        {
            return FriendsModel.FriendModels.Find(friend => friend.IsNoCoolingFinish());
        }
        index++;
        while (index!=lastIndex)
        {
            if (index>= FriendsModel.FriendModels.Count)
            {
                index = 0;
            }

            if (FriendsModel.FriendModels[index].IsNoCoolingFinish())
            {
                return FriendsModel.FriendModels[index];
            }

            index++;
            if (index>=FriendsModel.FriendModels.Count)
            {
                index = 0;
            }
        }
        return null;
    }
    #endregion
    
    #region 添加临时好友

    /// <summary>
    /// Each temporary friend expires 24 hours after it is created. The expiry is stored as a
    /// local-time string, and FriendListItem removes the friend once that time passes.
    /// </summary>
    public void AddFriend(int num)
    {
        for (int i = 0; i < num; i++)
        {
            FriendsModel.FriendModels.Add(new FriendModel(){vanishTime = DateTime.Now.AddHours(TemporaryFriendsVanishTime).ToString()});
        }
        Save();
    }
    #endregion
    
    #region 删除临时好友
    /// <summary>
    /// Removes by reference, so the argument must be the same instance that sits in FriendModels.
    /// </summary>
    public void RemoveFriend(FriendModel friendModel)
    {
        FriendsModel.FriendModels.Remove(friendModel);
        Save();
    }
    #endregion
    
    #region 好友冷却结束
    /// <summary>
    /// Clearing coolingFinishTime re-enables stealing. The grid is rolled again so that the friend
    /// returns with a full twelve cells.
    /// </summary>
    public void CoolingFinish(FriendModel friendModel)
    { 
        friendModel.coolingFinishTime = "";
        friendModel.FriendGatherDataModel.gridItemEnums = GatherCore.RandGridItemEnum(_friendGridItemCounts);
        Save();
    }
    #endregion
    #region 偷取能量
    /// <summary>
    /// Returns -1 if the friend is cooling down or no filled cell was found. Otherwise it returns
    /// the index of the emptied cell. Cells are picked at random up to 30 times, so a grid with
    /// only a few items left can still return -1 while items remain.
    /// </summary>
    public int stealItem(FriendModel BindFriendModel)
    {

        if (!BindFriendModel.IsNoCoolingFinish())
        {
            return -1;
        }
        int index = -1;
        for (int i = 0; i < 30; i++)
        {
            index = UnityEngine.Random.Range(0, BindFriendModel.FriendGatherDataModel.gridItemEnums.Length);
            if (BindFriendModel.FriendGatherDataModel.gridItemEnums[index]!=GridItemEnum.Null)
            {
                BindFriendModel.FriendGatherDataModel.gridItemEnums[index] = GridItemEnum.Null;
                BindFriendModel.stealNum++;
                // Every third steal (stealNum 3, 6, 9…) starts an eight-hour cooldown, plus one
                // second. stealNum is never reset, so the count runs across cooldowns.
                if (BindFriendModel.stealNum%3==0)
                {
                    BindFriendModel.coolingFinishTime = DateTime.Now.AddHours(RefreshInterval).AddSeconds(1).ToString();
                }
                break;
            }
            index = -1;
        }
        Save();
        return index;
    }
    

    #endregion
    #region 上传数据
    private void Save()
    {
        JsonData gameData = new JsonData();
        gameData["TaskList"] = JsonMapper.ToJson(FriendsModel);
        UnityDoDesSingle<HttpTool>.Get.UploadingGameData(gameData);
    }
    #endregion
    #region 数据
    /// <summary>
    /// 8 + 4 + 0 = 12, which fills exactly the twelve cells that RandGridItemEnum produces.
    /// </summary>
    private RandItemEunmModel _friendGridItemCounts = new RandItemEunmModel()
    {
        GreenNum = 4,
        RedpacketNum = 0,
        RoldenNum = 8
    };
   private const float RefreshInterval = 8;
    
   private const float TemporaryFriendsVanishTime = 24;
   
    private static FriendsModel _friendsModel;
    
    const string namesConfig = "一夜奈良山_若即若离_陪你演戏_风里有诗句_花开一夜_小萝卜_放羊的星星_假正经_君临天下_回忆丶不想忘_巛巛巛灭世丶征服_残花冷月_熬到风起时_七月茶花为谁挽纱_我是限量版全球仅一款_如此可爱_爱你根深蒂固_思钱想厚_熟悉的侧脸_不装逼我们还是好朋友_电玩女神_纵享丝滑_放下所有痛_１切、都變勒_落花伊人_手稳词又狠_幻墨如烟_☆樱花仙子☆_脚踏实地_七分倦瘾_ぐ身虽存〃心已死_十年后谁还记得谁_太阳太远太烫_毕竟我不懂你i_一曲思君赋_北巷栀酒_悲催小せRen╮_执着的形状i_稳妥一个酷妹儿彤_暧昧高手_污之入骨_四裤全输_踏骨征王_曾经拥有._穷追一个梦_说太多不如沉默ヽ_追我者格杀勿论_喜提和谐号_命运野心家_浅蓝淡雅_倾心所爱_余生长醉_赶紧十八_我要娶她_我是比逗不是逗比！_烧了情书毁了爱_你连垃圾桶都比不过_不服输的倔强_浪子无家_余生爱自己_保护你到末日_久衬人心_枪硬情浓_隐身守候_旧梦已逝ぢ_忍住眼泪_吹散了故事_墓北_续梦_献世礼_梦里山川_黑米哥哥_狸猫半梦_犯的小青年_旧街凉风_年轻要闯_明月下西楼_VIP女神经_溢目灼眼_沧海桑田_拯救胡萝卜计划_Ean景天_割舍@_拔剑暗中杀_花絮粉红回忆_一生无所求_有长相没对象_孤央_吃污藕丑_盲得盲失_靈魂狗友_厌遇_佳音_顽活_常愿花色新_夏风不燥_软绵绵的软妹子_对象的祖宗_栀眠_时澄";
    
    #endregion
    
    /// <summary>
    /// The split runs again on every access, and a random pick is made from the resulting array.
    /// </summary>
    string[] NameList => namesConfig.Split('_');
    /// <summary>
    /// Loads every sprite under Resources/Icon on each access. iconIndex is an index into this
    /// array, so reordering the icons changes existing friends' avatars.
    /// </summary>
    public static Sprite[] Icons => Resources.LoadAll <Sprite>("Icon");
}
