/*
 * Holds one Audience Network interstitial: RequestInterstitial replaces any earlier ad with a new
 * one and loads it, and ShowInterstitial shows it once it is loaded.
 */
using UnityEngine;
using AudienceNetwork;

public class FBInterstitialAd : MonoBehaviour
{
    InterstitialAd interstitialAd;

    public void RequestInterstitial(string placementId)
    {
        interstitialAd = new InterstitialAd(placementId);
        interstitialAd.LoadAd();
    }

    /// <summary>
    /// False when nothing is loaded.
    /// </summary>
    public bool ShowInterstitial()
    {
        return interstitialAd != null && interstitialAd.IsValid() && interstitialAd.Show();
    }
}
