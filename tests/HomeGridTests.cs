/*
 * Each test starts a scene through GameTest's Start, then drives the home grid with taps on named
 * buttons or cells and checks the grid array, cell images, countdown text, panels, prefs and the
 * stored record. Within one test, state carries from one Start to the next through the saved data
 * and the uploaded record. That is why Upload or JsonTool.Save is called before a restart whenever
 * a changed model must be what the next Start reads. InitConfig swaps the wave settings in place,
 * and LastItem then leaves a single item so that one tap ends the wave.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class HomeGridTests : GameTest
{
    [Fact]
    public void StartBindsTheFirstWaveAndTheNextStartShowsTheSameGrid()
    {
        var core = Start();
        var cells = core.transform.Find("grids").GetComponentsInChildren<HomeGridItem>();
        // The scene has 12 cells bound one to one to the 12 grid entries, and the first wave
        // always puts gold on cell 9, the cell the guide test taps.
        Assert.Equal(12, cells.Length);
        Assert.Equal(12, Grid.Length);
        Assert.Equal(GridItemEnum.Golden, Grid[9]);
        // Sprite names begin with the item kind's enum number and an underscore, so this checks
        // that every cell shows its own entry.
        Assert.All(Enumerable.Range(0, 12), i => Assert.StartsWith((int) Grid[i] + "_", cells[i].item_image.sprite.name));
        Assert.Contains("guid_two", HomeScene.Show());
        var grid = Grid;
        Start();
        // Assert.Equal compares element by element, so the second Start must restore the saved
        // wave rather than roll a new one.
        Assert.Equal(grid, Grid);
    }

    [Fact]
    public void TappingGoldOrGreenEmptiesTheCellAndCountsPlay()
    {
        var core = Start();
        // Index returns the first cell holding that kind, so this relies on the first wave
        // containing a green item.
        var i = Index(GridItemEnum.Green);
        Tap("cell", i);
        Assert.Equal("获得绿色能量", Panel<GetGratherPanel>().transform.Find("award").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(GridItemEnum.Null, Grid[i]);
        Assert.False(core.transform.Find("grids").GetChild(i).GetComponent<UnityEngine.UI.Image>().enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("Task_play"));
        // The record's Date field holds the serialized model, and its grid must already show the
        // tapped cell as empty.
        Assert.Contains("\"gridItemEnums\":[" + string.Join(",", Grid.Select(g => (int) g)), Record["Date"].ToString());
    }

    [Theory]
    [InlineData("get", true)]
    [InlineData("back", false)]
    public void RedPacketPaysOnlyThroughTheVideo(string button, bool paid)
    {
        Start();
        var i = Index(GridItemEnum.Redpacket);
        Tap("cell", i);
        Assert.NotNull(Panel<HbNewAwardPanel>());
        Tap(button);
        // The 2.2 seconds of frames let the video or the closing panel finish before the checks.
        // Either button empties the cell, but only "get" raises HBMoney to 270 or more.
        Run(2.2);
        Assert.Equal(GridItemEnum.Null, Grid[i]);
        Assert.Null(Panel<HbNewAwardPanel>());
        Assert.Equal(paid, Data.HBMoney >= 270);
    }

    /// <summary>Leaves one gold item, on cell 0.</summary>
    private static void LastItem(GatherCore core)
    {
        // A new array holds the enum's default in all 12 cells, which these tests treat as an
        // empty grid.
        GatherCore.GameCoreDataModel.GatherDataModel.gridItemEnums = new GridItemEnum[12];
        Grid[0] = GridItemEnum.Golden;
        // StartPlay rebinds the cells to the replaced array so that taps reach it.
        core.StartPlay();
    }

    /// <summary>
    /// Wraps the whole model under "Date", the same shape the record check reads back.
    /// </summary>
    private static void Upload() => HttpTool.Get.UploadingGameData(new LitJson.JsonData {["Date"] = LitJson.JsonMapper.ToJson(GatherCore.GameCoreDataModel)});

    private static string Countdown(GatherCore core) => core.down_load_time_text.text;

    [Fact]
    public void TheLastItemSetsTheNextWaveWhoseCountdownResumesAndRunsOut()
    {
        var core = Start();
        LastItem(core);
        Tap("cell", 0);
        // With the default config the wait is ten minutes, so the countdown reads 09:5x. The
        // speed-up text shows 5 uses left.
        Assert.True((DateTime.Parse(GatherCore.GameCoreDataModel.NextHatchTime) - DateTime.Now).TotalMinutes > 9.9);
        Assert.False(core.gridsParent.activeSelf);
        Assert.Matches("^09:5[0-9]$", Countdown(core));
        Assert.Equal("5", core.speed_up_num_text.text);

        core = Start();
        Engine.Frame();
        Assert.Matches("^09:5[0-9]$", Countdown(core));
        // While a wave is pending the grid is null, and after a restart the countdown resumes from
        // the saved NextHatchTime.
        Assert.Null(Grid);

        // A hatch time already past, once uploaded, makes the next Start roll a full 12-item wave.
        GatherCore.GameCoreDataModel.NextHatchTime = DateTime.Now.AddSeconds(-1).ToString();
        Upload();
        core = Start();
        Assert.True(core.gridsParent.activeSelf);
        Assert.Equal(12, Grid.Count(g => g != GridItemEnum.Null));

        // CreateTime is in minutes: 0.02 × 60 = 1.2 seconds, so the 1.5-second run is long enough
        // for the all-gold wave to appear.
        GatherCore.InitConfig(Json("{\"newGatherConfigModel\":\"{\\\"GatherConfig\\\":[{\\\"CreateTime\\\":0.02,\\\"RoldenNum\\\":12}]}\"}"));
        LastItem(core);
        Tap("cell", 0);
        Assert.Null(Grid);
        Run(1.5);
        Assert.Equal(Enumerable.Repeat(GridItemEnum.Golden, 12), Grid);

        // With no wait the next wave is rolled within the tap, and the tapped cell shows its item.
        GatherCore.InitConfig(Json("{\"newGatherConfigModel\":\"{\\\"GatherConfig\\\":[{\\\"CreateTime\\\":0,\\\"RoldenNum\\\":12}]}\"}"));
        var cells = core.transform.Find("grids").GetComponentsInChildren<HomeGridItem>();
        LastItem(core);
        Tap("cell", 0);
        Assert.True(cells[0].item_image.enabled);
        LastItem(core);
        // A red packet closed with "back" still leaves the next wave's item visible on the tapped
        // cell.
        Grid[0] = GridItemEnum.Redpacket;
        core.StartPlay();
        Tap("cell", 0);
        Tap("back");
        Assert.True(cells[0].item_image.enabled);
        // With no wait, get_all refills the grid at once and the last cell shows gold.
        Tap("get_all");
        Assert.Equal(GridItemEnum.Golden, Grid[11]);
        Assert.True(cells[11].item_image.enabled);
    }

    [Fact]
    public void OldPlayersGetTheOldPlayerWaves()
    {
        Start();
        // A register time one day earlier (86400 seconds) makes createDay 2, which selects
        // oldGatherConfigModel.
        PlayerPrefs.SetString("registerTime", ((long) Tool.GetTimeStamp() - 86400).ToString());
        var core = Start();
        Assert.Equal(2, GameManager.createDay);
        GatherCore.InitConfig(Json("{\"oldGatherConfigModel\":\"{\\\"GatherConfig\\\":[{\\\"CreateTime\\\":90,\\\"GreenNum\\\":12}]}\"}"));
        LastItem(core);
        Tap("cell", 0);
        // A 90-minute wait is shown with an hour field: 01:29:5x.
        Assert.Matches("^01:29:5[0-9]$", Countdown(core));
    }

    [Fact]
    public void SpeedUpPlaysAVideoThenRollsTheWaveUpToTheDailyCap()
    {
        var core = Start();
        LastItem(core);
        Tap("cell", 0);
        Tap("speed_up");
        Run(2.2);
        Assert.True(core.gridsParent.activeSelf);
        Assert.Equal(12, Grid.Count(g => g != GridItemEnum.Null));
        // One speed-up, after its video, rolls the wave and counts 1.
        Assert.Equal(1, GatherCore.GameCoreDataModel.SpeedUpNum);

        GatherCore.GameCoreDataModel.SpeedUpNum = 5;
        LastItem(core);
        Tap("cell", 0);
        // At the cap of 5 the text shows 5 − 5 = 0 uses left.
        Assert.Equal("0", core.speed_up_num_text.text);
        Tap("speed_up");
        Run(1);
        Assert.Contains("今日超级加速以达到上限", log.ToString());
        Assert.Null(Grid);
        // The refused speed-up only logs the cap message: the grid stays null and the ad count
        // stays at the 1 from the earlier video.
        Assert.Equal(1, Data.DayLookAdSumNum);
    }

    [Fact]
    public void GetAllEmptiesEveryCellAndSetsTheNextWave()
    {
        var core = Start();
        Tap("get_all");
        Assert.All(core.transform.Find("grids").GetComponentsInChildren<HomeGridItem>(), c => Assert.False(c.item_image.enabled));
        Assert.Null(Grid);
        Assert.False(string.IsNullOrEmpty(GatherCore.GameCoreDataModel.NextHatchTime));
        // Emptying all 12 cells in one go must not log an exception.
        Assert.DoesNotContain("EXCEPTION", log.ToString());
    }

    [Fact]
    public void TheGuideEndsWithItsNextButtonAndTheTapOnCellNine()
    {
        var core = Start();
        Assert.True(core.transform.Find("guid").gameObject.activeSelf);
        Tap("next");
        Assert.False(core.transform.Find("guid_two").gameObject.activeSelf);
        Assert.False(Data.IsFinishGuide);
        // The guide finishes only on the tap of cell 9, not on "next", and it stays hidden after a
        // restart.
        Tap("cell", 9);
        Assert.True(Data.IsFinishGuide);
        Assert.False(core.transform.Find("guid").gameObject.activeSelf);
        Assert.Equal(1, (int) Record["GuideIndex"]);
        core = Start();
        Assert.False(core.transform.Find("guid").gameObject.activeSelf);
    }

    [Fact]
    public void ANewDayStartsTheWaveGridAndSpeedUpsAgain()
    {
        var core = Start();
        LastItem(core);
        Tap("cell", 0);
        GatherCore.GameCoreDataModel.SpeedUpNum = 3;
        Upload();
        // An old start date, saved with JsonTool.Save, makes the next Start a new day: speed-ups
        // reset to 0, the wave number to 1, and a full grid is rolled.
        Data.LastStartDate = "2000-01-01";
        JsonTool.Save(Data);
        core = Start();
        Assert.Equal(0, GatherCore.GameCoreDataModel.SpeedUpNum);
        Assert.Equal(1, GatherCore.GameCoreDataModel.CurrWavenumber);
        Assert.True(core.gridsParent.activeSelf);
        Assert.Equal(12, Grid.Count(g => g != GridItemEnum.Null));
    }

    [Fact]
    public void AMalformedConfigKeyLeavesOnlyThatSettingAtItsDefault()
    {
        var core = Start();
        // The bad DaySpeedUpNumMax keeps its default of 5 while the two-entry list is still read.
        // Below, a malformed list keeps the earlier two entries while the max of 3 applies.
        GatherCore.InitConfig(Json("{\"newGatherConfigModel\":\"{\\\"GatherConfig\\\":[{\\\"CreateTime\\\":1},{\\\"CreateTime\\\":2}]}\",\"DaySpeedUpNumMax\":\"many\"}"));
        Assert.Equal(2, GatherCore.GatherConfigModel.GatherConfig.Count);
        LastItem(core);
        Tap("cell", 0);
        Assert.Equal("5", core.speed_up_num_text.text);
        GatherCore.InitConfig(Json("{\"newGatherConfigModel\":\"[\",\"DaySpeedUpNumMax\":3}"));
        Assert.Equal(2, GatherCore.GatherConfigModel.GatherConfig.Count);
        core.StartPlay();
        Assert.Equal("3", core.speed_up_num_text.text);
    }

    [Fact]
    public void RandGridItemEnumFillsTheCountsCyclingPastEmptyKinds()
    {
        // 6 + 5 + 1 fills all 12 cells.
        var grid = GatherCore.RandGridItemEnum(new RandItemEunmModel {RoldenNum = 6, GreenNum = 5, RedpacketNum = 1});
        Assert.Equal(new[] {6, 5, 1}, new[] {GridItemEnum.Golden, GridItemEnum.Green, GridItemEnum.Redpacket}.Select(k => grid.Count(g => g == k)));
        // Kinds with a count of zero are skipped, so all 12 cells become red packets.
        Assert.All(GatherCore.RandGridItemEnum(new RandItemEunmModel {RedpacketNum = 12}), g => Assert.Equal(GridItemEnum.Redpacket, g));
    }

    [Fact]
    public void WaveNumberIsCappedAndGetOnAnEmptyGridMovesToTheNextWave()
    {
        var core = Start();
        GatherCore.InitConfig(Json("{\"newGatherConfigModel\":\"{\\\"GatherConfig\\\":[{\\\"CreateTime\\\":1},{\\\"CreateTime\\\":2}]}\"}"));
        GatherCore.GameCoreDataModel.CurrWavenumber = 7;
        // With two config entries, a stored wave of 7 reads back as 2.
        Assert.Equal(2, core.CurrWavenumber);
        GatherCore.GameCoreDataModel.GatherDataModel.gridItemEnums = new GridItemEnum[12];
        core.Get(3);
        // Get on an empty grid sets the next wave; the last entry's 2 minutes puts the hatch about
        // 120 seconds ahead.
        Assert.InRange((DateTime.Parse(GatherCore.GameCoreDataModel.NextHatchTime) - DateTime.Now).TotalSeconds, 100, 120);
    }
}
