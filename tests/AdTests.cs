using System;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

public class AdTests : GameTest
{
    private static AdManager Ad => AdManager.Get;
    private static ATSDKManager Sdk => ATSDKManager.Get;
    /// <summary>
    /// Counts non-overlapping occurrences in the captured log: "x a x" split on "x" gives three
    /// parts, so two.
    /// </summary>
    private int Count(string text) => log.ToString().Split(text).Length - 1;

    [Fact]
    public void ConfigFallsBackAsTheCodeSays()
    {
        Start();
        // The malformed range list and the unreadable numbers are expected to fall back to
        // defaults: the forty-entry table starting at 270, a cap of 1200, and 10 and 5 for the
        // interval pair. The readable RewardShowFullScrenNum of 2 is taken.
        AdManager.InitConfig(Json("{\"AwardLookVideoHBNum\":\"300-301,oops\",\"OneAdMaxHb\":\"x\",\"StartAdIntervalIndex\":3,\"StartAdIntervalTime\":\"y\",\"RewardShowFullScrenNum\":2}"));
        Assert.Equal(40, AdManager.AdIndexToHb.Count);
        Assert.Equal(270, AdManager.AdIndexToHb[0].x);
        Assert.Equal(1200, AdManager.OneAdMaxHb);
        Assert.Equal(10, Private(typeof(AdManager), "StartAdIntervalIndex"));
        Assert.Equal(5, Private(typeof(AdManager), "StartAdIntervalTime"));
        Assert.Equal(2, Private(typeof(AdManager), "RewardShowFullScrenNum"));
        AdManager.InitConfig(Json("{\"AwardLookVideoHBNum\":\"300-301\",\"OneAdMaxHb\":500}"));
        Assert.Equal(300, AdManager.AdIndexToHb.Single().x);
        Assert.Equal(500, AdManager.OneAdMaxHb);
    }

    [Fact]
    public void ARewardedVideoPaysTheTableEntryCountsAndReports()
    {
        Start();
        // With the stored count at 9, this video is expected to end with the report sendTTcb 25,
        // which RunUntil waits for as the end of the reward chain.
        PlayerPrefs.SetInt("keyActionADNum", 9);
        float paid = -1;
        Ad.ShowRewardAd(hb => paid = hb);
        // Asked while the first video still plays. Since paid never becomes -2, this request's
        // callback never runs, and only one PostVerify is reported. Today's count was 0, so the
        // payout comes from the first table entry.
        Ad.ShowRewardAd(hb => paid = -2);
        RunUntil(() => HttpTool.Get.Reports.Contains("sendTTcb 25"));
        Assert.InRange(paid, 270, 278);
        Assert.Equal(1, Data.DayLookAdSumNum);
        Assert.Equal(1, (int) Record["TodayAdNumber"]);
        Assert.Equal(1, PlayerPrefs.GetInt("Task_adv"));
        Assert.Equal(new[] {"GetPassportNow", "PostVerify 1", "SendAds", "sendADTT", "sendTTcb 25"}, HttpTool.Get.Reports);
    }

    [Fact]
    public void RewardedVideoRefusalsSayWhy()
    {
        Start();
        // Three refusals in turn: no network, then today's cap already reached, then ads switched
        // off. Each leaves its message in the log, and no rewarded video plays.
        Application.internetReachability = NetworkReachability.NotReachable;
        Ad.ShowRewardAd();
        Assert.Contains("网络连接不可用", log.ToString());
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Data.DayLookAdSumNum = GameManager.EveryDayMaxAdNum;
        Ad.ShowRewardAd();
        Assert.Contains("今日广告次数已用完", log.ToString());
        X1Config.ISOPENAD = false;
        Start();
        Ad.ShowRewardAd();
        Run(1);
        Assert.Contains("此功能暂未开启", log.ToString());
        Assert.Equal(0, Count("playing rewarded video"));
    }

    [Fact]
    public void FromTheIntervalIndexTheSamePlatformWaitsItsInterval()
    {
        Start();
        AdManager.InitConfig(Json("{\"StartAdIntervalIndex\":0,\"StartAdIntervalTime\":1}"));
        Ad.ShowRewardAd();
        RunUntil(() => Data.DayLookAdSumNum == 1);
        // Index 0 puts the one-second wait in force from the first video, so this request right
        // after the first payment is refused and the count stays at 1. After 1.2 seconds the third
        // request plays and pays.
        Ad.ShowRewardAd();
        Run(1.2);
        Assert.Contains("稍作休息，请1秒后点击", log.ToString());
        Assert.Equal(1, Data.DayLookAdSumNum);
        Ad.ShowRewardAd();
        RunUntil(() => Data.DayLookAdSumNum == 2);
    }

    [Fact]
    public void AboveTwoThousandTheCallBackVideoComesFirst()
    {
        Start();
        Data.HBMoney = 2001;
        Ad.ShowRewardAd();
        RunUntil(() => Data.DayLookAdSumNum == 1);
        Assert.Equal(1, Count("playing call-back video"));
        Assert.Equal(0, Count("playing rewarded video"));
    }

    [Fact]
    public void FullScreenCallbacksRunOnceWhenTheAdClosesOrAtOnceWithoutOne()
    {
        Start();
        int calls = 0;
        // Four of the five calls run their callback at once without an ad. One shows a full-screen
        // ad whose callback runs only when it closes. The extra 0.3 seconds checks that it does
        // not run twice.
        for (int i = 0; i < 5; i++)
        {
            Ad.ShowHomeFullScreenVideoAd(() => calls++);
        }
        Assert.Equal(4, calls);
        RunUntil(() => calls == 5);
        Run(0.3);
        Assert.Equal(5, calls);
        // With no full-screen ad ready, the call returns false but still runs the callback
        // straight away.
        Sdk.fullScene.ready = false;
        Assert.False(Ad.ShowFullScreenVideoAd(() => calls++));
        Assert.Equal(6, calls);
    }

    [Fact]
    public void FullScreenShowsEverySixtySecondsAndOnAHomeVisitAfterEnoughVideos()
    {
        Start();
        // At a hundredfold game time the sixty-second timer runs out after about 0.6 real seconds.
        // Then five counted videos make a home visit show one at once and zero the counter.
        Time.timeScale = 100;
        Run(0.3);
        Assert.Equal(0, Count("playing full-screen"));
        RunUntil(() => Count("playing full-screen") == 1);
        Time.timeScale = 1;
        Ad.RewardShowFullScrenIndex = 5;
        Ad.ShowHomeInterstitialAd();
        Assert.Equal(2, Count("playing full-screen"));
        Assert.Equal(0, Ad.RewardShowFullScrenIndex);
    }

    [Fact]
    public void InterstitialsShowOnEverySecondHomeVisitWithTheTimerPaused()
    {
        Start();
        Ad.ShowHomeInterstitialAd();
        Ad.ShowHomeInterstitialAd();
        Assert.Equal(1, Data.intDayNum);
        Run(0.5);
        Assert.Equal(0, Count("playing interstitial"));
        RunUntil(() => Count("playing interstitial") == 1);
        // Read through reflection: the remaining time holds still while the interstitial plays and
        // falls again once it closes.
        var timer = (CountDownTimer) Private(typeof(AdManager), "_FullScenecountDownTimer", Ad);
        var left = timer.GetTime();
        Run(0.2);
        Assert.Equal(left, timer.GetTime());
        RunUntil(() => Count("closed interstitial") == 1);
        Run(0.2);
        Assert.True(timer.GetTime() < left);

        Data.intDayNum = AdConfig.IntDayMax;
        Ad.ShowInterstitialAd(true);
        Assert.True(Sdk.nativeScenes.shown);
        Assert.Equal(1, Data.feeDayNum);
        Assert.Equal(1, Count("playing interstitial"));
    }

    [Fact]
    public void TheFeedGivesWayToTheBannerPastItsCapOrWhenItFails()
    {
        Start();
        // The native feed shows and counts toward feeDayNum. At FeeDayMax, or when the native ad
        // is not ready, the banner shows instead, and both banner shows are counted.
        Assert.True(Ad.ShowFeedAd());
        Assert.True(Sdk.nativeScenes.shown);
        Assert.Equal(1, Data.feeDayNum);
        Ad.DisFeedAd();
        Assert.False(Sdk.nativeScenes.shown);
        Data.feeDayNum = AdConfig.FeeDayMax;
        Assert.True(Ad.ShowFeedAd());
        Assert.True(Sdk.BannerScenes.shown);
        Ad.CloseBanner();
        Assert.False(Sdk.BannerScenes.shown);
        Data.feeDayNum = 0;
        Sdk.nativeScenes.ready = false;
        Assert.True(Ad.ShowFeedAd());
        Assert.True(Sdk.BannerScenes.shown);
        Assert.Equal(2, Data.bannerDayNum);
        Assert.Equal(0, Data.feeDayNum);
    }

    [Fact]
    public void DownloadTasksPayAndPassOverSwitchedOffPlatforms()
    {
        Start();
        // The first task plays on Csj and pays. The next is expected to pass over the switched-off
        // platforms back to Csj, leaving StartTaskPlatform at 0.
        Ad.ShowDownLoadTaskReward();
        RunUntil(() => Data.DayLookAdSumNum == 1);
        Ad.ShowDownLoadTaskReward();
        Assert.Equal(2, Count("playing download task Csj"));
        Assert.Equal(0, DownLoadTaskTool.Get.StartTaskPlatform);
    }

    [Fact]
    public void TheStartShowsTheSplashAndReportsNextDayRetention()
    {
        Start();
        Assert.Contains("playing splash", log.ToString());
        // Moving activeTime back by one and restarting is expected to count as a next-day return,
        // sent to analytics and as sendTTcb 6.
        PlayerPrefs.SetInt("activeTime", PlayerPrefs.GetInt("activeTime") - 1);
        Start();
        RunUntil(() => HttpTool.Get.Reports.Contains("sendTTcb 6"));
        Assert.Contains("次留", TalkingDataGA.Sent);
        Ad.zhuanhuan();
        Assert.Contains("sendTTcb 0", HttpTool.Get.Reports);
    }

    [Fact]
    public void TodaysCountIsKeptOnTheSameDayAndZeroedWithTheCapsOnANewDay()
    {
        Start();
        HttpTool.Get.UploadingGameData(new JsonData {["TodayAdNumber"] = 7});
        Start();
        Assert.Equal(7, Data.DayLookAdSumNum);
        Data.intDayNum = 3;
        // An old start date saved through JsonTool makes the next start a new day, which zeroes
        // today's count, the interstitial tally and the record's TodayAdNumber.
        Data.LastStartDate = "2000-01-01";
        JsonTool.Save(Data);
        Start();
        Assert.Equal(0, Data.DayLookAdSumNum);
        Assert.Equal(0, Data.intDayNum);
        Assert.Equal(0, (int) Record["TodayAdNumber"]);
    }

    [Fact]
    public void ThePayoutFollowsTodaysCountAndIsCapped()
    {
        Start();
        Data.DayLookAdSumNum = 3;
        Assert.InRange(Ad.GetAdIndexToHb(), 200, 208);
        Data.DayLookAdSumNum = 100;
        Assert.InRange(Ad.GetAdIndexToHb(), 130, 138);
        // Three videos pay 200 to 208 and a hundred pay 130 to 138. A CoinFactor of 10 is expected
        // to push the first entry past the cap, so exactly 1200 comes back.
        GameManager.InitConfig(Json("{\"CoinFactor\":10}"));
        Data.DayLookAdSumNum = 0;
        Assert.Equal(1200, Ad.GetAdIndexToHb());
    }
}
