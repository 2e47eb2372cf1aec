// Stand-in for the ad network's SDK: slots become ready when loaded and are used up when shown; each
// call prints one "[Ads] ..." line. No ad is fetched or shown.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class VXAds
{
    public static bool InitializeSDK(string objName, string pubId, string pubKey, string a, string b)
    {
        Console.WriteLine("[Ads] InitializeSDK(" + objName + ")");
        return true;
    }

    /// <summary>For tests: no slot of any kind ready and no handler attached.</summary>
    public static void Reset()
    {
        VXRewardsAds.Reset();
        VXInterstitialAds.Reset();
        VXBannerAds.onLoadSuccessHandler = null;
        VXBannerAds.onLoadErrorHandler = null;
        VXBannerAds.onClickedHandler = null;
        VXBannerAds.onCloseHandler = null;
    }
}

public static class VXRewardsAds
{
    static readonly HashSet<string> ready = new HashSet<string>();

    /// <summary>When set, the viewer closes a reward ad before its end and earns no reward.</summary>
    public static bool ViewerClosesEarly;

    public static Action<string> onLoadSuccessHandler;
    public static Action<string, string> onLoadErrorHandler;
    public static Action<string> onShowHandler;
    public static Action<string, bool> onCloseHandler;
    public static Action<string, string> onShowErrorHandler;

    internal static void Reset()
    {
        ready.Clear();
        ViewerClosesEarly = false;
        onLoadSuccessHandler = null;
        onLoadErrorHandler = null;
        onShowHandler = null;
        onCloseHandler = null;
        onShowErrorHandler = null;
    }

    public static bool IsAdReady(string objName, string slotId) { return ready.Contains(slotId); }

    /// <summary>
    /// The slot turns ready and onLoadSuccessHandler runs before this call returns, and
    /// onLoadErrorHandler is never raised here, whereas a load that goes over the network finishes
    /// later and can fail.
    /// </summary>
    public static void LoadRewardAd(string objName, string slotId)
    {
        Console.WriteLine("[Ads] LoadRewardAd(" + slotId + ")");
        ready.Add(slotId);
        onLoadSuccessHandler?.Invoke(slotId);
    }

    public static void PlayRewardAd(string objName, string slotId)
    {
        Console.WriteLine("[Ads] PlayRewardAd(" + slotId + ")");
        if (!ready.Remove(slotId))
        {
            onShowErrorHandler?.Invoke(slotId, "not ready");
            return;
        }
        onShowHandler?.Invoke(slotId);
        // Show and close both happen inside this one call. The close handler's flag is true,
        // meaning a reward is earned, unless ViewerClosesEarly is set.
        onCloseHandler?.Invoke(slotId, !ViewerClosesEarly);
    }
}

public static class VXInterstitialAds
{
    static readonly HashSet<string> ready = new HashSet<string>();

    public static Action<string> onLoadSuccessHandler;
    public static Action<string, string> onLoadErrorHandler;
    public static Action<string> onCloseHandler;
    public static Action<string> onClickedHandler;

    internal static void Reset()
    {
        ready.Clear();
        onLoadSuccessHandler = null;
        onLoadErrorHandler = null;
        onCloseHandler = null;
        onClickedHandler = null;
    }

    public static bool IsAdReady(string objName, string slotId) { return ready.Contains(slotId); }

    public static void LoadAd(string objName, string slotId)
    {
        Console.WriteLine("[Ads] LoadInterstitialAd(" + slotId + ")");
        ready.Add(slotId);
        onLoadSuccessHandler?.Invoke(slotId);
    }

    public static void ShowAd(string objName, string slotId)
    {
        Console.WriteLine("[Ads] ShowInterstitialAd(" + slotId + ")");
        if (ready.Remove(slotId))
        {
            onCloseHandler?.Invoke(slotId);
        }
    }
}

public static class VXBannerAds
{
    public static Action<string> onLoadSuccessHandler;
    public static Action<string, string> onLoadErrorHandler;
    public static Action<string> onClickedHandler;
    public static Action<string> onCloseHandler;

    public static void ShowAd(string objName, string slotId, int position)
    {
        Console.WriteLine("[Ads] ShowBannerAd(" + slotId + ", " + position + ")");
        onLoadSuccessHandler?.Invoke(slotId);
    }

    public static void DestroyAd(string objName, string slotId)
    {
        Console.WriteLine("[Ads] DestroyBannerAd(" + slotId + ")");
        onCloseHandler?.Invoke(slotId);
    }
}

public class VXRewardAdsClient_iOS : MonoBehaviour { }
public class VXInterstitialAdsClient_iOS : MonoBehaviour { }
public class VXBannerAdsClient_iOS : MonoBehaviour { }
public class RewardAd : MonoBehaviour { }
public class InterstitialAd : MonoBehaviour { }
public class BannerAd : MonoBehaviour { }
