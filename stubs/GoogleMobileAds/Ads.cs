// Stand-in for the mobile ad plugin's classes that the game uses: no ads are served; showing one prints a line naming its ad unit,
// and a shown video must be loaded again.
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
        public event EventHandler<EventArgs> OnAdClosed;
        public void LoadAd(AdRequest request, string adUnitId) { this.adUnitId = adUnitId; }
        public bool IsLoaded() => adUnitId != null;

        // A shown video is used up, and the stand-in's closes at once.
        public void Show()
        {
            MonoBehaviour.print("Ad: video " + adUnitId + " shown");
            adUnitId = null;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class CustomNativeEventArgs : EventArgs { }
    public class AdFailedToLoadEventArgs : EventArgs { }
}
