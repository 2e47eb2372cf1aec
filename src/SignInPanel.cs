/*
 * Drives a seven-day sign-in strip. Each time the panel is shown, it rebuilds which day buttons
 * are claimed, clickable or locked from the Index, Time and isNextWeek preferences, and fills in
 * the reward icons and labels for the current week. A claim grants the reward; it comes either
 * from a direct click or from the reward-ad path that answers the Ads_RewardShowPlay event.
 * SignInControl then marks the day and stores its index and the claim time. JudgeTime compares
 * that stored time with today, which limits claims to one per calendar day. Claiming the seventh
 * day resets Index to -1 and switches isNextWeek to 1, which selects the second reward table from
 * then on.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SignInPanel : MonoBehaviour
{
    /// <summary>
    /// Latch used while rebuilding the strip so that only the first unclaimed day after the last
    /// claimed one gets its Button component enabled; reset to false at the start of every Init.
    /// </summary>
    private bool isNextDayOpen;
    /// <summary>
    /// 0 until day seven of the first week is claimed, then 1 from then on. It is read from and
    /// written to the isNextWeek preference and picks between the two reward tables in every claim
    /// path.
    /// </summary>
    private int isNextWeek;
    /// <summary>
    /// Found in the scene by Init; receives EX grants and has Init called on it after days five and
    /// six.
    /// </summary>
    private GradeControl grade;
    /// <summary>
    /// Starts the ad-boosted claim. It ends up interactable only on a new day while the reward ad
    /// is loaded, and every claim switches it off.
    /// </summary>
    public Button powerfulBtn;


    /// <summary>
    /// Runs on every show, so the strip and labels reflect stored progress; Init must run first
    /// because InitSprites reads the isNextWeek value Init loads.
    /// </summary>
    private void OnEnable()
    {
        Init();
        InitSprites();
    }

    void Start()
    {


    }

    /// <summary>
    /// Rebuilds the seven day buttons under child 1. A day counts as claimed when its Button is not
    /// interactable, and it is clickable only when its Button component is enabled. Locked future
    /// days stay interactable but disabled.
    /// </summary>
    private void Init()
    {
        // Provisional value; AdsInint below has the final say and turns the button off when no
        // reward ad is ready.
        if (!JudgeTime())
        {
            powerfulBtn.interactable = false;
        }
        else
        {
            powerfulBtn.interactable = true;
        }

        // Added on every enable and removed by ExitSignInClick when the panel closes; the result
        // of the ad started in OnPowerfulClick arrives through it.
        MsgDispatcher.AddEventListener("Ads_RewardShowPlay", OnPowerfulDispose);
        AdsInint();
        isNextDayOpen = false;
        grade = FindObjectOfType<GradeControl>();
        isNextWeek = PlayerPrefs.GetInt("isNextWeek");
        // An empty Time means nothing has ever been claimed: only day one is made clickable and
        // its child 3 object is shown.
        if (PlayerPrefs.GetString("Time") == string.Empty)
        {
            for (int i = 1; i < transform.GetChild(1).childCount; i++)
            {
                transform.GetChild(1).GetChild(i).GetComponent<Button>().enabled = false;
            }
            transform.GetChild(1).GetChild(0).GetComponent<Button>().enabled = true;
            transform.GetChild(1).GetChild(0).GetComponent<Button>().interactable = true;
            transform.GetChild(1).GetChild(0).GetChild(3).gameObject.SetActive(true);

        }
        else
        {
            // Index is the 0-based position of the last claimed day, or -1 once day seven has been
            // claimed.
            int i = PlayerPrefs.GetInt("Index");
            // A finished week on a new day restarts the strip: every day gets the unclaimed sprite
            // (noSpirte2 for the seventh) and only day one is clickable. The return skips the
            // final pass, so days left non-interactable from the previous week are not repainted
            // as claimed.
            if (i == -1 && isNextWeek == 1 && JudgeTime())
            {

                for (int a = 0; a < transform.GetChild(1).childCount; a++)
                {
                    transform.GetChild(1).GetChild(a).GetComponent<Button>().enabled = false;
                    if (a == 6)
                    {
                        transform.GetChild(1).GetChild(a).GetComponent<Image>().sprite = noSpirte2;
                        transform.GetChild(1).GetChild(a).GetChild(3).gameObject.SetActive(false);

                    }
                    else
                    {
                        transform.GetChild(1).GetChild(a).GetComponent<Image>().sprite = noSpirte;
                        transform.GetChild(1).GetChild(a).GetChild(4).gameObject.SetActive(false);

                    }

                }
                transform.GetChild(1).GetChild(0).GetComponent<Button>().enabled = true;
                transform.GetChild(1).GetChild(0).GetComponent<Button>().interactable = true;
                transform.GetChild(1).GetChild(0).GetChild(3).gameObject.SetActive(true);
                return;
            }

            // Days up to and including Index are shown as claimed. If Index is -1 but today is not
            // a new day (day seven was claimed today), this loop does nothing and the next one
            // leaves all seven days interactable with disabled Buttons.
            for (int e = 0; e <= i; e++)
            {
                transform.GetChild(1).GetChild(e).GetComponent<Button>().interactable = false;
                transform.GetChild(1).GetChild(e).GetComponent<Image>().sprite = enterSpirte;
            }
            // Of the remaining days, only the first is made clickable and only on a new day; the
            // rest stay locked. Example: Index 2 on a new day enables day four and shows its child
            // 3, while days five to seven stay disabled.
            for (int a = i + 1; a < transform.GetChild(1).childCount; a++)
            {
                transform.GetChild(1).GetChild(a).GetComponent<Button>().interactable = true;
                if (JudgeTime() && isNextDayOpen == false)
                {
                    transform.GetChild(1).GetChild(a).GetComponent<Button>().enabled = true;
                    isNextDayOpen = true;
                    // For the seventh child the child 3 object is left as it is.
                    if (a == 6)
                    {
                        continue;
                    }
                    transform.GetChild(1).GetChild(a).GetChild(3).gameObject.SetActive(true);
                }
                else
                {
                    transform.GetChild(1).GetChild(a).GetComponent<Button>().enabled = false;
                }

            }
        }
        // Final pass over every non-interactable day: child 3 hidden, child 4 shown and the
        // claimed sprite set, with enterSpirte2 for the seventh.
        for (int j = 0; j < transform.GetChild(1).childCount; j++)
        {
            if (!transform.GetChild(1).GetChild(j).GetComponent<Button>().interactable)
            {
                transform.GetChild(1).GetChild(j).GetChild(3).gameObject.SetActive(false);
                transform.GetChild(1).GetChild(j).GetChild(4).gameObject.SetActive(true);
                transform.GetChild(1).GetChild(j).GetComponent<Image>().sprite = enterSpirte;

                if (j == 6)
                {
                    transform.GetChild(1).GetChild(6).GetComponent<Image>().sprite = enterSpirte2;
                }
            }
        }

    }


    public GameObject btns;
    public Sprite goldSprite;  //金币
    public Sprite gradeSprite; //戟刃
    public Sprite gradeAndGoldSprite; //金币加戟刃
    public Sprite roleSprite;
    public Sprite armsSprite1;
    public Sprite armsSprite2;

    /// <summary>
    /// Claimed and unclaimed day backgrounds; the 2 variants are used only for the seventh day.
    /// </summary>
    public Sprite enterSpirte;
    public Sprite noSpirte;
    public Sprite enterSpirte2;
    public Sprite noSpirte2;
    /// <summary>
    /// Writes the icon (child 1) and label (child 2) of each reward slot under btns from one of two
    /// fixed tables chosen by isNextWeek. The amounts shown match what OnSignInClick grants for the
    /// same day.
    /// </summary>
    void InitSprites()
    {
        if (isNextWeek != 1)
        {
            for (int i = 0; i < btns.transform.childCount; i++)
            {
                switch (i)
                {
                    case 0:
                        btns.transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = goldSprite;
                        btns.transform.GetChild(i).GetChild(2).GetComponent<Text>().text = "100 gold";
                        break;
                    case 1:
                        btns.transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = armsSprite1;
                        btns.transform.GetChild(i).GetChild(2).GetComponent<Text>().text = "Arms x1";
                        break;
                    case 2:
                        btns.transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = roleSprite;
                        btns.transform.GetChild(i).GetChild(2).GetComponent<Text>().text = "Role x1";

                        // Narrows the role icon; the second table sets this slot back to scale 1
                        // because the same image object is reused.
                        btns.transform.GetChild(i).GetChild(1).localScale = new Vector3(0.8f, 1, 1);
                        break;
                    case 3:
                        btns.transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = gradeAndGoldSprite;
                        btns.transform.GetChild(i).GetChild(2).GetComponent<Text>().text = "50gold 30EX";
                        break;
                    case 4:
                        btns.transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = goldSprite;
                        btns.transform.GetChild(i).GetChild(2).GetComponent<Text>().text = "100 gold";
                        break;
                    case 5:
                        btns.transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = gradeSprite;
                        btns.transform.GetChild(i).GetChild(2).GetComponent<Text>().text = "50 EX";
                        break;
                    case 6:
                        btns.transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = armsSprite2;
                        btns.transform.GetChild(i).GetChild(2).GetComponent<Text>().text = "Senior Arms x1";
                        break;
                }
            }
        }
        else
        {
            for (int i = 0; i < btns.transform.childCount; i++)
            {
                switch (i)
                {
                    case 0:
                        btns.transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = goldSprite;
                        btns.transform.GetChild(i).GetChild(2).GetComponent<Text>().text = "30 gold";
                        break;
                    case 1:
                        btns.transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = gradeSprite;
                        btns.transform.GetChild(i).GetChild(2).GetComponent<Text>().text = "10 EX";
                        break;
                    case 2:
                        btns.transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = goldSprite;
                        btns.transform.GetChild(i).GetChild(2).GetComponent<Text>().text = "40 gold";
                        btns.transform.GetChild(i).GetChild(1).localScale = new Vector3(1, 1, 1);
                        break;
                    case 3:
                        btns.transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = gradeAndGoldSprite;
                        btns.transform.GetChild(i).GetChild(2).GetComponent<Text>().text = "20gold 20EX";
                        break;
                    case 4:
                        btns.transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = goldSprite;
                        btns.transform.GetChild(i).GetChild(2).GetComponent<Text>().text = "50 gold";
                        break;
                    case 5:
                        btns.transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = gradeSprite;
                        btns.transform.GetChild(i).GetChild(2).GetComponent<Text>().text = "20 EX";
                        break;
                    case 6:
                        btns.transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = gradeAndGoldSprite;
                        btns.transform.GetChild(i).GetChild(2).GetComponent<Text>().text = "30gold 30EX";
                        // Halves the height of the seventh icon in the second table.
                        btns.transform.GetChild(i).GetChild(1).localScale = new Vector3(1, 0.5f, 1);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// day is the 1-based day number. The first week grants gold, EX or an unlock flag (Arms2, Role1
    /// or Arms6 set to 1), and later weeks grant only gold and EX. No date check is made here: Init
    /// enables only the next day's button, and SignInControl disables it after the claim.
    /// </summary>
    public void OnSignInClick(int day)
    {
        SdkTools.ReporterManager.Instance.TrackEvent("Sign_Normal_Click", string.Empty, string.Empty);
        switch (day)
        {
            case 1:
                if (isNextWeek == 0)
                {
                    SettingGold(100);
                }
                else
                {
                    SettingGold(30);
                }
                SignInControl(day);
                break;
            case 2:
                if (isNextWeek == 0)
                {
                    PlayerPrefs.SetInt("Arms2", 1);
                }
                else
                {
                    SettingGrade(10);
                }
                SignInControl(day);
                break;
            case 3:
                if (isNextWeek == 0)
                {
                    PlayerPrefs.SetInt("Role1", 1);
                }
                else
                {
                    SettingGold(40);

                }
                SignInControl(day);
                break;
            case 4:
                if (isNextWeek == 0)
                {
                    SettingGrade(30);
                    SettingGold(50);
                    
                }
                else
                {
                    SettingGrade(20);
                    SettingGold(20);
                }
                SignInControl(day);
                break;
            case 5:
                if (isNextWeek == 0)
                {
                    SettingGold(100);

                }
                else
                {
                    SettingGold(50);

                }
               
                grade.Init();
                SignInControl(day);
                break;
            case 6:
                if (isNextWeek == 0)
                {
                    SettingGrade(50);
                }
                else
                {
                    SettingGrade(20);
                }
                grade.Init();
                SignInControl(day);
                break;
            case 7:
                if (isNextWeek == 0)
                {
                    PlayerPrefs.SetInt("Arms6", 1);
                }
                else
                {
                    SettingGold(30);
                    SettingGrade(30);

                }
                SignInControl(day);
                // SignInControl has just stored Index 6. Overwriting it with -1 and setting
                // isNextWeek makes the next Init on a new day restart the strip with the second
                // table.
                PlayerPrefs.SetInt("Index", -1);
                isNextWeek = 1;
                PlayerPrefs.SetInt("isNextWeek", 1);
                break;

        }
    }
    /// <summary>
    /// Only requests the ad; the reward is granted later in OnPowerfulDispose, when
    /// Ads_RewardShowPlay is raised for placement rewardId3.
    /// </summary>
    public void OnPowerfulClick()
    {
        if (!JudgeTime())
        {
            return;
        }
        SdkTools.AdsManager.Instance.ShowRewardAds(SdkTools.AdsDefine.SlotIdDefine.rewardId3);
        SdkTools.ReporterManager.Instance.TrackEvent("Sign_Further_Click", string.Empty, string.Empty);


        Debug.Log("播放");

    }
    /// <summary>
    /// parms[0] is the placement id and parms[1] the success flag. Other placements are ignored.
    /// For this one the ad is reloaded whether or not it succeeded, so the next request has one
    /// ready, and a failure is only counted. An empty argument list skips these checks and goes
    /// straight to granting.
    /// </summary>
    void OnPowerfulDispose(params object[] parms)
    {
        if (parms.Length > 0)
        {
            string adsId = parms[0] as string;
            if (adsId == SdkTools.AdsDefine.SlotIdDefine.rewardId3)
            {
                SdkTools.AdsManager.Instance.LoadRewardAds(SdkTools.AdsDefine.SlotIdDefine.rewardId3);
                if (!Convert.ToBoolean(parms[1]) || (adsId != SdkTools.AdsDefine.SlotIdDefine.rewardId3))
                {
                    SdkTools.ReporterManager.Instance.TrackEvent("Ad_Video_Fail_Times", string.Empty, string.Empty);
                   
                    return;
                }
               
                SdkTools.ReporterManager.Instance.TrackEvent("Ad_Real_Show", adsId, string.Empty);
                SdkTools.ReporterManager.Instance.TrackEvent("Ad_Video_Success_Times", string.Empty, string.Empty);
            }
            
            else return;
        }
        Debug.Log("播放完成");
       
        // Rechecked because the ad result can arrive after a claim has already been made today.
        if (!JudgeTime()) { return; }
        // Works out the day to boost. Index is the last claimed 0-based day, so the next 1-based
        // day is normally Index + 2. Only a fresh player stays at Index + 1, because their unset
        // Index reads as 0 while day one is still interactable. Examples: fresh gives 1; Index 3
        // gives 5; Index -1 gives 0 + 1 = 1.
        int day = PlayerPrefs.GetInt("Index") + 1;
        if (!transform.GetChild(1).GetChild(0).GetComponent<Button>().interactable || PlayerPrefs.GetInt("Index") == -1)
        {
            day++;
        }

        // Same slots as OnSignInClick with larger amounts; the unlock flags on days two, three and
        // seven are the same.
        switch (day)
        {
            case 1:

                if (isNextWeek == 0)
                {
                    SettingGold(300);
                }
                else
                {
                    SettingGold(90);

                }
                SignInControl(day);
                break;
            case 2:
                if (isNextWeek == 0)
                {
                    PlayerPrefs.SetInt("Arms2", 1);
                }
                else
                {
                    SettingGrade(30);
                }
                SignInControl(day);
                break;
            case 3:
                if (isNextWeek == 0)
                {
                    PlayerPrefs.SetInt("Role1", 1);
                }
                else
                {
                    SettingGold(120);

                }
                SignInControl(day);
                break;
            case 4:
                if (isNextWeek == 0)
                {
                    SettingGrade(90);
                    SettingGold(150);

                }
                else
                {
                    SettingGrade(60);
                    SettingGold(60);

                }
                SignInControl(day);
                break;
            case 5:
                if (isNextWeek == 0)
                {
                    SettingGold(300);

                }
                else
                {
                    SettingGold(150);

                }
                grade.Init();
                SignInControl(day);
                break;
            case 6:
                if (isNextWeek == 0)
                {
                    SettingGrade(150);
                }
                else
                {
                    SettingGrade(60);
                }
                grade.Init();
                SignInControl(day);
                break;
            case 7:
                if (isNextWeek == 0)
                {
                    PlayerPrefs.SetInt("Arms6", 1);
                }
                else
                {
                    SettingGold(90);
                    SettingGrade(90);

                }
                SignInControl(day);
                PlayerPrefs.SetInt("Index", -1);
                isNextWeek = 1;
                PlayerPrefs.SetInt("isNextWeek", 1);
                break;

        }
    }
    /// <summary>
    /// Marks day (1-based) as claimed, records day - 1 as the new Index along with the claim time,
    /// and disables the ad button. Together these block another claim until JudgeTime sees a new
    /// date. The seventh day uses its child 3 object and enterSpirte2; the others use child 4 and
    /// enterSpirte.
    /// </summary>
    void SignInControl(int day)
    {
        if (day == 7)
        {
            transform.GetChild(1).GetChild(day - 1).GetComponent<Button>().interactable = false;
            transform.GetChild(1).GetChild(day - 1).GetChild(3).gameObject.SetActive(true);
            transform.GetChild(1).GetChild(day - 1).GetComponent<Image>().sprite = enterSpirte2;
        }
        else
        {
            transform.GetChild(1).GetChild(day - 1).GetComponent<Button>().interactable = false;
            transform.GetChild(1).GetChild(day - 1).GetComponent<Image>().sprite = enterSpirte;
            transform.GetChild(1).GetChild(day - 1).GetChild(4).gameObject.SetActive(true);
        }
        PlayerPrefs.SetInt("Index", day - 1);
        // Written in the current culture's format and read back by DateTime.Parse in JudgeTime, so
        // both must run under the same culture.
        PlayerPrefs.SetString("Time", DateTime.Now.ToString());
        powerfulBtn.interactable = false;
    }

    /// <summary>
    /// True when nothing has been claimed or when the stored claim falls on a different local
    /// calendar date, earlier or later. Example: claimed 23:59 and checked 00:01 the next day gives
    /// true; claimed 08:00 and checked 20:00 the same day gives false.
    /// </summary>
    public bool JudgeTime()
    {
        string time = PlayerPrefs.GetString("Time");
        if (time == string.Empty)
        {
            return true;
        }
        DateTime oldTime = DateTime.Parse(time);
        DateTime curTiem = DateTime.Now;
        if (oldTime.Year == curTiem.Year && oldTime.Month == curTiem.Month && oldTime.Day == curTiem.Day)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    public void ExitSignInClick()
    {
        // Slides the parent 1400 pixels above the top of the screen over 0.4 s. Only when the
        // slide finishes is the listener removed and the parent deactivated, so reopening fires
        // OnEnable and registers the listener again.
        Tween tween= transform.parent.GetComponent<Image>().rectTransform.DOMove(new Vector3(Screen.width / 2, Screen.height + 1400, 0), 0.4f);
        tween.OnComplete(() =>
        {
            MsgDispatcher.RemoveEventListener("Ads_RewardShowPlay", OnPowerfulDispose);
            transform.parent.gameObject.SetActive(false);
        });
    }

    private void SettingGrade(int num)
    {
        // The amount goes through the GradeNum preference, written before AddGrade is called,
        // since AddGrade takes no argument.
        PlayerPrefs.SetInt("GradeNum", num);
        grade.AddGrade();
    }
    private void SettingGold(int num)
    {
        GoldContorll.instance.AddGold(num);
    }

    /// <summary>
    /// Final say on powerfulBtn: off when the rewardId3 reward ad is not loaded. When the ad is loaded,
    /// the button turns on only for a new day; otherwise it keeps the off state Init gave it.
    /// </summary>
    private void AdsInint()
    {
        if (!SdkTools.AdsManager.Instance.IsRewardReady(SdkTools.AdsDefine.SlotIdDefine.rewardId3))
        {
            powerfulBtn.interactable = false;
        }
        else
        {
            if (!JudgeTime()) { return; }
            powerfulBtn.interactable = true;
        }
    }
}
