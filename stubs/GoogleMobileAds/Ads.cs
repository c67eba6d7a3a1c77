// Stand-in for the mobile ad plugin's classes that the game uses: no ads are served; showing one prints a line naming its ad unit.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class BannerView
    {
        readonly string adUnitId;
        bool loaded;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { loaded = true; }
        public void Show() { if (loaded) MonoBehaviour.print("Ad: banner " + adUnitId + " shown"); }
    }

    public class RewardBasedVideoAd
    {
        string adUnitId;
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public void LoadAd(AdRequest request, string adUnitId) { this.adUnitId = adUnitId; }
        public bool IsLoaded() => adUnitId != null;
        public void Show() => MonoBehaviour.print("Ad: video " + adUnitId + " shown");
    }

    public class CustomNativeEventArgs : EventArgs { }
    public class AdFailedToLoadEventArgs : EventArgs { }
}
