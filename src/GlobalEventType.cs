/// <summary>
/// String constants naming ad events (reward shown, reward finished, interstitial closed, banner
/// closed), used as event keys.
/// </summary>
public class GlobalEventType
{
    public const string Ads_RewardShowFinish = "Ads_RewardShowFinish";
    public const string Ads_InterOnClose = "Ads_InterOnClose";
    public const string Ads_BannerOnClose = "Ads_BannerOnClose";
    public const string Ads_RewardShowPlay = "Ads_RewardShowPlay";
}
