using UnityEngine;
using AudienceNetwork;

public class FBRewardedVideoAd : MonoBehaviour
{
    RewardedVideoAd rewardedVideoAd;

    /// <summary>
    /// A video watched to the end grants the reward.
    /// </summary>
    public void RequestRewardedVideo(string placementId)
    {
        rewardedVideoAd = new RewardedVideoAd(placementId);
        rewardedVideoAd.RewardedVideoAdComplete = () => ZalrefenSdk.Instance.rewardedCompletedSuccessfulyGiveReward();
        rewardedVideoAd.LoadAd();
    }

    /// <summary>
    /// False when nothing is loaded.
    /// </summary>
    public bool ShowRewardedVideo()
    {
        return rewardedVideoAd != null && rewardedVideoAd.IsValid() && rewardedVideoAd.Show();
    }
}
