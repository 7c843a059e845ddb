// Stand-ins for the ad SDKs (Unity Ads, Vungle, Google Mobile Ads): no ad network is reachable here, so no
// ad is ever ready or delivered; calls are logged and answer "not ready" / "failed".
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId) { SdkStandIns.Log("Unity Ads " + placementId + ": not ready"); return false; }

        public static void Show(string placementId, ShowOptions options)
        {
            SdkStandIns.Log("Unity Ads " + placementId + ": show failed, no ad");
            options?.resultCallback?.Invoke(ShowResult.Failed);
        }
    }
}

public class AdFinishedEventArgs { public bool IsCompletedView; }

public static class Vungle
{
    // Raised when a shown ad closes; no ad is ever shown here.
    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;
    static Vungle() { SdkStandIns.OnReset(() => onAdFinishedEvent = null); }

    public static void init(string androidAppId, string iosAppId, string windowsAppId) { SdkStandIns.Log("Vungle init " + androidAppId); }
    public static bool isAdvertAvailable() { SdkStandIns.Log("Vungle: no ad available"); return false; }
    public static void playAdWithOptions(Dictionary<string, object> options) { SdkStandIns.Log("Vungle: no ad to play"); }
    public static void onPause() { SdkStandIns.Log("Vungle paused"); }
    public static void onResume() { SdkStandIns.Log("Vungle resumed"); }
}

// The game imports this namespace but calls nothing in it.
namespace GoogleMobileAds.Api
{
    internal static class NothingUsed { }
}
