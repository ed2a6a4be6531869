/*
 * Drives the game from the console: a background thread queues typed lines, and the main loop runs
 * one Engine frame about every 16 ms, taking at most one command per frame. A wait command sets a
 * deadline during which commands stay queued but frames keep running, so timers and ad plays
 * advance. Run sends each command to HomeScene, AdManager or FriendDataConfigModel; exceptions are
 * logged and the loop goes on. The loop ends on quit, or once input is closed, the queue is empty
 * and no wait is pending.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

/// <summary>
/// Runs the game as Unity would: the home scene, then frames all the time, with the typed commands
/// taken between frames.
/// </summary>
public static class Program
{
    /// <summary>
    /// Printed at start and for any unknown command or ad kind.
    /// </summary>
    private const string Help = "commands: show | click NAME [N] | wait SECONDS | ad KIND | addfriend N | quit\n" +
        "ad kinds: reward full homefull home interstitial feed closefeed banner closebanner task zhuanhuan";

    public static void Main()
    {
        var commands = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) commands.Add(line);
            commands.CompleteAdding();
        }) {IsBackground = true}.Start();

        HomeScene.Build();
        Console.WriteLine(Help);
        // MinValue means no wait is pending, so the very first frame may already take a command.
        var waitUntil = DateTime.MinValue;
        while (true)
        {
            Engine.Frame();
            Thread.Sleep(16);
            // While a wait runs, the short-circuit keeps TryTake from being called, so lines typed
            // meanwhile stay queued in order.
            if (DateTime.Now < waitUntil || !commands.TryTake(out var command))
            {
                // IsCompleted is true only when adding is done and the queue is empty, so if "wait
                // 5" is the last line, the game still gets five seconds of frames before exiting.
                if (commands.IsCompleted && DateTime.Now >= waitUntil) return;
                continue;
            }
            try
            {
                // RemoveEmptyEntries makes extra spaces harmless and turns a blank line into an
                // empty array.
                if (!Run(command.Split(' ', StringSplitOptions.RemoveEmptyEntries), ref waitUntil)) return;
            }
            catch (Exception e)
            {
                // A failed int.Parse or double.Parse, or a throwing game call, is logged here, and
                // the next frame runs as usual.
                Debug.LogException(e);
            }
        }
    }

    /// <summary>
    /// One typed command; false to quit.
    /// </summary>
    private static bool Run(string[] words, ref DateTime waitUntil)
    {
        // arg is empty when there is no second word, so the commands that parse it throw
        // FormatException, caught in Main.
        var arg = words.Length > 1 ? words[1] : "";
        switch (words.Length == 0 ? "" : words[0])
        {
            case "show":
                Console.Write(HomeScene.Show());
                break;
            case "click":
                // N defaults to 0, the first active button of that name.
                Console.WriteLine(HomeScene.Click(arg, words.Length > 2 ? int.Parse(words[2]) : 0));
                break;
            case "wait":
                // The deadline is absolute: "wait 2.5" holds commands for two and a half seconds
                // from now, and a zero or negative value sets no effective wait.
                waitUntil = DateTime.Now.AddSeconds(double.Parse(arg));
                break;
            case "ad":
                Ad(arg);
                break;
            case "addfriend":
                FriendDataConfigModel.Get.AddFriend(int.Parse(arg));
                break;
            case "quit":
                return false;
            // A blank line does nothing, not even print the help.
            case "":
                break;
            default:
                Console.WriteLine(Help);
                break;
        }
        return true;
    }

    /// <summary>
    /// The AdManager calls whose callers lie outside the game's scripts.
    /// </summary>
    private static void Ad(string kind)
    {
        var ad = AdManager.Get;
        // One shared callback for the full-screen ads, printing when the ad's end callback runs.
        Action callback = () => Console.WriteLine("ad callback");
        switch (kind)
        {
            // The reward callback receives the red-packet amount and prints it as is.
            case "reward": ad.ShowRewardAd(hb => Console.WriteLine("reward paid: " + hb)); break;
            case "full": ad.ShowFullScreenVideoAd(callback); break;
            case "homefull": ad.ShowHomeFullScreenVideoAd(callback); break;
            case "home": ad.ShowHomeInterstitialAd(); break;
            case "interstitial": ad.ShowInterstitialAd(true); break;
            case "feed": ad.ShowFeedAd(); break;
            case "closefeed": ad.DisFeedAd(); break;
            case "banner": ad.ShowBanner(); break;
            case "closebanner": ad.CloseBanner(); break;
            case "task": ad.ShowDownLoadTaskReward(); break;
            case "zhuanhuan": ad.zhuanhuan(); break;
            default: Console.WriteLine(Help); break;
        }
    }
}
