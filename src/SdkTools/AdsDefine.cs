/*
 * Holds the reward ad slot ids that AdsManager loads at startup.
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
        }
    }
}
