/*
 * Holds saved friend state: a list that starts with two blank friends, and for each friend a name,
 * icon, two timers kept as time strings, a steal count and a grid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class FriendsModel
{
    public List<FriendModel> FriendModels;
    public FriendsModel()
    {
        FriendModels = new List<FriendModel>{new FriendModel(),new FriendModel()};
    }
}

[Serializable]
public class FriendModel
{
    /// <summary>
    /// -1 here and an empty name mean not yet assigned; FriendDataConfigModel.GetFriendModels fills
    /// them at random.
    /// </summary>
    public int iconIndex = -1;
    public string name = "";
    public string coolingFinishTime;
    public string vanishTime;
    public int stealNum;
    public GatherDataModel FriendGatherDataModel = new GatherDataModel();

    public Sprite GetIcon()
    {
        return FriendDataConfigModel.Icons[iconIndex];
    }

    /// <summary>
    /// True when no cooldown is set or its end time has already passed.
    /// </summary>
    public bool IsNoCoolingFinish()
    {
        if (string.IsNullOrEmpty(coolingFinishTime))
        {
            return true;
        }
        else
        {
            return DateTime.Parse(coolingFinishTime).Subtract(DateTime.Now).TotalSeconds < 0;
        }
        
    }
    

}
