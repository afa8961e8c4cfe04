using GoogleMobileAds.Api;

/// <summary>
/// Holds the AdMob banner, interstitial and rewarded video. A rewarded video watched to the end
/// grants the reward, and a closed one is loaded again.
/// </summary>
public class AdMob
{
    public BannerView bannerView;
    public RewardBasedVideoAd rewardBasedVideo = new RewardBasedVideoAd();
    InterstitialAd interstitial;
    string rewardedID;

    public void RequestBanner(string adUnitId, AdSize adSize, AdPosition position)
    {
        bannerView = new BannerView(adUnitId, adSize, position);
    }

    public void ShowAdmobBanner()
    {
        bannerView.Show();
    }

    public void HideAdmobBanner()
    {
        bannerView.Hide();
    }

    public void RequestInterstitial(string adUnitId)
    {
        interstitial = new InterstitialAd(adUnitId);
        interstitial.LoadAd();
    }

    /// <summary>
    /// False when nothing is loaded.
    /// </summary>
    public bool ShowInterstitial()
    {
        if (interstitial == null || !interstitial.IsLoaded())
            return false;
        interstitial.Show();
        return true;
    }

    public void InitRewardBasedVideo(string adUnitId)
    {
        rewardedID = adUnitId;
        rewardBasedVideo.OnAdRewarded += (sender, args) => ZalrefenSdk.Instance.rewardedCompletedSuccessfulyGiveReward();
        rewardBasedVideo.OnAdClosed += (sender, args) => rewardBasedVideo.LoadAd(rewardedID);
        rewardBasedVideo.LoadAd(adUnitId);
    }
}
