/*
 * Checks how AdsManager hands ad results to MsgDispatcher listeners. A watched reward reaches a
 * listener that was added twice only once. Closing an interstitial passes its slot id on and
 * leaves that slot ready again. Each test starts from a fresh world with the manager initialised.
 */
using System.Collections.Generic;
using SdkTools;
using UnityEngine;
using Xunit;

public class AdsTests
{
    readonly List<string> played = new List<string>();

    /// <summary>
    /// Joins slot id and second argument into one entry, so a second delivery would show as a
    /// second string in played.
    /// </summary>
    void OnPlay(object[] parms) { played.Add(parms[0] + " " + parms[1]); }

    static void Start()
    {
        World.Fresh();
        AdsManager.Instance.Init();
    }

    [Fact]
    public void AWatchedRewardReachesAListenerOnceEvenWhenRegisteredTwice()
    {
        Start();
        // Lets 3.1 s of game time pass first, as the launch test does before it finds a reward
        // slot ready.
        Engine.Run(3.1f);
        MsgDispatcher.AddEventListener(GlobalEventType.Ads_RewardShowPlay, OnPlay);
        MsgDispatcher.AddEventListener(GlobalEventType.Ads_RewardShowPlay, OnPlay);
        AdsManager.Instance.ShowRewardAds("21555");
        Assert.Equal(new[] { "21555 True" }, played);
    }

    [Fact]
    public void AnInterstitialCloseIsPassedOnAndTheSlotLoadedAgain()
    {
        Start();
        var closed = new List<object>();
        MsgDispatcher.AddEventListener(GlobalEventType.Ads_InterOnClose, p => closed.Add(p[0]));
        AdsManager.Instance.LoadInterstitialAds(AdsDefine.SlotIdDefine.interstitialId1);
        AdsManager.Instance.ShowInterstitialAds(AdsDefine.SlotIdDefine.interstitialId1);
        Assert.Equal(new object[] { AdsDefine.SlotIdDefine.interstitialId1 }, closed);
        Assert.True(AdsManager.Instance.IsInterstitialReady(AdsDefine.SlotIdDefine.interstitialId1));
    }
}
