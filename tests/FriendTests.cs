/*
 * Checks friend stealing through taps on the home scene's named buttons: the friend list rows, a
 * friend's twelve-cell grid, steals with an eight-hour cooldown on every third, moving to the next
 * friend, and added friends with a one-day lifetime. Results are read from the panels, from
 * FriendDataConfigModel's friends, and from the friend list saved as JSON in the record's
 * TaskList.
 */
using System;
using System.Linq;
using LitJson;
using UnityEngine.UI;
using Xunit;

public class FriendTests : GameTest
{
    private static FriendDataConfigModel Friends => FriendDataConfigModel.Get;
    private static friendListItem[] Rows => Panel<FriendListPanel>().GetComponentsInChildren<friendListItem>();
    private static string Shown => Panel<FriendGridsPanel>().transform.Find("name").GetComponent<Text>().text;
    private static int Saved => JsonMapper.ToObject<FriendsModel>(Record["TaskList"].ToString()).FriendModels.Count;
    /// <summary>
    /// A local time that many seconds from now, in DateTime's default format, which the tests read
    /// back with DateTime.Parse.
    /// </summary>
    private static string In(double seconds) => DateTime.Now.AddSeconds(seconds).ToString();

    [Fact]
    public void ANewPlayerHasTwoFriendsKeptForTheNextStart()
    {
        Start();
        Tap("friends");
        Assert.Equal(2, Rows.Length);
        Assert.All(Rows, row =>
        {
            Assert.NotEmpty(row.name_text.text);
            Assert.StartsWith("icon_", row.icon_image.sprite.name);
            var grid = row.GetBindFriendModel().FriendGatherDataModel.gridItemEnums;
            // Each starting friend's grid holds 8 golden and 4 green cells.
            Assert.Equal(new[] {8, 4}, new[] {GridItemEnum.Golden, GridItemEnum.Green}.Select(k => grid.Count(g => g == k)));
        });
        var names = Rows.Select(r => r.name_text.text).ToArray();
        Assert.Equal(2, Saved);
        Start();
        Tap("friends");
        // The same names in the same order after a restart show that the list was saved and
        // reloaded.
        Assert.Equal(names, Rows.Select(r => r.name_text.text));
    }

    [Fact]
    public void AStealMarksTheCellThenGrantsItAndEveryThirdCoolsTheFriend()
    {
        Start();
        Tap("friends");
        Tap("go", 0);
        var friend = Friends.GetFriendModels()[0];
        Tap("steal");
        // The stolen cell is the first empty one in the grid. Its check mark shows at once, but
        // the reward panel and the hidden item come only after frames run.
        var cell = Panel<FriendGridsPanel>().GetComponentsInChildren<FriendGridItem>()[Array.IndexOf(friend.FriendGatherDataModel.gridItemEnums, GridItemEnum.Null)];
        Assert.True(cell.checked_image.gameObject.activeSelf);
        Assert.Null(Panel<GetGratherPanel>());
        RunUntil(() => Panel<GetGratherPanel>() != null);
        Assert.False(cell.item_image.enabled);
        Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("Task_play"));
        Tap("steal");
        Tap("steal");
        // The third steal starts a cooldown of about eight hours, and a fourth is refused, leaving
        // three cells taken.
        Assert.InRange((DateTime.Parse(friend.coolingFinishTime) - DateTime.Now).TotalHours, 7.99, 8.01);
        Tap("steal");
        Assert.Contains("好友能量冷却中", log.ToString());
        Assert.Equal(3, friend.FriendGatherDataModel.gridItemEnums.Count(g => g == GridItemEnum.Null));
    }

    [Fact]
    public void NextGoesRoundTheListToAFriendNotCoolingDown()
    {
        Start();
        Tap("next");
        Friends.AddFriend(1);
        Tap("friends");
        var friends = Friends.GetFriendModels();
        Tap("go", 0);
        friends[1].coolingFinishTime = In(3600);
        // With friend 1 cooling, next skips from friend 0 to friend 2, then wraps to friend 0.
        // Once friend 2 cools too, next stays put and logs that no friend can be stolen from.
        Tap("next");
        Assert.Equal(friends[2].name, Shown);
        Tap("next");
        Assert.Equal(friends[0].name, Shown);
        friends[2].coolingFinishTime = In(3600);
        Tap("next");
        Assert.Equal(friends[0].name, Shown);
        Assert.Contains("暂时没有可以偷取的好友", log.ToString());

        // The friend shown expires and is removed while every other friend cools down.
        var shown = friends[0];
        shown.vanishTime = In(-1);
        Engine();
        Assert.DoesNotContain(shown, Friends.GetFriendModels());
        // Run on another thread with a five-second limit, so a next that keeps searching fails the
        // test instead of hanging it. The message is expected a second time.
        Assert.True(System.Threading.Tasks.Task.Run(() => Tap("next")).Wait(5000));
        Assert.Equal(3, log.ToString().Split("暂时没有可以偷取的好友").Length);
    }

    [Fact]
    public void RowsCountDownRefreshTheFriendAndReorderAndDropExpiredFriends()
    {
        Start();
        Friends.AddFriend(1);
        Tap("friends");
        var friends = Friends.GetFriendModels();
        friends[0].coolingFinishTime = In(3600);
        friends[1].coolingFinishTime = In(2);
        friends[1].FriendGatherDataModel.gridItemEnums = new GridItemEnum[12];
        Engine();
        // Before the refresh, the first row counts down a cooldown and the third, the added
        // friend, counts down to its removal.
        Assert.Contains("后冷却", Rows[0].downTiem_text.text);
        Assert.Contains("后移除", Rows[2].downTiem_text.text);
        // Row 1's go button is off while its friend cools. Once the two seconds run out, that
        // friend moves to the top with its button on and its grid refilled, giving the order 1, 2,
        // 0.
        Assert.EndsWith("is off", HomeScene.Click("go", 1));
        RunUntil(() => Rows[0].GetBindFriendModel() == friends[1]);
        Assert.True(Rows[0].go_button.interactable);
        Assert.DoesNotContain(GridItemEnum.Null, friends[1].FriendGatherDataModel.gridItemEnums);
        Assert.Equal(new[] {friends[1], friends[2], friends[0]}, Rows.Select(r => r.GetBindFriendModel()));

        friends[2].vanishTime = In(-1);
        // After two frames the expired friend's row is gone and the saved list is down to two.
        Engine();
        Engine();
        Assert.Equal(2, Rows.Length);
        Assert.Equal(2, Saved);
    }

    private static void Engine() => UnityEngine.Engine.Frame();

    [Fact]
    public void AddFriendAddsFriendsWhoVanishAfterADay()
    {
        Start();
        Friends.AddFriend(2);
        var friends = Friends.GetFriendModels();
        Assert.Equal(4, friends.Count);
        Assert.Equal(4, Saved);
        Assert.All(friends.Skip(2), f => Assert.InRange((DateTime.Parse(f.vanishTime) - DateTime.Now).TotalHours, 23.99, 24));
    }

    [Fact]
    public void StealItemRefusesEmptyOrCoolingGridsAndCountsThirdsAcrossCooldowns()
    {
        Start();
        var friend = new FriendModel();
        friend.FriendGatherDataModel.gridItemEnums = new GridItemEnum[12];
        Assert.Equal(-1, Friends.stealItem(friend));
        friend.FriendGatherDataModel.gridItemEnums = Enumerable.Repeat(GridItemEnum.Green, 12).ToArray();
        // The count carries on from 3: steals four and five leave the friend free, and the sixth,
        // a multiple of three, starts the cooldown. After that, stealItem returns -1.
        friend.stealNum = 3;
        friend.coolingFinishTime = In(-1);
        Assert.True(friend.IsNoCoolingFinish());
        Assert.NotEqual(-1, Friends.stealItem(friend));
        Assert.NotEqual(-1, Friends.stealItem(friend));
        Assert.True(friend.IsNoCoolingFinish());
        Assert.NotEqual(-1, Friends.stealItem(friend));
        Assert.False(friend.IsNoCoolingFinish());
        Assert.Equal(-1, Friends.stealItem(friend));
    }
}
