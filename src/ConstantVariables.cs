/// <summary>
/// The ad networks that an AdSequence can list, and the AdMob banner sizes.
/// </summary>
public class ConstantVariables
{
    public enum AdNetwork { ADMOBINTERSTITIAL, ADMOBREWARDEDVIDEO, SABLOINTERSTITIAL, UnityVideo, UnityRewardedVideo, FBInterstitial, FBRewardedVideo }

    public enum BannerSize { Banner, IABBanner, Leaderboard, MediumRectangle, SmartBanner }
}
