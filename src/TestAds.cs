/*
 * Wires optional test buttons to the ads manager. The manager is initialized in Awake, before
 * Start adds click listeners for each assigned button. Every click loads or shows one ad type for
 * a fixed slot id from SdkTools.AdsDefine.SlotIdDefine. Buttons left unassigned are skipped.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TestAds : MonoBehaviour
{
    public Button LoadRewardAdsBtn;
    public Button ShowRewardAdsBtn;
    public Button ShowBannerAds;
    public Button LoadInterstitialAdsBtn;
    public Button ShowInterstitialAdsBtn;

    private void Awake() {
        SdkTools.AdsManager.Instance.Init();
    }
    private void Start() {
        if (LoadRewardAdsBtn != null) {
            LoadRewardAdsBtn.onClick.AddListener(OnLoadRewardAdsClick);
        }
        if (ShowRewardAdsBtn != null) {
            ShowRewardAdsBtn.onClick.AddListener(OnShowRewardAdsClick);
        }
        if (ShowBannerAds != null) {
            ShowBannerAds.onClick.AddListener(OnShowBannerAdsClick);
        }
        if (LoadInterstitialAdsBtn != null) {
            LoadInterstitialAdsBtn.onClick.AddListener(OnLoadInterstitialAdsClick);
        }
        if (ShowInterstitialAdsBtn != null) {
            ShowInterstitialAdsBtn.onClick.AddListener(OnShowInterstitialAdsClick);
        }

    }

    private void OnLoadRewardAdsClick() {
        SdkTools.AdsManager.Instance.LoadRewardAds(SdkTools.AdsDefine.SlotIdDefine.rewardId1);
    }
    private void OnShowRewardAdsClick() {
        SdkTools.AdsManager.Instance.ShowRewardAds(SdkTools.AdsDefine.SlotIdDefine.rewardId1);
    }
    private void OnShowBannerAdsClick() {
        SdkTools.AdsManager.Instance.ShowBannerAds(SdkTools.AdsDefine.SlotIdDefine.bannerId1, 0);
    }
    private void OnLoadInterstitialAdsClick() {
        SdkTools.AdsManager.Instance.LoadInterstitialAds(SdkTools.AdsDefine.SlotIdDefine.interstitialId1);
    }
    private void OnShowInterstitialAdsClick() {
        SdkTools.AdsManager.Instance.ShowInterstitialAds(SdkTools.AdsDefine.SlotIdDefine.interstitialId1);
    }
}
