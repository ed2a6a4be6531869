/*
 * Runs the game's ads through one singleton: banners, native feed ads, interstitials, timed and
 * counted full-screen videos, rewarded videos and a rotating download-task reward, all shown
 * through ATSDKManager. Daily counts live in GameDataManager's model and are saved with JsonTool
 * after each change. Static InitConfig reads reward ranges and pacing numbers from server JSON,
 * and InitDayLookAdSumNum and DailyResetDayLookAdSumNum keep today's rewarded-video count in step
 * with the server. InitializeAllAd must run first, since it creates the full-screen timer and the
 * download-task lists. A rewarded request goes ShowRewardAd, then SelectAd half a second later,
 * and pays out in GetReward through RewardAction.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.UI;

public class AdManager : UnityDoDesSingle<AdManager>
{
  public bool adFeed = true;
  public int adFeedNum = 10;
  /// <summary>
  /// True only while a banner shown by ShowBanner is up, so CloseBanner asks the SDK to remove a
  /// banner only when one was shown.
  /// </summary>
  private bool isShowBanner = false;


  /// <summary>
  /// Read once from X1Config when the class loads; when true, ShowRewardAd grants the reward at
  /// once through GetReward without playing any video.
  /// </summary>
  public static bool IsExemptAd = X1Config.IsExemptAd;
  /// <summary>
  /// Caps the value returned by GetAdIndexToHb after the coin factor is applied; InitConfig can
  /// replace it.
  /// </summary>
  public static int OneAdMaxHb = 1200; //单个视频最大红包现金额度
  /// <summary>
  /// Once today's count reaches this, SelectAd refuses to play the same platform twice in a row
  /// until StartAdIntervalTime seconds have passed.
  /// </summary>
  private static int StartAdIntervalIndex = 10; //开始展示间隔的视频次数
  private static int StartAdIntervalTime = 5; //上个相同广告平台间隔时间

  /// <summary>
  /// Reward ranges indexed by today's watched count: watch n uses entry n-1, and counts past the
  /// end reuse the last entry. Each pair goes to Random.Range as ints, so x is inclusive and y is
  /// never drawn. InitConfig replaces the whole list.
  /// </summary>
  public static List<Vector2Int> AdIndexToHb = new List<Vector2Int>()
  {
    new Vector2Int(270, 279),
    new Vector2Int(220, 229),
    new Vector2Int(200, 209),
    new Vector2Int(191, 199),
    new Vector2Int(180, 189),
    new Vector2Int(160, 169),
    new Vector2Int(150, 159),
    new Vector2Int(150, 159),
    new Vector2Int(155, 165),
    new Vector2Int(140, 149),
    new Vector2Int(130, 139),
    new Vector2Int(130, 139),
    new Vector2Int(140, 149),
    new Vector2Int(130, 139),
    new Vector2Int(130, 139),
    new Vector2Int(140, 149),
    new Vector2Int(130, 139),
    new Vector2Int(130, 139),
    new Vector2Int(140, 149),
    new Vector2Int(140, 149),
    new Vector2Int(140, 149),
    new Vector2Int(140, 149),
    new Vector2Int(130, 139),
    new Vector2Int(140, 149),
    new Vector2Int(140, 149),
    new Vector2Int(130, 139),
    new Vector2Int(140, 149),
    new Vector2Int(130, 139),
    new Vector2Int(140, 149),
    new Vector2Int(140, 149),
    new Vector2Int(150, 159),
    new Vector2Int(140, 149),
    new Vector2Int(140, 149),
    new Vector2Int(130, 139),
    new Vector2Int(130, 139),
    new Vector2Int(130, 139),
    new Vector2Int(130, 139),
    new Vector2Int(130, 139),
    new Vector2Int(130, 139),
    new Vector2Int(130, 139)
  }; //间隔次数红包币

  /// <summary>
  /// Drives a full-screen ad every 60 seconds. It stays null until InitializeAllAd, which is why
  /// pause, continue and reset all check for null.
  /// </summary>
  private CountDownTimer _FullScenecountDownTimer;
  /// <summary>
  /// Counts calls to ShowHomeFullScreenVideoAd; when it reaches fullScreenVideoindex (5), it resets
  /// and a full-screen ad is tried.
  /// </summary>
  private int tempfullScreenVideoindex = 0;
  private int fullScreenVideoindex = 5;
  /// <summary>
  /// Held until the full-screen ad closes; CloseFullScreenAdFunc runs it once and clears it.
  /// </summary>
  private System.Action fullScreenCallback;

  private bool xiaoadUp = false;

  /// <summary>
  /// Set when a rewarded request begins and cleared by the daily-cap check, the delayed SelectAd
  /// call or GetReward, so taps that overlap a request are ignored.
  /// </summary>
  public bool isRewardAdPending = false; //预防广告问题

  private bool isresidue = false;

  /// <summary>
  /// Set on each ShowRewardAd call and invoked once with the reward amount in GetReward, then
  /// cleared; a new request overwrites an earlier one that was not yet paid.
  /// </summary>
  public Action<float> RewardAction;

  public bool isDownLoadTask = false; //预防侧边栏问题
  private bool IsneedAddHb = false; //预防侧边栏问题

  /// <summary>
  /// Copied from X1Config per instance; when false, most entry points return at once.
  /// </summary>
  private bool ISOPENAD = X1Config.ISOPENAD;
  /// <summary>
  /// Makes InitializeAllAd run its setup only once.
  /// </summary>
  private bool isInit = false;

  [InitConfig]
  public static void InitConfig(JsonData jsonData)
  {
    try
    {
      var str = new StringBuilder();
      // Expected format is comma-separated "min-max" pairs; for example, "270-279,220-229" yields
      // the ranges (270,279) and (220,229) in that order.
      string[] ranges = jsonData["AwardLookVideoHBNum"].ToString().Split(',');
      // The list is replaced before parsing; if any pair fails, the catch swaps the partly built
      // list for the full default table.
      AdIndexToHb = new List<Vector2Int>();
      for (int i = 0; i < ranges.Length; i++)
      {
        string[] range = ranges[i].Split('-');
        AdIndexToHb.Add(new Vector2Int(int.Parse(range[0]), int.Parse(range[1])));
        // The builder only feeds the success log below.
        str.Append($"new Vector2Int({int.Parse(range[0])},{int.Parse(range[1])}),");
      }

      Debug.Log("获取视频奖励红包数据成功：\n" + str);
    }
    catch (Exception e)
    {
      Debug.LogError("获取视频奖励红包数据错误---" + e);
      // Same values as the field initializer, so a bad config behaves like no config.
      List<Vector2Int> temp = new List<Vector2Int>();
      temp.Add(new Vector2Int(270, 279));
      temp.Add(new Vector2Int(220, 229));
      temp.Add(new Vector2Int(200, 209));
      temp.Add(new Vector2Int(191, 199));
      temp.Add(new Vector2Int(180, 189));
      temp.Add(new Vector2Int(160, 169));
      temp.Add(new Vector2Int(150, 159));
      temp.Add(new Vector2Int(150, 159));
      temp.Add(new Vector2Int(155, 165));
      temp.Add(new Vector2Int(140, 149));
      temp.Add(new Vector2Int(130, 139));
      temp.Add(new Vector2Int(130, 139));
      temp.Add(new Vector2Int(140, 149));
      temp.Add(new Vector2Int(130, 139));
      temp.Add(new Vector2Int(130, 139));
      temp.Add(new Vector2Int(140, 149));
      temp.Add(new Vector2Int(130, 139));
      temp.Add(new Vector2Int(130, 139));
      temp.Add(new Vector2Int(140, 149));
      temp.Add(new Vector2Int(140, 149));
      temp.Add(new Vector2Int(140, 149));
      temp.Add(new Vector2Int(140, 149));
      temp.Add(new Vector2Int(130, 139));
      temp.Add(new Vector2Int(140, 149));
      temp.Add(new Vector2Int(140, 149));
      temp.Add(new Vector2Int(130, 139));
      temp.Add(new Vector2Int(140, 149));
      temp.Add(new Vector2Int(130, 139));
      temp.Add(new Vector2Int(140, 149));
      temp.Add(new Vector2Int(140, 149));
      temp.Add(new Vector2Int(150, 159));
      temp.Add(new Vector2Int(140, 149));
      temp.Add(new Vector2Int(140, 149));
      temp.Add(new Vector2Int(130, 139));
      temp.Add(new Vector2Int(130, 139));
      temp.Add(new Vector2Int(130, 139));
      temp.Add(new Vector2Int(130, 139));
      temp.Add(new Vector2Int(130, 139));
      temp.Add(new Vector2Int(130, 139));
      temp.Add(new Vector2Int(130, 139));

      AdIndexToHb = temp;
    }

    try
    {
      OneAdMaxHb = int.Parse(jsonData["OneAdMaxHb"].ToString());
      Debug.Log("获取单个视频红包币最大奖励成功---" + OneAdMaxHb);
    }
    catch (Exception e)
    {
      OneAdMaxHb = 1200;
      Debug.LogError("获取单个视频红包币最大奖励失败---" + e);
    }

    try
    {
      StartAdIntervalIndex = int.Parse(jsonData["StartAdIntervalIndex"].ToString());
      StartAdIntervalTime = int.Parse(jsonData["StartAdIntervalTime"].ToString());
      Debug.Log("获取第几个视频开始启用同平台间隔成功---" + $"第{StartAdIntervalIndex}个视频开始启用同平台间隔--间隔{StartAdIntervalTime}秒");
    }
    catch (Exception e)
    {
      StartAdIntervalIndex = 10;
      StartAdIntervalTime = 5;
      Debug.LogError("获取第几个视频开始启用同平台间隔失败---" + e);
    }

    try
    {
      // Sets the number of rewarded videos after which ShowHomeInterstitialAd shows a full-screen
      // ad instead of an interstitial.
      RewardShowFullScrenNum = int.Parse(jsonData["RewardShowFullScrenNum"].ToString());
      Debug.Log($"{RewardShowFullScrenNum}次激励视频后返回主页出全屏--解析成功---");
    }
    catch (Exception e)
    {
      RewardShowFullScrenNum = 5;
      Debug.LogError("几次激励视频后返回主页出全屏--解析失败---" + e);
    }
  }

  #region UI Func

  /// <summary>
  /// Always removes the current banner first. When the SDK has one ready, it adds one to the saved
  /// daily banner count and shows it. It returns whether a banner was shown, which ShowFeedAd uses
  /// as its fallback result.
  /// </summary>
  public bool ShowBanner(int showenum = 0)
  {
    CloseBanner();
    if (ATSDKManager.Get.BannerScenes.adReady())
    {
      GameDataManager.Get.GameDataModel.bannerDayNum += 1;
      JsonTool.Save(GameDataManager.Get.GameDataModel);
      Debug.Log($"插屏Banner成功--已展示{GameDataManager.Get.GameDataModel.bannerDayNum}次--Max{AdConfig.BannerDayMax}");
      isShowBanner = true;
      ATSDKManager.Get.BannerScenes.showBannerAd(showenum);
      return true;
    }
    else
    {
      isShowBanner = false;
      Debug.Log($"Banner  zan wei jia zai 成功");
      return false;
    }
  }

  public void CloseBanner()
  {
    if (isShowBanner)
    {
      ATSDKManager.Get.BannerScenes.removeBannerAd();
    }

    isShowBanner = false;
  }


  /// <summary>
  /// 开启全屏计时器--60秒循环
  /// </summary>
  void StartOpenFullSceneTimer()
  {
    _FullScenecountDownTimer = new CountDownTimer(60f, false, true);
    DelayedUtility.Get.DelayedWhileFunc(() =>
    {
      Debug.Log(_FullScenecountDownTimer.GetPercent() + "--展示全屏间隔" + _FullScenecountDownTimer.GetTime());
      // The comparison is exact, so the full-screen ad fires only when GetPercent reports exactly
      // 1.
      if (_FullScenecountDownTimer.GetPercent() == 1)
      {
        ReStartFullScenecountDownTimer();
        ShowFullScreenVideoAd();
      }
    }, 1);
  }

  /// <summary>
  /// 暂停全屏计时器
  /// </summary>
  public void PauseFullScenecountDownTimer()
  {
    if (_FullScenecountDownTimer != null)
    {
      _FullScenecountDownTimer.Pause();
    }
  }

  /// <summary>
  /// 继续全屏计时器
  /// </summary>
  public void ContinueFullScenecountDownTimer()
  {
    if (_FullScenecountDownTimer != null)
    {
      _FullScenecountDownTimer.Continue();
    }

    Debug.Log("继续");
  }

  /// <summary>
  /// 重置全屏计时器
  /// </summary>
  public void ReStartFullScenecountDownTimer()
  {
    if (_FullScenecountDownTimer != null)
    {
      _FullScenecountDownTimer.Reset();
    }
  }

  /// <summary>
  ///  展示主页间隔全屏广告 --Max五次展现
  /// </summary>
  public bool ShowHomeFullScreenVideoAd(Action callback = null)
  {
    fullScreenCallback = null;
    tempfullScreenVideoindex++;
    if (tempfullScreenVideoindex >= fullScreenVideoindex)
    {
      tempfullScreenVideoindex = 0;
      if (ShowFullScreenVideoAd(callback))
      {
        ReStartFullScenecountDownTimer();
      }
      return true;
    }
    else
    {
      callback?.Invoke();
      return false;
    }
  }

  /// <summary>
  /// 展示全屏广告
  /// </summary>
  /// <param name="callback"></param>
  public bool ShowFullScreenVideoAd(Action callback = null)
  {
    fullScreenCallback = callback;
    if (ATSDKManager.Get.fullScene.showFullSceneAd())
    {
      return true;
    }

    callback?.Invoke();
    fullScreenCallback = null;
    return false;
  }

  /// <summary>
  /// 关闭全屏广告执行方法
  /// </summary>
  public void CloseFullScreenAdFunc()
  {
    fullScreenCallback?.Invoke();
    fullScreenCallback = null;
  }

  #endregion


  #region HB UI Func 数值计算接口

  /// <summary>
  /// 获取当前广告的间隔红包币数
  /// </summary>
  /// <returns></returns>
  public float GetAdIndexToHb()
  {
    float hb = 0;
    if (GameDataManager.Get.GameDataModel.DayLookAdSumNum >= AdIndexToHb.Count)
    {
      hb = Random.Range(AdIndexToHb[AdIndexToHb.Count - 1].x, AdIndexToHb[AdIndexToHb.Count - 1].y) * GameManager.GetCoinFactor();
    }
    else
    {
      int index = 0;
      if (GameDataManager.Get.GameDataModel.DayLookAdSumNum > 0)
      {
        index = GameDataManager.Get.GameDataModel.DayLookAdSumNum - 1;
      }

      hb = Random.Range(AdIndexToHb[index].x, AdIndexToHb[index].y) * GameManager.GetCoinFactor();
    }

    if (hb > OneAdMaxHb)
    {
      return OneAdMaxHb;
    }
    else
    {
      return hb;
    }
  }

  #endregion

  /// <summary>
  /// 初始化SDK
  /// </summary>
  public void InitializeAllAd()
  {
    if (!ISOPENAD)
    {
      return;
    }

    if (isInit)
    {
      return;
    }

    isInit = true;
    ATSDKManager.Get.Init();
    EcpmRewardedManager.Get.InitAllPlatform();
    StartOpenFullSceneTimer();
    InitDownLoadTaskConfig();
  }

  public void ShowSplashAd()
  {
    if (!ISOPENAD)
    {
      return;
    }

    ATSDKManager.Get.splashScenes.showSplashAd();
  }

  private static bool IsInitDayLookAdSumNum = false;

  [InitGameData]
  public static void InitDayLookAdSumNum(JsonData jsonData)
  {
    // Starts from the locally saved count, which is kept if the server value can't be read.
    var dayLookAdSumNum = GameDataManager.Get.GameDataModel.DayLookAdSumNum;
    try
    {
      // A new day (IsSameData false) zeroes the server count. If parsing fails, the locally
      // stored count is kept and still uploaded.
      dayLookAdSumNum = int.Parse(jsonData["TodayAdNumber"].ToString());
      if (!GameDataManager.Get.IsSameData)
      {
        dayLookAdSumNum = 0;
      }
    }
    catch (Exception e)
    {
      Debug.LogError("获取每日观看广告次数错误---" + e);
    }

    GameDataManager.Get.GameDataModel.DayLookAdSumNum = dayLookAdSumNum;
    JsonTool.Save(GameDataManager.Get.GameDataModel);
    // Uploads the resolved count so the server and the local copy match, including the zero set on
    // a new day.
    HttpTool.Get.UploadingGameData(new JsonData() {["TodayAdNumber"] = GameDataManager.Get.GameDataModel.DayLookAdSumNum});
    IsInitDayLookAdSumNum = true;
    Debug.Log("今日观看广告次数---" + GameDataManager.Get.GameDataModel.DayLookAdSumNum);
  }

  [DailyReset]
  public static void DailyResetDayLookAdSumNum()
  {
    GameDataManager.Get.GameDataModel.DayLookAdSumNum = 0;
    JsonTool.Save(GameDataManager.Get.GameDataModel);

    HttpTool.Get.UploadingGameData(new JsonData() {["TodayAdNumber"] = GameDataManager.Get.GameDataModel.DayLookAdSumNum});
    Debug.Log("刷新今日观看广告次数");
  }

  /// <param name="isneedAddHb">当随机不到广告后是否使用仓库补偿广告</param>
  public void ShowRewardAd(Action<float> action = null, bool isneedAddHb = false)
  {
    if (!ISOPENAD)
    {
      Tooltip.ShowTooltip("此功能暂未开启！");
      return;
    }

    if (!GameManager.IsHaveWifi)
    {
      Tooltip.ShowTooltip("网络连接不可用");
      return;
    }

    Debug.Log("可以看广告吗-广告是否在播放--" + !isRewardAdPending);
    if (isRewardAdPending)
    {
      return;
    }


    // Pending is set before the cap check, so the cap branch must clear it again or later requests
    // would stay blocked.
    isRewardAdPending = true;
    RewardAction = action;
    // A player who has watched EveryDayMaxAdNum videos today gets no more.
    if (GameDataManager.Get.GameDataModel.DayLookAdSumNum >= GameManager.EveryDayMaxAdNum)
    {
      isRewardAdPending = false;
      Tooltip.ShowTooltip("今日广告次数已用完！");
      return;
    }

    Debug.Log("今天已经看了" + GameDataManager.Get.GameDataModel.DayLookAdSumNum);
    if (IsExemptAd)
    {
      // Exempt mode pays as platform 1 with an eCPM of 1, without playing any video.
      GetReward(1, 1d);
      Debug.Log("免广告");
      return;
    }

    // Resetting here stops the 60-second full-screen ad from firing right after the rewarded
    // video.
    ReStartFullScenecountDownTimer();
    // The half-second delay keeps pending set, which absorbs repeat taps, before SelectAd runs;
    // GetPassportNow is called at once, before that selection.
    StartCoroutine(Tool.DelayedAction(() =>
    {
      isRewardAdPending = false;
      SelectAd();
    }, 0.5f));
    HttpTool.Get.GetPassportNow();
    Debug.Log("选择展示的广告");
  }

  public void PostVerify(int adid)
  {
    GameManager.IsOpenSing = true;
    HttpTool.Get.PostVerify(adid);
  }

  /// <summary>
  /// 获取奖励
  /// </summary>
  /// <param name="adPlat"></param>
  /// <param name="ecpm"></param>
  public void GetReward(int adPlat, double ecpm = 0)
  {
    isRewardAdPending = false;
    StatisticsManager.Get.SendAdEvent("广告");
    PostVerify(adPlat);
    EcpmRewardedManager.Get.RefreshEcpm();
    // Each paid reward counts toward the full-screen ad that ShowHomeInterstitialAd shows after
    // RewardShowFullScrenNum rewards.
    RewardShowFullScrenIndex++;
    StartCoroutine(Tool.DelayedAction(() =>
    {
      isRewardAdPending = false;
      isDownLoadTask = false;
      HttpTool.Get.SendAds();
      StatisticsManager.Get.SendEvent();
      AdManager.Get.checkNewUser();
      GameDataManager.Get.Subtract(isresidue);
      TaskManager.Get.RefreshTask(new TaskArgs() {sign = "adv", amount = 1});
      RewardAction?.Invoke((float) EcpmDataManager.GetRedPackageNumber(ecpm, GameDataManager.Get.GameDataModel.DayLookAdSumNum));
      RewardAction = null;
      isRewardAdPending = false;
    }, 0.5f));
  }

  #region INTER FUNC 插屏广告

  public int RewardShowFullScrenIndex = 0; //激励视频看完展示累计次数
  static int RewardShowFullScrenNum = 5; //总共累计视频数

  private Coroutine interstitialAdDelayedCoroutine;

  /// <summary>
  /// 展示主页插屏广告
  /// </summary>
  public void ShowHomeInterstitialAd()
  {
    if (!ISOPENAD)
    {
      return;
    }

    Debug.Log(string.Format("SETT----看了{0}个激励视频---5个激励视频后  展示全屏广告", RewardShowFullScrenIndex));

    if (RewardShowFullScrenIndex >= RewardShowFullScrenNum)
    {
      Debug.Log("SETT----看了5个激励视频后  展示全屏广告");
      ShowFullScreenVideoAd();
      RewardShowFullScrenIndex = 0;
      return;
    }

    currinterval += 1;
    if (currinterval >= intervalIndex)
    {
      ShowInterstitialAd(false, true);
      Debug.Log("SETT----展示插屏广告");

      currinterval = 0;
    }
  }

  /// <summary>
  /// 停止插屏广告定时器
  /// </summary>
  public void StopInterstitialAdDelayedCoroutine()
  {
    if (interstitialAdDelayedCoroutine != null)
    {
      StopCoroutine(interstitialAdDelayedCoroutine);
    }

    interstitialAdDelayedCoroutine = null;
    isShowFee = false;
  }


  private int intervalIndex = 2; //插屏广告展示间隔次数
  int currinterval = 0;

  /// <summary>
  /// 展示插屏广告
  /// </summary>
  public void ShowInterstitialAd(bool isShowFee = false, bool ishome = false)
  {
    if (!ISOPENAD)
    {
      return;
    }

    this.isShowFee = isShowFee;
    if (GameDataManager.Get.GameDataModel.intDayNum >= AdConfig.IntDayMax)
    {
      if (isShowFee)
      {
        ShowFeedAd();
        Debug.Log($"每天可展示的插屏次数以达到上限-展示信息流--curr{GameDataManager.Get.GameDataModel.intDayNum}--Max{AdConfig.IntDayMax}");
      }
      else
      {
        Debug.Log($"每天可展示的插屏次数以达到上限--curr{GameDataManager.Get.GameDataModel.intDayNum}--Max{AdConfig.IntDayMax}");
      }

      return;
    }

    if (ATSDKManager.Get.interstitial.isReady())
    {
      GameDataManager.Get.GameDataModel.intDayNum += 1;
      JsonTool.Save(GameDataManager.Get.GameDataModel);
      Debug.Log($"插屏展示成功--已展示{GameDataManager.Get.GameDataModel.intDayNum}次--Max{AdConfig.IntDayMax}");

      // Starting a new delayed show replaces any earlier one that is still waiting, so at most one
      // interstitial is queued.
      if (interstitialAdDelayedCoroutine != null)
      {
        StopCoroutine(interstitialAdDelayedCoroutine);
      }

      interstitialAdDelayedCoroutine = StartCoroutine(Tool.DelayedAction(() =>
      {
        // The full-screen timer is paused while the interstitial is up; CloseInterstitialAdFunc
        // resumes it.
        PauseFullScenecountDownTimer();
        ATSDKManager.Get.interstitial.showInterstitialAd();
      }, InterstitialAdDelayed.GetInterstitialAdDelayedTime(ishome)));
    }
    else
    {
      if (isShowFee)
      {
        ShowFeedAd();
      }
    }
  }

  /// <summary>
  /// 关闭插屏广告执行方法
  /// </summary>
  public void CloseInterstitialAdFunc()
  {
    if (isShowFee)
    {
      ShowFeedAd();
    }

    isShowFee = false;
    ContinueFullScenecountDownTimer();
  }

  #endregion

  #region FEED FUNC 信息流广告

  /// <summary>
  /// 获取信息流平台
  /// </summary>
  /// <returns></returns>
  public AdPlatform GetFeePlatform()
  {
    return ATSDKManager.Get.nativeScenes.get();
  }

  /// <summary>
  /// Falls back to a banner both when the daily feed cap is reached and when the native ad fails to
  /// show. The feed count rises only when the native ad shows. Returns true if either kind was
  /// shown.
  /// </summary>
  public bool ShowFeedAd(int showEnum = 0)
  {
    if (!ISOPENAD)
    {
      return false;
    }

    if (GameDataManager.Get.GameDataModel.feeDayNum >= AdConfig.FeeDayMax)
    {
      Debug.Log($"每天可展示的信息流次数以达到上限--curr{GameDataManager.Get.GameDataModel.feeDayNum}--Max{AdConfig.FeeDayMax}");
      if (ShowBanner(showEnum))
      {
        return true;
      }

      return false;
    }

    Debug.Log("SHOW----展示信息流");

    if (ATSDKManager.Get.nativeScenes.showNative(showEnum))
    {
      GameDataManager.Get.GameDataModel.feeDayNum += 1;
      JsonTool.Save(GameDataManager.Get.GameDataModel);
      Debug.Log($"信息流展示成功--已展示{GameDataManager.Get.GameDataModel.feeDayNum}次--Max{AdConfig.FeeDayMax}");
      return true;
    }
    else
    {
      if (ShowBanner(showEnum))
      {
        return true;
      }

      return false;
    }
  }


  private bool isShowFee = false;

  /// <summary>
  /// 关闭信息流
  /// </summary>
  public void DisFeedAd()
  {
    if (!ISOPENAD)
    {
      return;
    }

    Debug.Log("DIS----关闭信息流");
    CloseBanner();
    ATSDKManager.Get.nativeScenes.cleanView();
  }

  #endregion

  #region SHOW AD FUNC 核心展示广告

  private int showFeeEnum = 0;

  /// <summary>
  /// Platform of the last video that SelectAd tried to play; with _dateTimeTimer, it enforces the
  /// same-platform cooldown.
  /// </summary>
  private AdPlatform lateAdPlatform;
  private DateTimeTimer _dateTimeTimer;

  /// <summary>
  /// 选择展示广告
  /// </summary>
  void SelectAd()
  {
    if (GameDataManager.Get.GameDataModel.HBMoney > 2000)
    {
      float totalMoney = GameDataManager.Get.GameDataModel.totalMoney;
      int csjCbk = GameDataManager.Get.GameDataModel.csjCbk;
      float v = Mathf.Floor(totalMoney / 30);
      Debug.Log("newreward验证穿山甲回调" + totalMoney + ":" + csjCbk + ":" + (v == 0 ? 2 : v));
      if (csjCbk < (v == 0 ? 2 : v))
      {
        bool isShown = ATSDKManager.Get.vidoeScenes.showCall_backVideo();
        Debug.Log("newreward 穿山甲回调不够，优先播放穿山甲");
        if (!isShown)
        {
          ATSDKManager.Get.vidoeScenes.LoadCall_BackVideo();
          Tooltip.ShowTooltip("广告未加载,请再次点击");
        }

        return;
      }
    }

    AdPlatform adPlatform = ATSDKManager.Get.vidoeScenes.GetRewardvideoPlatform();


    // The cooldown applies only from StartAdIntervalIndex videos on. Picking the last platform
    // again first starts a StartAdIntervalTime timer and refuses. Later taps are refused with the
    // remaining seconds until UpdateCurrentTime returns true, which clears the timer and lets the
    // video play.
    if (GameDataManager.Get.GameDataModel.DayLookAdSumNum >= StartAdIntervalIndex)
    {
      Debug.Log("间隔--要展示的平台--" + adPlatform);
      if (adPlatform != AdPlatform.None)
      {
        if (adPlatform == lateAdPlatform)
        {
          if (_dateTimeTimer != null)
          {
            if (!_dateTimeTimer.UpdateCurrentTime())
            {
              Tooltip.ShowTooltip(
                string.Format("稍作休息，请{0}秒后点击！", (int) _dateTimeTimer.GetTimeSpan().TotalSeconds));
              return;
            }
            else
            {
              _dateTimeTimer = null;
            }
          }
          else
          {
            _dateTimeTimer = new DateTimeTimer("视频间隔", StartAdIntervalTime, 0, 0);
            _dateTimeTimer.Start();

            Tooltip.ShowTooltip(
              string.Format("稍作休息，请{0}秒后点击！", StartAdIntervalTime));
            return;
          }
        }
      }
    }

    if (!ATSDKManager.Get.vidoeScenes.showVideo())
      Tooltip.ShowTooltip("广告未加载完成,请再次点击");

    // The platform is recorded and the timer cleared even when showVideo fails, so the next tap on
    // the same platform starts a new cooldown.
    lateAdPlatform = adPlatform;
    _dateTimeTimer = null;
  }

  #endregion

  #region 投放配置

  #region 广告相关

  /// <summary>
  /// Stored in PlayerPrefs as 1 or 0 under "AdId"; reads false until it has been set.
  /// </summary>
  public bool adId
  {
    get { return PlayerPrefs.GetInt("AdId", 0) == 1; }
    set { PlayerPrefs.SetInt("AdId", value ? 1 : 0); }
  }

  /// <summary>
  /// Sends sendADTT on every call and counts the action. Once the count reaches 10 and less than
  /// 86400 has passed since registerTime (one day, if both stamps are in seconds), it sends
  /// sendTTcb(25) after 2 seconds; each later call in that window sends it again.
  /// </summary>
  public void checkNewUser()
  {
    Debug.Log($"checkNewUser 头条api转化开始");
    HttpTool.Get.sendADTT();
    GameManager.keyActionADNum++;
    var now = Tool.GetTimeStamp();
    var release = double.Parse(GameManager.registerTime);
    Debug.Log($"checkNewUser{now - release}");
    if (GameManager.keyActionADNum >= 10 && now - release <= 86400)
    {
      StartCoroutine(Tool.DelayedAction(() =>
      {
        HttpTool.Get.sendTTcb(25);
      }, 2));
      Debug.Log($"checkNewUser 头条api转化成功");
    }
  }

  #endregion

  #region 次留
  // 3.2新增广告次留api
  public int activeTime
  {
    get { return PlayerPrefs.GetInt("activeTime", -1); }
    set { PlayerPrefs.SetInt("activeTime", value); }
  }

  /// <summary>
  /// The first call stores today's day number. After that, sendTTcb(6) and the analytics event fire
  /// only on a day exactly one after the stored day, since the stored value is never updated.
  /// </summary>
  public void ciliu()
  {
    if (activeTime == -1)
    {
      // The day key counts days from a fixed date, so consecutive days always give consecutive keys.
      activeTime = (DateTime.Today - new DateTime(2000, 1, 1)).Days;
    }
    else
    {
      var now = (DateTime.Today - new DateTime(2000, 1, 1)).Days;
      if (now - activeTime == 1)
      {
        StartCoroutine(Tool.DelayedAction(() =>
        {
          HttpTool.Get.sendTTcb(6);
        }, 2));
        // 3.2新增次留数据埋点
        TalkingDataGA.OnEvent("次留");
      }
    }
  }
  #endregion

  public void zhuanhuan()
  {
    HttpTool.Get.sendTTcb(0);
  }

  #endregion

  #region 侧边栏奖励

  /// <summary>
  /// These flags are copied into downLoadTaskSwitchList when InitDownLoadTaskConfig runs, so later
  /// changes affect only the all-off check in ShowDownLoadTaskReward, not the per-platform
  /// switches.
  /// </summary>
  public bool IsYlbDownLoadTaskCanShow = false;
  public bool IsCsjDownLoadTaskCanShow = true;
  public bool IsOneWayDownLoadTaskCanShow = false;


  /// <summary>
  /// Index into both task lists, which share the order Csj, Ylb, OneWay; NextDownLoadTaskReward
  /// wraps it back to 0.
  /// </summary>
  private int DownLoadTaskRewardIndex = 0;

  List<Action> DownLoadTaskList;
  List<bool> downLoadTaskSwitchList;

  /// <summary>
  /// Needs InitDownLoadTaskConfig to have run first. A disabled entry makes it advance to the next
  /// platform and try again; an enabled one records the starting platform, shows the task and marks
  /// a task as active.
  /// </summary>
  public void ShowDownLoadTaskReward()
  {
    if (!ISOPENAD)
    {
      return;
    }

    if (!IsCsjDownLoadTaskCanShow && !IsYlbDownLoadTaskCanShow && !IsOneWayDownLoadTaskCanShow)
    {
      return;
    }

    if (downLoadTaskSwitchList[DownLoadTaskRewardIndex] == false)
    {
      DownLoadTaskLoadError();
      return;
    }

    DownLoadTaskTool.Get.StartTaskPlatform = DownLoadTaskRewardIndex;

    DownLoadTaskList[DownLoadTaskRewardIndex]();
    Debug.Log($"展示下载任务广告--{DownLoadTaskRewardIndex}");
    isDownLoadTask = true;
  }

  public void NextDownLoadTaskReward()
  {
    DownLoadTaskRewardIndex++;
    if (DownLoadTaskRewardIndex >= DownLoadTaskList.Count)
    {
      DownLoadTaskRewardIndex = 0;
    }
  }

  /// <summary>
  /// Moves to the next platform in the rotation and tries to show its task.
  /// </summary>
  public void DownLoadTaskLoadError()
  {
    NextDownLoadTaskReward();
    ShowDownLoadTaskReward();
  }

  /// <summary>
  /// Builds the task actions and snapshots the three switch flags in matching order.
  /// </summary>
  void InitDownLoadTaskConfig()
  {
    DownLoadTaskList = new List<Action>()
    {
      () => DownLoadTaskTool.Get.ShowTask(AdPlatform.Csj),
      () => DownLoadTaskTool.Get.ShowTask(AdPlatform.Ylb),
      () => DownLoadTaskTool.Get.ShowTask(AdPlatform.OneWay)
    };

    downLoadTaskSwitchList = new List<bool>()
    {
      IsCsjDownLoadTaskCanShow,
      IsYlbDownLoadTaskCanShow,
      IsOneWayDownLoadTaskCanShow
    };
  }

  #endregion
}
