/*
 * Runs the in-round HUD and, once the round ends, builds the results screen. It ranks the player
 * against the remaining Leader objects, turns kills, placing and weapon count into experience and
 * coins, and slides in the result panel. The player then either takes the normal payout through
 * NextGameClcik or watches a rewarded ad. The ad result arrives through the "Ads_RewardShowPlay"
 * message and pays three times as much. Both paths write experience to PlayerPrefs for
 * GradeControl.AddGrade and add coins directly, while the static instance and strings let other
 * scripts show kill banners during play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class InGame : MonoBehaviour
{
    /// <summary>
    /// The first InGame to wake becomes the instance that GradeControl and other scripts call.
    /// </summary>
    public static InGame instance;

    private MyScriptsSaveData data;

    public Text killText;

    public Image goldPrb;

    //金币面板
    public GameObject goldPanel;

    //游戏结束界面
    public GameObject GameOverPanel;

    /// <summary>
    /// Count of finished end-of-round animations; GradeControl adds one when its experience
    /// animation ends.
    /// </summary>
    public int IsAniOver;
    private bool IsAniOverBool;
    //升级界面
    public GameObject gradePanel;
    public Button nextBtn;
    public Button powerfulBtn;

    public Text hintText;

    public GameObject KillGame;
    public GameObject victoryGame;
    public GameObject loserGame;

    public Text awardKillText;
    public Text awardKillNum;

    public Text awardRankingText;
    public Text awardRankingNum;

    public GameObject awardRestGame;
    public Text awardRestText;
    public Text awardRestNum;

    public Text GoldKillText;
    public Text GoldRankText;

    public Text powerfulText;

    /// <summary>
    /// Player's placing, 1 for first, set by ComputerRanking; it indexes rankStr, so it must lie
    /// between 1 and 14.
    /// </summary>
    private int RankingNum;

    public static string HintStr;
    public static string KillHitStr;
    public static string KillHitStr1;
    public Text hintTipText;
    private string[] TipStr;

    public GameObject killImg;
    //连杀提示
    public GameObject killHint;
    //独孤求败提示
    public GameObject theKillImg;
    public Text theKillText;
    public Text weaponText;

    public CenterPos center;
    private string[] rankStr;
    private string[] KillStr;

    public GameObject Indicator;

    public List<Sprite> DefeatSprites = new List<Sprite>();

    //ui的上的
    public List<Sprite> sprites = new List<Sprite>();
    //经验值  金币
    private int GradeNum;
    private int GoldNum;

    //是升级界面
    public bool isGradeHint;
    public bool powerpul;
    /// <summary>
    /// Set once a reward ad succeeds; later ad messages are then ignored, so the triple payout is
    /// made once.
    /// </summary>
    private bool ispowerful;
    void Awake()
    {
        if (instance == null)
            instance = this;
        // Static strings survive a scene reload, so they are cleared for each new round.
        HintStr = string.Empty;
        KillHitStr = string.Empty;
        GradeNum = 0;
        GoldNum = 0;
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        killText.text = center.KillNum.ToString();
        InGameControl();
    }

    //初始化
    void Init()
    {
        // Needs a GameObject named "Player" whose first child carries CenterPos; its KillNum and
        // KinfeNum drive both the HUD and the payout.
        center = GameObject.Find("Player").transform.GetChild(0).GetComponent<CenterPos>();
        rankStr= new[] { "No.1", "No.2", "No.3", "No.4", "No.5", "No.6", "No.7", "No.8","No.9","No.10","No.11","No.12" ,"No.13" ,"No.14" };
        KillStr = new[] { "Double kill", "Triple kill", "Quadra kill", "Penta kill", "Killing Spring", "Unstoppable", "Dominating", "GodLike", "Legendary" };
        TipStr = new string[]
        {
            "Tips：New users can log in the next day to receive great fireworks",
            "Tips：Boost your level and you'll be get amazing rewards",
            "Tips：Lift the level to unlock more fun props",
            "Tips：Proper defense can be effective against powerful opponents",
            "Tips：Want to be stronger? Please click the 'Boost' button"
        };
        data = MyScriptsSaveData.GetManagerVars();
        Indicator.SetActive(true);
        // Registered here and removed after a successful payout or in OnDestroy.
        MsgDispatcher.AddEventListener("Ads_RewardShowPlay", OnPowerfulDispose);

        SdkTools.ReporterManager.Instance.TrackEvent("Game_Show", "", "");

        AdsInint();

        int num = Random.Range(0, TipStr.Length);
        hintTipText.text = TipStr[num];
	}

    private void InGameControl()
    {
        // The second condition makes this block run once, because the block activates
        // GameOverPanel below.
        if (GameManager.instance.IsGameOver && GameOverPanel.activeSelf == false)
        {
            SoundController.Instance.PlayMusic("Result");
            goldPanel.SetActive(true);
            gradePanel.SetActive(true);
            AdsGameTime();


            int num = 0;
            int ranking = 0;
            int RestNum = 0;

            int goldNum = 0;
            int goldRank = 0;

            //计算排名
            ComputerRanking();
            hintText.text = HintStr;

           


            //击杀
            if (center.KillNum >= 2 && center.KillNum <=4)
            {
                num = 2;
            }
            else if (center.KillNum > 4 && center.KillNum <=6)
            {
                num = 4;
            }
            else if (center.KillNum > 6)
            {
                num = 5;
            }
          
          //显示击杀
            if (num != 0)
            {
                KillGame.SetActive(true);
                awardKillText.text = center.KillNum + string.Empty;
                awardKillNum.text = "+" + num;
            }

            //排名
            switch (RankingNum)
            {
                case 1:
                    ranking = 5;
                    goldRank = 30;
                    break;
                case 2:
                    ranking = 4;
                    goldRank = 20;
                    break;
                case 3:
                    ranking = 3;
                    goldRank = 10;
                    break;
                case 4:
                    ranking = 2;
                    goldRank = 5;
                    break;
                case 5:
                    ranking = 1;
                    goldRank = 5;
                    break;
                default:
                    ranking = 1;
                    break;
            }
        
          awardRankingText.text = rankStr[RankingNum-1];
            awardRankingNum.text = "+" + ranking;
            //如果开启喝水
            if (powerpul)
            {
                ranking += 2;
              powerfulText.gameObject.SetActive(true);
            }

            // The WeaponMaster bonus of 5 needs at least 100 KinfeNum and a kill bonus, since
            // KillGame is shown only when num is not 0.
            if (center.KinfeNum >= 100 && KillGame.activeSelf == true)
            {
                awardRestGame.SetActive(true);
                RestNum = 5;
                awardRestNum.text = "+" + RestNum;
                awardRestText.text = "WeaponMaster";
            }

            //金币
            if (center.KillNum > 1)
            {
                goldNum = center.KillNum * 5;
            }

            GoldKillText.text = goldNum + string.Empty;
            GoldRankText.text = goldRank + string.Empty;

            // Example: 5 kills in second place with 120 KinfeNum give num 4, ranking 4 and RestNum
            // 5, so 13 experience; coins are 25 + 20 = 45.
            GradeNum = num + ranking + RestNum;
            GoldNum = goldNum + goldRank;


            Indicator.SetActive(false);

            //动效
            GameOverPanel.SetActive(true);

            SdkTools.ReporterManager.Instance.TrackEvent("Finish_Show", "", "");
            SdkTools.ReporterManager.Instance.TrackEvent("Grade_Rank", PlayerPrefs.GetInt("Level").ToString(), RankingNum.ToString());
            SdkTools.ReporterManager.Instance.TrackEvent("Grade_Kill", PlayerPrefs.GetInt("Level").ToString(), center.KillNum.ToString());
            SdkTools.ReporterManager.Instance.TrackEvent("Grade_Weapon", PlayerPrefs.GetInt("Level").ToString(), GameManager.instance.kinfeTotleNum.ToString());
           var tween=GameOverPanel.transform.DOMove(new Vector3(Screen.width / 2, Screen.height / 2), 0.3f);
            // The triple button appears when the slide-in finishes, and the next button appears 2
            // s later.
            tween.OnComplete(() =>
            {
                powerfulBtn.gameObject.SetActive(true);
                StartCoroutine(DelayToInvoke.DelayToInvokeDo(() => {
                    nextBtn.gameObject.SetActive(true);
                 }, 2f));
            });

            ObjectManager.Instance.DestoryDic();
        }
        else
        {
            // During play the round ends once no Leader objects remain, and the results are built
            // on the next frame.
            Leader[] leader = FindObjectsOfType<Leader>();
            if (leader.Length <= 0)
            {
                GameManager.instance.IsGameOver = true;
            }
        }
    }
    //下一关
    public void NextGameClcik()
    {
        SdkTools.ReporterManager.Instance.TrackEvent("Finish_Normal_Click", "", "");
        ObjectManager.Instance.DestoryDic();

        //经验值叠加
        PlayerPrefs.SetInt("GradeNum", GradeNum);
        FindObjectOfType<GradeControl>().AddGrade();
        //金币叠加
        GoldContorll.instance.AddGold(GoldNum);

        // Both buttons are disabled so that the other payout cannot follow.
        nextBtn.interactable = false;
        powerfulBtn.interactable = false;
    }
    /// <summary>
    /// 三倍奖励
    /// </summary>
    public void OnPowerfulClick()
    {
        SdkTools.ReporterManager.Instance.TrackEvent("Finish_Further_Click", "", "");
        // Nothing is paid here; the payout happens only when the ad result message reaches
        // OnPowerfulDispose.
        SdkTools.AdsManager.Instance.ShowRewardAds(SdkTools.AdsDefine.SlotIdDefine.rewardId2);
        Debug.Log("播放");
    }
    /// <summary>
    /// Spawns num coin images at the next button, one every 0.1 s, each flying to the coin counter
    /// in 0.1 s, then reports through IsAniOverGame.
    /// </summary>
    IEnumerator GoldAddAni(int num)
    {
        for (int i = 0; i < num; i++)
        {
            GameObject game = Instantiate(goldPrb.gameObject, nextBtn.transform);
            game.transform.position = nextBtn.transform.position;
            var tween = game.GetComponent<Image>().rectTransform.DOMove(GoldContorll.instance.transform.position, 0.1f);
            tween.OnComplete(() =>
            {
                game.SetActive(false);
            });
            yield return new WaitForSeconds(0.1f);
        }
        IsAniOverBool = true;
        IsAniOverGame();
    }

    public void IsAniOverGame()
    {
            // A reload needs IsAniOver above 1 and no rank-up panel showing.
            if (IsAniOver>1 && !isGradeHint)
            {
                SceneManager.LoadScene(1);
            }
    }

    private void ComputerRanking()
    {
        // Placing is decided by KinfeNum, not by kills.
        Leader[] leader = FindObjectsOfType<Leader>();
       if(FindObjectOfType<PlayerControl>() != null)
       {
        //大数在前
        for (int i = 0; i < leader.Length; i++)
        {
            for (int j = leader.Length - 1; j > 0; j--)
            {
                if (leader[j].center.KinfeNum > leader[j - 1].center.KinfeNum)
                {
                    Leader temp = leader[j];
                    leader[j] = leader[j - 1];
                    leader[j - 1] = temp;
                }
            }
        }

        // Placing is one plus the index of the first leader the player strictly beats: with
        // leaders at 30, 20, 10 and the player at 25 that is index 1, so second place. A tie
        // counts as a loss.
        for (int i = 0; i < leader.Length; i++)
        {
            if (center.KinfeNum > leader[i].center.KinfeNum)
            {
                RankingNum = i + 1;
                break;
            }
        }
        if (leader.Length == 0)
        {
            RankingNum = 1;
        }
        // Beating no one means last place, the leader count plus one.
        if (RankingNum == 0)
        {
            RankingNum = leader.Length + 1;
        }

        if (RankingNum == 1)
        {
            victoryGame.SetActive(true);
            loserGame.SetActive(false);
        }
        else
        {
            victoryGame.SetActive(false);
            loserGame.SetActive(true);
        }
       }
       else
       {
           // With no PlayerControl in the scene, the player is placed last.
           RankingNum = leader.Length + 1;
           victoryGame.SetActive(false);
           loserGame.SetActive(true);
       }
    }

    public void InKillNum()
    {
        if (GameManager.instance.IsGameOver == false)
        {
        
            killImg.SetActive(true);
            if (center.KillNum >= 2)
            {
                // sprites[0] is the two-kill image, so the list needs an entry for each streak
                // length from 2 up to the highest kill count reached.
                killImg.GetComponent<Image>().sprite = sprites[center.KillNum - 2];
            }
            Invoke("InvokKillNum", 2f);
        }
    }

    public void InTheKill()
    {
        if (GameManager.instance.IsGameOver == false)
        {
            theKillImg.SetActive(true);
            Invoke("InvokTheKill", 1.5f);
        }
    }

    public void InKillHint()
    {
        if (GameManager.instance.IsGameOver == false)
        {
            // The banner starts off screen to the left, slides to center in 0.3 s, and after 1.5 s
            // slides off to the right and is hidden.
            GameObject game = Instantiate(killHint, transform);
            game.transform.position = new Vector2(-Screen.width / 2, Screen.height - 200);
            game.transform.GetChild(1).GetComponent<Text>().text = KillHitStr;
            game.transform.GetChild(2).GetComponent<Text>().text = KillHitStr1;
        game.GetComponent<Image>().rectTransform.DOMove(new Vector2(Screen.width / 2, Screen.height - 145), 0.3f);

            StartCoroutine(DelayToInvoke.DelayToInvokeDo(() =>
            {
                var tween = game.GetComponent<Image>().rectTransform.DOMove(new Vector2(Screen.width* 1.8f, Screen.height - 80), 0.3f);
                tween.OnComplete(() =>
                {
                    game.SetActive(false);
                });
            }, 1.5f));
        }
    }

    void InvokKillNum()
    {
        killImg.SetActive(false);
    }

    void InvokTheKill()
    {
        theKillImg.SetActive(false);
    }

    void AdsInint()
    {
        // The triple button is usable only if a reward ad is ready when the round starts.
        if(! SdkTools.AdsManager.Instance.IsRewardReady(SdkTools.AdsDefine.SlotIdDefine.rewardId2))
        {
            powerfulBtn.interactable = false;
        }else
        {
            powerfulBtn.interactable = true;

        }
      
    }
    /// <summary>
    /// parms[0] is the ad id and parms[1] is the success flag.
    /// </summary>
    void OnPowerfulDispose(params object[] parms) {
        if(ispowerful)
        {
            return;
        }
        if (parms.Length > 0)
        {
            string adsId = parms[0] as string;

            if(adsId==SdkTools.AdsDefine.SlotIdDefine.rewardId2)
            {
                 // A fresh ad is requested after every result for this id, whether the ad
                 // succeeded or failed.
                 SdkTools.AdsManager.Instance.LoadRewardAds(SdkTools.AdsDefine.SlotIdDefine.rewardId2);
            if (!System.Convert.ToBoolean(parms[1]) || adsId != SdkTools.AdsDefine.SlotIdDefine.rewardId2)
            {
                  SdkTools.ReporterManager.Instance.TrackEvent("Ad_Video_Fail_Times", "", "");
                  return;
            }

              if (System.Convert.ToBoolean(parms[1]) && adsId == SdkTools.AdsDefine.SlotIdDefine.rewardId2)
            {
                ispowerful = true;
                // With zero experience the flag is still set, but nothing is paid and the buttons
                // stay as they are.
                if (GradeNum == 0)
                {
                    return;
                }
                nextBtn.interactable = false;
                powerfulBtn.interactable = false;

                MsgDispatcher.RemoveEventListener("Ads_RewardShowPlay", OnPowerfulDispose);
                SdkTools.ReporterManager.Instance.TrackEvent("Ad_Video_Success_Times", "", "");
                SdkTools.ReporterManager.Instance.TrackEvent("Ad_Real_Show", adsId, "");
                Debug.Log("播放完成");
                Debug.Log(this.GradeNum *3 + "经验");
                Debug.Log(this.GoldNum*3 + "金币");
                ObjectManager.Instance.DestoryDic();

                //经验值叠加
                PlayerPrefs.SetInt("GradeNum", GradeNum * 3);
                FindObjectOfType<GradeControl>().AddGrade();
                //金币叠加
                GoldContorll.instance.AddGold(GoldNum * 3);
                Debug.Log("三倍奖金");
            }
            }
        }

    }
    void OnDestroy() {
        MsgDispatcher.RemoveEventListener("Ads_RewardShowPlay", OnPowerfulDispose);
    }

    private void AdsGameTime()
    {
        // Elapsed seconds since GameManager.AdsStartTime are reported in 15 s buckets, so 40 s
        // gives "3"; from 150 s on no bucket matches and str keeps its initial value.
        float time = Time.realtimeSinceStartup - GameManager.instance.AdsStartTime;
        string str = string.Empty;
        if (time < 15f)
        {
            str = "1";
        }
        else if (time >= 15f && time < 30f)
        {
            str = "2";
        }
        else if (time >= 30f && time < 45f)
        {
            str = "3";
        }
        else if (time >= 45f && time < 60f)
        {
            str = "4";
        }
        else if (time >= 60f && time < 75f)
        {
            str = "5";
        }
        else if (time >= 75f && time < 90f)
        {
            str = "6";
        }
        else if (time >= 90f && time < 105f)
        {
            str = "7";
        }else if (time >= 105f && time < 120f)
        {
            str = "8";
        }else if (time >= 120f && time < 135f)
        {
            str = "9";
        }
        else if (time >= 135f && time < 150f)
        {
            str = "10";
        }

        SdkTools.ReporterManager.Instance.TrackEvent("Game_Time", str, "");
    }

}
