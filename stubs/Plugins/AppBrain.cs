// Stand-in for the AppLift AppBrain ad SDK: no ad is served; the calls are printed as device events.
using UnityEngine;

namespace AppLift
{
    public static class AppBrain
    {
        public static void Init() { Player.Print("appbrain init"); }
        public static AppBrainAds GetAds() => new AppBrainAds();
    }

    public sealed class AppBrainAds
    {
        public void ShowInterstitial(bool exitInterstitial) { Player.Print(exitInterstitial ? "appbrain exit interstitial" : "appbrain interstitial"); }
    }
}
