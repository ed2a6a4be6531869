// Stand-in for the ad SDK layer (the mediation SDK and the ad platforms behind it). Nothing is
// fetched or shown: an ad is ready once Init ran and its kind and a platform are ready (public
// flags that the example or a test can turn off); a video, full-screen, interstitial, splash or
// download task "plays" for about a second of frames and then calls what the SDK's callbacks call
// in AdManager. Banner and native keep a shown state.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ATSDKManager : UnityDoDesSingle<ATSDKManager>
{
    private const int PlayFrames = 60;
    public bool isInit;
    public Dictionary<AdPlatform, bool> platformReady = new Dictionary<AdPlatform, bool>
    {
        {AdPlatform.Csj, true}, {AdPlatform.Ylb, true}, {AdPlatform.OneWay, true}
    };
    public double ecpm = 30;

    public BannerScenes BannerScenes = new BannerScenes();
    public FullScene fullScene = new FullScene();
    public Interstitial interstitial = new Interstitial();
    public NativeScenes nativeScenes = new NativeScenes();
    public VidoeScenes vidoeScenes = new VidoeScenes();
    public SplashScenes splashScenes = new SplashScenes();

    private readonly List<(string what, int framesLeft, Action end)> playing = new List<(string, int, Action)>();

    public void Init()
    {
        isInit = true;
        Debug.Log("[ad SDK] init");
    }

    /// <summary>The first ready platform, None before Init or when none is.</summary>
    public AdPlatform ReadyPlatform() => isInit ? platformReady.FirstOrDefault(p => p.Value).Key : AdPlatform.None;

    public void Play(string what, Action end)
    {
        Debug.Log($"[ad SDK] playing {what}");
        playing.Add((what, PlayFrames, end));
    }

    void Update()
    {
        for (int i = playing.Count - 1; i >= 0; i--)
        {
            var ad = playing[i];
            playing[i] = (ad.what, ad.framesLeft - 1, ad.end);
            if (ad.framesLeft > 1) continue;
            playing.RemoveAt(i);
            Debug.Log($"[ad SDK] closed {ad.what}");
            ad.end?.Invoke();
        }
    }
}

public class AdScene
{
    public bool ready = true;
    public bool shown;
    protected AdPlatform Platform => ready ? ATSDKManager.Get.ReadyPlatform() : AdPlatform.None;

    protected bool Show(string what, bool play, Action end = null)
    {
        if (Platform == AdPlatform.None)
        {
            return false;
        }
        if (play)
        {
            ATSDKManager.Get.Play($"{what} ({Platform})", end);
        }
        else
        {
            shown = true;
            Debug.Log($"[ad SDK] {what} shown ({Platform})");
        }
        return true;
    }

    protected void Remove(string what)
    {
        shown = false;
        Debug.Log($"[ad SDK] {what} removed");
    }
}

public class BannerScenes : AdScene
{
    public bool adReady() => Platform != AdPlatform.None;
    public void showBannerAd(int showEnum) => Show("banner", false);
    public void removeBannerAd() => Remove("banner");
}

public class NativeScenes : AdScene
{
    public AdPlatform get() => Platform;
    public bool showNative(int showEnum) => Show("native feed", false);
    public void cleanView() => Remove("native feed");
}

public class FullScene : AdScene
{
    public bool showFullSceneAd() => Show("full-screen video", true, () => AdManager.Get.CloseFullScreenAdFunc());
}

public class Interstitial : AdScene
{
    public bool isReady() => Platform != AdPlatform.None;
    public void showInterstitialAd() => Show("interstitial", true, () => AdManager.Get.CloseInterstitialAdFunc());
}

public class SplashScenes : AdScene
{
    public bool showSplashAd() => Show("splash", true);
}

public class VidoeScenes : AdScene
{
    /// <summary>The call-back verified video, on Csj.</summary>
    public bool callBackReady = true;

    public AdPlatform GetRewardvideoPlatform() => Platform;

    public bool showVideo()
    {
        var platform = Platform;
        return Show("rewarded video", true, () => AdManager.Get.GetReward((int) platform, ATSDKManager.Get.ecpm));
    }

    public bool showCall_backVideo()
    {
        if (!callBackReady || !ATSDKManager.Get.isInit)
        {
            return false;
        }
        ATSDKManager.Get.Play("call-back video (Csj)", () => AdManager.Get.GetReward((int) AdPlatform.Csj, ATSDKManager.Get.ecpm));
        return true;
    }

    public void LoadCall_BackVideo()
    {
        callBackReady = true;
        Debug.Log("[ad SDK] loading call-back video");
    }
}
