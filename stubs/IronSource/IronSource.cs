// Stand-in for the ironSource ads SDK (IronSource, IronSourceEvents ...): a plain ads service whose ads are always ready.
// A shown ad plays to its end over the next frames and raises the events the SDK would; what was shown is recorded.
// Only a test's own call (FailToShow) makes a rewarded video fail to show.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class IronSourceAdUnits
{
    public static string REWARDED_VIDEO { get { return "rewardedvideo"; } }
    public static string INTERSTITIAL { get { return "interstitial"; } }
    public static string BANNER { get { return "banner"; } }
}

public enum IronSourceBannerPosition { BOTTOM }

public class IronSourceBannerSize
{
    public static IronSourceBannerSize BANNER = new IronSourceBannerSize();
}

// Made only when a test has a rewarded video fail to show (IronSource.FailToShow).
public class IronSourceError
{
}

public class IronSourcePlacement
{
    readonly string placementName;

    internal IronSourcePlacement(string placementName) { this.placementName = placementName; }

    public override string ToString() { return placementName; }
}

public class IronSource
{
    // How many frames a full-screen ad plays.
    public const int AdFrames = 30;

    static readonly IronSource agent = new IronSource();

    public static IronSource Agent { get { return agent; } }

    static bool bannerLoaded;

    // What the host and the tests can see.
    public static bool BannerVisible { get; private set; }
    public static int InterstitialsShown { get; private set; }
    public static int RewardedVideosShown { get; private set; }
    // The full-screen ad on screen, from its show until its closed event: "rewarded video", "interstitial" or null.
    public static string AdOnScreen { get; internal set; }
    // The ad units of the last init, empty before it.
    public static string[] InitializedAdUnits { get; private set; } = new string[0];
    // Set only by a test's own call; then a rewarded video fails to show.
    public static bool FailToShow;

    static IronSource()
    {
        EnginePlayer.OnReset += () =>
        {
            bannerLoaded = BannerVisible = false;
            InterstitialsShown = RewardedVideosShown = 0;
            AdOnScreen = null;
            InitializedAdUnits = new string[0];
            FailToShow = false;
        };
    }

    public void init(string appKey, params string[] adUnits)
    {
        InitializedAdUnits = adUnits;
        Debug.Log("[IronSource] init " + appKey + " " + string.Join(",", adUnits));
        if (Array.IndexOf(adUnits, IronSourceAdUnits.REWARDED_VIDEO) >= 0) IronSourceEvents.RewardedVideoReady();
    }

    public void validateIntegration() { Debug.Log("[IronSource] integration valid (stand-in)"); }

    public void onApplicationPause(bool pause) { }

    public bool isRewardedVideoAvailable() { return true; }

    public bool isInterstitialReady() { return true; }

    public void loadInterstitial() { }

    public void showRewardedVideo()
    {
        if (FailToShow)
        {
            Debug.Log("[IronSource] rewarded video failed to show");
            IronSourceEvents.RewardedVideoShowFailed();
            return;
        }
        RewardedVideosShown++;
        AdOnScreen = "rewarded video";
        Debug.Log("[IronSource] rewarded video shown");
        IronSourceEvents.PlayRewardedVideo(AdFrames);
    }

    public void showInterstitial()
    {
        InterstitialsShown++;
        AdOnScreen = "interstitial";
        Debug.Log("[IronSource] interstitial shown");
        IronSourceEvents.PlayInterstitial(AdFrames);
    }

    // The banner loads over a frame and shows once displayBanner is called.
    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position) { IronSourceEvents.LoadBanner(() => bannerLoaded = true); }

    public void displayBanner() { if (bannerLoaded) BannerVisible = true; }

    public void hideBanner() { BannerVisible = false; }
}

// The SDK's events, raised on the main thread from a hidden object's Update.
public class IronSourceEvents : MonoBehaviour
{
    public static event Action onRewardedVideoAdOpenedEvent, onRewardedVideoAdClosedEvent, onRewardedVideoAdStartedEvent, onRewardedVideoAdEndedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent, onInterstitialAdClickedEvent, onInterstitialAdOpenedEvent, onInterstitialAdClosedEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent, onInterstitialAdShowFailedEvent;
    public static event Action onBannerAdLoadedEvent, onBannerAdClickedEvent, onBannerAdScreenPresentedEvent, onBannerAdScreenDismissedEvent, onBannerAdLeftApplicationEvent;
    public static event Action<IronSourceError> onBannerAdLoadFailedEvent;

    static IronSourceEvents driver;
    static readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

    // A reset is a fresh start of the app: nothing pending and nobody subscribed.
    static IronSourceEvents()
    {
        EnginePlayer.OnReset += () =>
        {
            pending.Clear();
            onRewardedVideoAdOpenedEvent = onRewardedVideoAdClosedEvent = onRewardedVideoAdStartedEvent = onRewardedVideoAdEndedEvent = null;
            onRewardedVideoAvailabilityChangedEvent = null;
            onRewardedVideoAdRewardedEvent = null;
            onRewardedVideoAdShowFailedEvent = onInterstitialAdLoadFailedEvent = onInterstitialAdShowFailedEvent = onBannerAdLoadFailedEvent = null;
            onInterstitialAdShowSucceededEvent = onInterstitialAdClickedEvent = onInterstitialAdOpenedEvent = onInterstitialAdClosedEvent = null;
            onBannerAdLoadedEvent = onBannerAdClickedEvent = onBannerAdScreenPresentedEvent = onBannerAdScreenDismissedEvent = onBannerAdLeftApplicationEvent = null;
        };
    }

    internal static void RewardedVideoReady() { Later(1, () => Raise(onRewardedVideoAvailabilityChangedEvent, true)); }

    // Opened and started next frame; ended and rewarded after the ad's frames; closed the frame after.
    internal static void PlayRewardedVideo(int frames)
    {
        Later(1, () => { Raise(onRewardedVideoAdOpenedEvent); Raise(onRewardedVideoAdStartedEvent); });
        Later(frames, () => { Raise(onRewardedVideoAdEndedEvent); Raise(onRewardedVideoAdRewardedEvent, new IronSourcePlacement("DefaultRewardedVideo")); });
        Later(frames + 1, () => { IronSource.AdOnScreen = null; Raise(onRewardedVideoAdClosedEvent); });
    }

    internal static void RewardedVideoShowFailed() { Later(1, () => Raise(onRewardedVideoAdShowFailedEvent, new IronSourceError())); }

    internal static void PlayInterstitial(int frames)
    {
        Later(1, () => { Raise(onInterstitialAdOpenedEvent); Raise(onInterstitialAdShowSucceededEvent); });
        Later(frames, () => { IronSource.AdOnScreen = null; Raise(onInterstitialAdClosedEvent); });
    }

    internal static void LoadBanner(Action loaded) { Later(1, () => { loaded(); Raise(onBannerAdLoadedEvent); }); }

    // Runs the action in the frame that comes the given number of frames from now.
    static void Later(int frames, Action action)
    {
        if (driver == null)
        {
            var go = new GameObject("IronSourceEvents");
            DontDestroyOnLoad(go);
            driver = go.AddComponent<IronSourceEvents>();
        }
        pending.Add(new KeyValuePair<int, Action>(Time.frameCount + frames, action));
    }

    static void Raise(Action e) { if (e != null) e(); }

    static void Raise<T>(Action<T> e, T value) { if (e != null) e(value); }

    void Update()
    {
        foreach (var p in pending.ToArray())
        {
            if (p.Key > Time.frameCount) continue;
            pending.Remove(p);
            p.Value();
        }
    }
}
