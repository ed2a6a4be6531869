/*
 * Starts the game on the home scene. Start fixes the register time and the day number, then uses
 * reflection to run every static method marked InitConfig with the parsed GameConfig resource and
 * every InitGameData method with the server data. On the first start of a new day it runs every
 * DailyReset method and then stamps today's date. It then initialises GatherCore and its guide
 * check, and finally the ads: SDK init, splash, and ciliu.
 */
using System;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;

/// <summary>
/// The start of the game, on the home scene.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static string registerTime;
    public static int createDay;
    public static bool IsOpenSing;
    /// <summary>
    /// The default is set here and again in the catch below, so a missing or bad config key still
    /// leaves 50.
    /// </summary>
    public static int EveryDayMaxAdNum = 50;
    private static float CoinFactor = 1;

    public static bool IsHaveWifi => Application.internetReachability != NetworkReachability.NotReachable;

    /// <summary>
    /// Stored directly in PlayerPrefs, so the count survives restarts.
    /// </summary>
    public static int keyActionADNum
    {
        get { return PlayerPrefs.GetInt("keyActionADNum", 0); }
        set { PlayerPrefs.SetInt("keyActionADNum", value); }
    }

    public static float GetCoinFactor()
    {
        return CoinFactor;
    }

    [InitConfig]
    public static void InitConfig(JsonData jsonData)
    {
        try
        {
            // A missing key, or a value float.Parse rejects, ends in the catch, which keeps the
            // factor at 1.
            CoinFactor = float.Parse(jsonData["CoinFactor"].ToString());
        }
        catch (Exception e)
        {
            CoinFactor = 1;
            Debug.LogError("解析金币系数错误--" + e);
        }

        try
        {
            EveryDayMaxAdNum = int.Parse(jsonData["EveryDayMaxAdNum"].ToString());
        }
        catch (Exception e)
        {
            EveryDayMaxAdNum = 50;
            Debug.LogError("解析每日最大广告次数错误--" + e);
        }
    }

    void Start()
    {
        registerTime = PlayerPrefs.GetString("registerTime");
        // On the first start, the current Unix time in whole seconds (the cast truncates) becomes
        // the register time and is saved.
        if (string.IsNullOrEmpty(registerTime))
        {
            registerTime = ((long)Tool.GetTimeStamp()).ToString();
            PlayerPrefs.SetString("registerTime", registerTime);
        }
        var registerDate = DateTimeOffset.FromUnixTimeSeconds(long.Parse(registerTime)).LocalDateTime.Date;
        // Days count from 1 on the register day, so a player registered yesterday gets createDay
        // 2. Local calendar dates are compared, so passing midnight starts a new day.
        createDay = (DateTime.Today - registerDate).Days + 1;
        Debug.Log($"注册时间--{registerTime}--第{createDay}天");

        // Config methods run before the game-data methods and before the daily reset.
        RunAll<InitConfigAttribute>(JsonMapper.ToObject(Resources.Load<TextAsset>("GameConfig").text));
        RunAll<InitGameDataAttribute>(HttpTool.Get.GetGameData());
        // The reset runs once per day: the date is saved right after it, so a second start on the
        // same day skips it.
        if (!GameDataManager.Get.IsSameData)
        {
            RunAll<DailyResetAttribute>();
            GameDataManager.Get.GameDataModel.LastStartDate = DateTime.Today.ToString("yyyy-MM-dd");
            JsonTool.Save(GameDataManager.Get.GameDataModel);
        }

        var gatherCore = FindObjectOfType<GatherCore>();
        // FindObjectOfType gives null when no GatherCore exists, so one must already be in the
        // scene when Start runs.
        gatherCore.Init();
        gatherCore.Isguid();

        AdManager.Get.InitializeAllAd();
        AdManager.Get.ShowSplashAd();
        AdManager.Get.ciliu();
    }

    /// <summary>
    /// Calls every static method of the game that carries the attribute, each on its own, so that
    /// one that throws does not stop the others.
    /// </summary>
    private static void RunAll<T>(params object[] args) where T : Attribute
    {
        // Scans every type in GameManager's assembly, public and private static methods alike;
        // reflection does not promise any order, so the marked methods must not depend on one
        // another's order.
        var methods = typeof(GameManager).Assembly.GetTypes()
            .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
            .Where(m => m.GetCustomAttribute<T>() != null);
        foreach (var method in methods)
        {
            try
            {
                // Each marked method's parameters must fit args; a mismatch throws and is caught
                // like any other failure. The DailyReset call passes no arguments, so it fits
                // parameterless methods.
                method.Invoke(null, args);
            }
            catch (Exception e)
            {
                // Invoke wraps a thrown exception in TargetInvocationException, so InnerException
                // shows the method's own error.
                Debug.LogError($"{typeof(T).Name}--{method.DeclaringType.Name}.{method.Name}--{e.InnerException ?? e}");
            }
        }
    }
}
