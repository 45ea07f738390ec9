// Stand-in for the Vungle ad service (not rebuilt): an ad is there once init was called, and
// playing one finishes it at once.
using System;

public class AdFinishedEventArgs
{
    public bool IsCompletedView { get; set; }
}

public static class Vungle
{
    public static bool initialized, paused;

    /// <summary>Set by a test to have the next views skipped instead of watched.</summary>
    public static bool skipViews;

    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

    public static void init(string androidAppId, string iosAppId, string windowsAppId) => initialized = true;

    public static bool isAdvertAvailable() => initialized;

    public static void playAd(bool incentivized, string user, int orientation) =>
        onAdFinishedEvent?.Invoke(new AdFinishedEventArgs { IsCompletedView = !skipViews });

    public static void onPause() => paused = true;

    public static void onResume() => paused = false;
}
