/*
 * Wraps an ad SDK behind a lazily created singleton that shows rewarded, interstitial and banner
 * ads on one named GameObject. Init must run first: it creates the play-count table, attaches the
 * ad components, initializes the SDK, hooks the SDK callbacks and, after a delay, preloads three
 * reward slots. Until m_IsInit is set, the load, show and close methods return without doing
 * anything. SDK callbacks are logged, and reward results and interstitial closes are passed to the
 * game as MsgDispatcher messages. Each successful show adds one to that slot's count in
 * adsPlayCountDic.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SdkTools
{
    public class AdsManager
    {
        /// <summary>
        /// Because the field is readonly, only the constructor can replace this empty default, and
        /// it does so on every construction.
        /// </summary>
        private readonly string pubId = string.Empty;
        private const string adsObjName = "AdsObject";
        private const string pubKey = "YOUR_PUB_KEY";
        /// <summary>
        /// Set at the end of Init and never cleared, so Init runs its body once per process.
        /// </summary>
        private bool m_IsInit;
        private static AdsManager m_Instance;
        /// <summary>
        /// Stays null until Init runs, so before then the count helpers below return 0 and store
        /// nothing.
        /// </summary>
        private Dictionary<string, int> adsPlayCountDic;
        private GameObject m_AdsGameObject;

        public AdsManager()
        {
            pubId = "YOUR_PUB_ID";
        }

        /// <summary>
        /// The first access reuses a scene object with the ads name if one exists; otherwise it
        /// creates one and keeps it across scene loads. SDK calls identify the ads receiver by that
        /// same name.
        /// </summary>
        public static AdsManager Instance
        {
            get
            {
                if(null == m_Instance)
                {
                    GameObject adsObj = GameObject.Find(adsObjName);
                    if(null == adsObj)
                    {
                        adsObj = new GameObject(adsObjName);
                        GameObject.DontDestroyOnLoad(adsObj);
                    }
                    m_Instance = new AdsManager();
                    m_Instance.m_AdsGameObject = adsObj;
                }
                return m_Instance;
            }
        }

        private static void AddAdsComponent(GameObject go)
        {
            if(null != go)
            {
                go.GetOrAddComponent<VXRewardAdsClient_iOS>();
                go.GetOrAddComponent<VXInterstitialAdsClient_iOS>();
                go.GetOrAddComponent<VXBannerAdsClient_iOS>();

                go.GetOrAddComponent<RewardAd>();
                go.GetOrAddComponent<InterstitialAd>();
                go.GetOrAddComponent<BannerAd>();

                go.GetOrAddComponent<TalkingDataBehaviour>();
            }
        }

        /// <summary>
        /// WaitForSeconds runs on scaled time, so with Time.timeScale at 0 the preload never
        /// begins.
        /// </summary>
        IEnumerator DelayLoadAds()
        {
            yield return new WaitForSeconds(3);
            LoadRewardAds(AdsDefine.SlotIdDefine.rewardId3);
            LoadRewardAds(AdsDefine.SlotIdDefine.rewardId1);
            LoadRewardAds(AdsDefine.SlotIdDefine.rewardId2);
        }

        /// <summary>
        /// The order matters: the flag is set before the coroutine starts, because LoadRewardAds
        /// returns early while m_IsInit is false. The coroutine runs on GlobalMono because this
        /// class is not a MonoBehaviour.
        /// </summary>
        public void Init()
        {
            if(m_IsInit)
            {
                return;
            }

            this.adsPlayCountDic = new Dictionary<string, int>();

            ReporterManager.Instance.InitReporter();

            AddAdsComponent(m_AdsGameObject);

            InitAds();

            m_IsInit = true;

            GlobalMono.Instance.StartCoroutine(DelayLoadAds());
        }

        public void InitAds()
        {
			// The SDK result is only logged; the handlers below are attached and Init sets the
			// flag whatever it returns.
			bool result = VXAds.InitializeSDK(adsObjName, pubId, pubKey, string.Empty, string.Empty);

			VXRewardsAds.onLoadSuccessHandler += rewardAdOnLoadSuccess;
			VXRewardsAds.onLoadErrorHandler += rewardAdOnLoadError;
			VXRewardsAds.onShowHandler += rewardAdOnShowStart;
			VXRewardsAds.onCloseHandler += rewardAdOnShowFinish;
			VXRewardsAds.onShowErrorHandler += rewardAdOnShowError;

			VXInterstitialAds.onLoadSuccessHandler += interAdOnLoadSuccess;
			VXInterstitialAds.onLoadErrorHandler += interAdOnLoadError;
			VXInterstitialAds.onCloseHandler += interAdOnClose;
			VXInterstitialAds.onClickedHandler += interAdOnClicked;

			VXBannerAds.onLoadSuccessHandler += bannerAdOnLoadSuccess;
			VXBannerAds.onLoadErrorHandler += bannerAdOnLoadError;
			VXBannerAds.onClickedHandler += bannerAdOnClicked;
			VXBannerAds.onCloseHandler += bannerAdOnClose;
            Log("Ads Init -> " + result);
        }

        public void ShowBannerAds(string bannerId, int positon)
        {
            if(!m_IsInit)
            {
                return;
            }
            // The position value goes to the SDK unchanged.
            VXBannerAds.ShowAd(adsObjName, bannerId, positon);
        }

        public void CloseBannerAds(string bannerId)
        {
            if(!m_IsInit)
            {
                return;
            }
            VXBannerAds.DestroyAd(adsObjName, bannerId);
        }

        public void LoadRewardAds(string slotId)
        {
            if(!m_IsInit)
            {
                return;
            }
            // A load is requested only when the slot is not already ready, so repeated calls do
            // not reload a filled slot.
            if(!VXRewardsAds.IsAdReady(adsObjName, slotId))
            {
                VXRewardsAds.LoadRewardAd(adsObjName, slotId);
            }
        }

        public bool IsRewardReady(string slotId)
        {
            return VXRewardsAds.IsAdReady(adsObjName, slotId);
        }

        /// <summary>
        /// Does nothing when the slot is not ready, and counts a play only when a show is actually
        /// requested.
        /// </summary>
        public void ShowRewardAds(string slotId)
        {
            if(!m_IsInit)
            {
                return;
            }
            if(VXRewardsAds.IsAdReady(adsObjName, slotId))
            {
                VXRewardsAds.PlayRewardAd(adsObjName, slotId);
                AddUpAdsCount(slotId);
            }
        }

        public void LoadInterstitialAds(string insertId)
        {
            if(!m_IsInit)
            {
                return;
            }
            if(!VXInterstitialAds.IsAdReady(adsObjName, insertId))
            {
                VXInterstitialAds.LoadAd(adsObjName, insertId);
            }
        }

        public bool IsInterstitialReady(string insertId)
        {
            return VXInterstitialAds.IsAdReady(adsObjName, insertId);
        }

        public void ShowInterstitialAds(string insertId)
        {
            if(!m_IsInit)
            {
                return;
            }
            // When the ad is not ready, this call only starts a load, so the caller must call
            // again later to show it.
            if(VXInterstitialAds.IsAdReady(adsObjName, insertId))
            {
                VXInterstitialAds.ShowAd(adsObjName, insertId);
                AddUpAdsCount(insertId);
            }
            else
            {
                LoadInterstitialAds(insertId);            
            }
        }

        private void rewardAdOnLoadSuccess(string slotId)
        {
            Log("reward ad on load success , slotid: " + slotId);
        }

        private void rewardAdOnLoadError(string slotId, string error)
        {
            Log("reward ad on load error, slotid: " + slotId + " ,error: " + error);
        }

        private void rewardAdOnShowStart(string slotId)
        {
            Log("reward ad on show start , slotid: " + slotId);
        }

        /// <summary>
        /// The reward result leaves through two messages: Ads_RewardShowFinish is handled by
        /// rewardReurnShowFinsh, which resends the same slotId and isReward payload as
        /// Ads_RewardShowPlay.
        /// </summary>
        private void rewardAdOnShowFinish(string slotId, bool isReward)
        {
            Log("reward ad on show finish , slotid: " + slotId + " ,isReward: " + isReward);


            MsgDispatcher.AddEventListener("Ads_RewardShowFinish", rewardReurnShowFinsh);
            MsgDispatcher.SendMessage("Ads_RewardShowFinish", new object[] { slotId, isReward });
        }

        private void rewardReurnShowFinsh(object[] parms)
        {
            if (parms.Length > 0)
            {
                string slotId = parms[0] as string;
                // The payload entry is a boxed bool from rewardAdOnShowFinish, so the conversion
                // yields that same value.
                bool isReward = System.Convert.ToBoolean(parms[1]);
                MsgDispatcher.SendMessage("Ads_RewardShowPlay", new object[] { slotId, isReward });
            }
        }

        private void rewardAdOnShowError(string slotId, string error)
        {
            Log("reward ad on show error, slotid: " + slotId + " ,error: " + error);
        }

        private void interAdOnLoadSuccess(string slotId)
        {
            Log("interstitial ad on laod success, slotId:" + slotId);
        }

        private void interAdOnLoadError(string slotId, string error)
        {
            Log("interstitial ad on laod error, slotId:" + slotId + " ,error: " + error);
        }

        /// <summary>
        /// The game is told about the close first, then the same slot is reloaded so a later show
        /// can find it ready.
        /// </summary>
        private void interAdOnClose(string slotId)
        {
            Log("interstitial ad on close, slotId:" + slotId);

            MsgDispatcher.SendMessage("Ads_InterOnClose", new object[] { slotId });

            LoadInterstitialAds(slotId);
        }

        private void interAdOnClicked(string slotId)
        {
            Log("interstitial ad on clicked, slotId:" + slotId);
        }

        private void bannerAdOnLoadSuccess(string slotId)
        {
            Log("interstitial ad on laod success, slotId:" + slotId);
        }

        private void bannerAdOnLoadError(string slotId, string error)
        {
            Log("interstitial ad on laod error, slotId:" + slotId + " ,error: " + error);
        }

        private void bannerAdOnClose(string slotId)
        {
            Log("interstitial ad on close, slotId:" + slotId);
        }

        private void bannerAdOnClicked(string slotId)
        {
            Log("interstitial ad on clicked, slotId:" + slotId);
        }

        /// <summary>
        /// Creates or adds to a slot's running count and returns the new total; for example, two
        /// calls with addNum 1 for one slot return 1 and then 2. A null or empty slot, or a table
        /// not yet created, returns 0 and stores nothing.
        /// </summary>
        private int AddAdsPlayNum(string slotId, int addNum)
        {
            int returnPlayNum = 0;
            if (null != this.adsPlayCountDic && !string.IsNullOrEmpty(slotId))
            {
                if (!this.adsPlayCountDic.ContainsKey(slotId))
                {
                    this.adsPlayCountDic[slotId] = addNum;
                }
                else
                {
                    this.adsPlayCountDic[slotId] += addNum;
                }
                returnPlayNum = this.adsPlayCountDic[slotId];
            }
            return returnPlayNum;
        }

        /// <summary>
        /// Reads a slot's count without changing it; unknown slots and a table not yet created both
        /// give 0.
        /// </summary>
        private int GetAdsPlayNum(string slotId)
        {
            int returnPlayNum = 0;
            if (null != this.adsPlayCountDic && this.adsPlayCountDic.ContainsKey(slotId))
            {
                returnPlayNum = this.adsPlayCountDic[slotId];
            }
            return returnPlayNum;
        }

        private void AddUpAdsCount(string slotId)
        {
            this.AddAdsPlayNum(slotId, 1);
        }

        /// <summary>
        /// Every message gets the same prefix so ad logs can be filtered in the Unity console.
        /// </summary>
        private void Log(string msg)
        {
            Debug.Log("UnityLog->" + msg);
        }
    }
}
