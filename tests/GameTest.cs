using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using LitJson;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a new player, in a data folder of its own, on the scene the example builds.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly TextWriter console = Console.Out;
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(log);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString()));
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Time.timeScale = 1;
        X1Config.ISOPENAD = true;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    /// <summary>
    /// The player starts the game: the process's statics of the last run are gone, a new scene is
    /// built and its first frame run.
    /// </summary>
    protected GatherCore Start()
    {
        Engine.Reset();
        foreach (var flag in new[] {"isDailyReset", "NeedRest"})
        {
            typeof(GatherCore).GetField(flag, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }
        HomeScene.Build();
        Engine.Frame();
        return UnityEngine.Object.FindObjectOfType<GatherCore>();
    }

    /// <summary>
    /// Frames for that many seconds.
    /// </summary>
    protected static void Run(double seconds)
    {
        var end = DateTime.Now.AddSeconds(seconds);
        do
        {
            Engine.Frame();
            Thread.Sleep(5);
        } while (DateTime.Now < end);
    }

    /// <summary>
    /// Frames until the condition holds, for at most five seconds.
    /// </summary>
    protected static void RunUntil(Func<bool> condition)
    {
        var end = DateTime.Now.AddSeconds(5);
        while (!condition() && DateTime.Now < end)
        {
            Run(0);
        }
        Assert.True(condition());
    }

    protected static void Tap(string name, int n = 0)
    {
        Assert.StartsWith("tapped", HomeScene.Click(name, n));
        Engine.Frame();
    }

    protected static GameDataModel Data => GameDataManager.Get.GameDataModel;
    protected static GridItemEnum[] Grid => GatherCore.GameCoreDataModel.GatherDataModel.gridItemEnums;
    protected static JsonData Record => HttpTool.Get.GetGameData();
    protected static JsonData Json(string json) => JsonMapper.ToObject(json);
    protected static T Panel<T>() where T : Component => UI.UIManager.Get.GetComponentsInChildren<T>().FirstOrDefault();
    protected static object Private(Type type, string name, object instance = null) =>
        type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance).GetValue(instance);
    protected static int Index(GridItemEnum kind) => Array.IndexOf(Grid, kind);
}
