// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): a plain stand-in. A load fills at once,
// an interstitial or video is shown once and then needs a new load, and a rewarded video tells
// that it was watched to the end and then that it closed. Each step is logged.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Debug.Log("AdMob: initialized " + appId);
    }

    public class AdSize
    {
        readonly string name;

        AdSize(string name) { this.name = name; }

        public static readonly AdSize Banner = new AdSize("Banner"), IABBanner = new AdSize("IABBanner"),
            Leaderboard = new AdSize("Leaderboard"), MediumRectangle = new AdSize("MediumRectangle"), SmartBanner = new AdSize("SmartBanner");

        public override string ToString() => name;
    }

    public enum AdPosition { Top, Bottom }

    public class BannerView
    {
        readonly string adUnitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            Debug.Log($"AdMob: banner {adUnitId} {adSize} at {position} loaded");
        }

        public void Show() => Debug.Log("AdMob: banner shown " + adUnitId);
        public void Hide() => Debug.Log("AdMob: banner hidden " + adUnitId);
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd()
        {
            loaded = true;
            Debug.Log("AdMob: interstitial loaded " + adUnitId);
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("AdMob: interstitial shown " + adUnitId);
        }
    }

    public class RewardBasedVideoAd
    {
        string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdRewarded, OnAdClosed;

        public void LoadAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
            loaded = true;
            Debug.Log("AdMob: rewarded video loaded " + adUnitId);
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("AdMob: rewarded video watched " + adUnitId);
            OnAdRewarded?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
