// Stand-in for Facebook Audience Network (AudienceNetwork): a plain stand-in. A load fills at
// once, an ad is shown once and then needs a new load, and a rewarded video tells that it was
// watched to the end. Each step is logged.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public class InterstitialAd
    {
        readonly string placementId;
        bool loaded;

        public InterstitialAd(string placementId) { this.placementId = placementId; }

        public void LoadAd()
        {
            loaded = true;
            Debug.Log("Audience Network: interstitial loaded " + placementId);
        }

        public bool IsValid() => loaded;

        public bool Show()
        {
            if (!loaded) return false;
            loaded = false;
            Debug.Log("Audience Network: interstitial shown " + placementId);
            return true;
        }
    }

    public class RewardedVideoAd
    {
        readonly string placementId;
        bool loaded;

        public Action RewardedVideoAdComplete;

        public RewardedVideoAd(string placementId) { this.placementId = placementId; }

        public void LoadAd()
        {
            loaded = true;
            Debug.Log("Audience Network: rewarded video loaded " + placementId);
        }

        public bool IsValid() => loaded;

        public bool Show()
        {
            if (!loaded) return false;
            loaded = false;
            Debug.Log("Audience Network: rewarded video watched " + placementId);
            RewardedVideoAdComplete?.Invoke();
            return true;
        }
    }
}
