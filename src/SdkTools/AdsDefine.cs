/*
 * Holds the ad slot ids: the three reward slots that AdsManager loads at startup, and the
 * interstitial and banner slots that TestAds loads and shows.
 */
namespace SdkTools
{
    public class AdsDefine
    {
        public struct SlotIdDefine
        {
            public const string rewardId1 = "21555";
            public const string rewardId2 = "21556";
            public const string rewardId3 = "21601";
            public const string interstitialId1 = "21602";
            public const string bannerId1 = "21603";
        }
    }
}
