/*
 * Passes the chosen friend to FriendGridsPanel.
 */
using UI;
using UnityEngine;


public class FriendGridsPanelData:BaseUIData
{
    public FriendModel BindFriendModel;
}
