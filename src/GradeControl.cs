/*
 * Shows the player's saved rank and experience bar, and animates newly earned experience into it
 * one point at a time. Experience ("Current"), rank ("Level"), the highest rank whose reward panel
 * has been shown ("isGrade") and pending experience ("GradeNum") all live in PlayerPrefs. AddGrade
 * drains the pending amount through a coroutine that calls GradeMe after each point. GradeMe
 * promotes the rank when the threshold from the save data is reached and calls IsGrade, which
 * slides in a reward panel once per new rank. When the animation ends it reports to InGame, so the
 * results screen can reload scene 1.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GradeControl : MonoBehaviour
{
    public Text nameText;
    public Text currentText;
    public Text upGradeText;
    public Image Icon;
    /// <summary>
    /// Holds the levels table: each entry's LevelUpgradeNum is the experience total needed to leave
    /// that rank, and the last entry's value caps experience.
    /// </summary>
    private MyScriptsSaveData data;
    public Button gradeBtn;
    private int currentLevel;
    public Slider gradeSlide;
    /// <summary>
    /// Experience total, written back to "Current" on every animated step; it is not reset on
    /// rank-up, so the thresholds are cumulative totals.
    /// </summary>
    private int currentNum;

    //经验值
    private int gradeNum;
    public Image gradeHintPanel;
    public Sprite[] GradeSprites;
    public Text title;
    public Image icon;
    public Image titleIcon;

    public GameObject award1;
    public GameObject award2;
    public GameObject award3;
    public GameObject award4;

    //是否点击升级界面按钮
    private bool isBtnGrade;

    // Use this for initialization
    private void OnEnable()
    {
        Init();
    }

    // Update is called once per frame
    private static TweenCallback cs;
    /// <summary>
    /// Checked every frame, so the rank button responds only in scenes that contain a MainManager.
    /// </summary>
    void Update()
    {
        if (FindObjectOfType<MainManager>() == null)
        {
            gradeBtn.enabled = false;
        }
        else
        {
            gradeBtn.enabled = true;
        }
    }

    //初始化
    public void Init()
    {
        currentNum = PlayerPrefs.GetInt ("Current");
	    gradeBtn.onClick.RemoveListener (OnGradeClick);
	    gradeBtn.onClick.AddListener (OnGradeClick);
		data = MyScriptsSaveData.GetManagerVars ();
		GradeMe ();
	}

	/// <summary>
	/// 动画加经验
	/// </summary>
	public void AddGrade () 
	{
        // The pending amount is read and cleared before animating, so a second AddGrade call does
        // not apply the same experience again.
        gradeNum = PlayerPrefs.GetInt("GradeNum");
        PlayerPrefs.SetInt("GradeNum", 0);
        StartCoroutine(GradeAniNum());
    }
	IEnumerator GradeAniNum()
	{
	    // Adds one point per step with a 0.01 s wait, so GradeMe refreshes the text, slider and
	    // rank after every point.
	    for (int i = 0; i < gradeNum; i++)
	    {
	        currentNum++;
	        // Experience never exceeds the last level's threshold; once the top rank is full,
	        // further points are absorbed.
	        if (currentNum >= data.levels[data.levels.Length - 1].LevelUpgradeNum)
	        {
	            currentNum = data.levels[data.levels.Length - 1].LevelUpgradeNum;
	        }
	        GradeMe();
	        PlayerPrefs.SetInt("Current", currentNum);
            yield return new WaitForSeconds(0.01f);
	    }
        //动画播放完
	    if (FindObjectOfType<InGame>() != null)
	    {
	        InGame.instance.IsAniOver += 1;
	        InGame.instance.IsAniOverGame();
	    }
    }
    private void GradeMe()
	{
		// Rank is read again on every call because the promotion below writes it and then
		// recurses.
		currentLevel = PlayerPrefs.GetInt ("Level");
		Icon.sprite = GradeSprites[currentLevel];

		IsGrade ();

		if (currentLevel < data.levels.Length)
		{
			nameText.text = data.levels [currentLevel].LevelName;
			currentText.text = currentNum+ "/";
			upGradeText.text = data.levels[currentLevel].LevelUpgradeNum.ToString();
		}

		// Promotes while the total meets this rank's threshold and a higher rank exists, and the
		// recursion lets one call climb several ranks: with thresholds 10, 30, 60 a total of 35
		// moves Level from 0 to 1, then to 2, and stops because 35 < 60.
		if (currentNum >=data.levels[currentLevel].LevelUpgradeNum && currentLevel<data.levels.Length-1)
		{
			PlayerPrefs.SetInt("Level", currentLevel+1);
            GradeMe();
		}
        
        // Bar fill is the total over the current rank's threshold; in the example above 35 / 60
        // shows about 0.58.
        float num = currentNum;
		float numMax = data.levels[currentLevel].LevelUpgradeNum;
		gradeSlide.value =num  / numMax;
	}

	//是否该段位出现升级奖励
	private void IsGrade()
	{
		int grade = PlayerPrefs.GetInt ("Level");
		//判断是否点击升到的等级，不是就自己加1
		if (isBtnGrade)
		{
			// When opened from the button, the rank is raised by one here, and the block at the
			// end switches the sprites and award objects back to grade-1, the rank actually held.
			grade += 1;
		}

	    // Rank 0 only reports an event and shows no panel.
	    if (PlayerPrefs.GetInt("isGrade") == 0 && grade == 0)
	    {
	        SdkTools.ReporterManager.Instance.TrackEvent("Game_Grade", "0", "");
	    }
        if (PlayerPrefs.GetInt("isGrade") == 0 && grade == 1)
	    {
	        if (FindObjectOfType<InGame>() != null)
	        {
	            InGame.instance.isGradeHint = true;
	        }
	        SdkTools.ReporterManager.Instance.TrackEvent("Game_Grade", "1", "");
	        icon.sprite = GradeSprites[grade];
	        titleIcon.sprite = GradeSprites[grade];

	        if (!isBtnGrade)
	        {
	            // The shown rank is recorded only on a real rank-up, so opening the panel from the
	            // button never advances the gate.
	            PlayerPrefs.SetInt("isGrade", 1);
	            title.text = "Level Updates";
            }
          
            SdkTools.ReporterManager.Instance.TrackEvent("Upgrade_Show", "", "");
	        award2.SetActive(false);
	        award3.SetActive(false);
		    award4.SetActive(false);
            award1.SetActive(true);
            // The panel slides to screen center in 0.3 s; OnContiueClick slides it off to the
            // left.
            gradeHintPanel.rectTransform.DOMove(new Vector3(Screen.width/2,Screen.height/2), 0.3f);
	    }
	    else if (PlayerPrefs.GetInt("isGrade") == 1 && grade == 2)
	    {
	        if (FindObjectOfType<InGame>() != null)
	        {
	            InGame.instance.isGradeHint = true;
	        }
	        SdkTools.ReporterManager.Instance.TrackEvent("Game_Grade", "2", "");
	        icon.sprite = GradeSprites[grade];
	        titleIcon.sprite = GradeSprites[grade];

	        if (!isBtnGrade)
	        {
	            PlayerPrefs.SetInt("isGrade", 2);
	            title.text = "Level Updates";
	        }
            award2.SetActive(true);
		    award3.SetActive(false);
		    award4.SetActive(false);
            award1.SetActive(false);
            gradeHintPanel.rectTransform.DOMove(new Vector3(Screen.width / 2, Screen.height / 2), 0.3f);
            SdkTools.ReporterManager.Instance.TrackEvent("Upgrade_Show", "", "");
	    }
	    else if (PlayerPrefs.GetInt("isGrade") == 2 && grade == 3)
	    {
	        if (FindObjectOfType<InGame>() != null)
	        {
	            InGame.instance.isGradeHint = true;
	        }
	        SdkTools.ReporterManager.Instance.TrackEvent("Game_Grade", "3", "");
	        icon.sprite = GradeSprites[grade];
	        titleIcon.sprite = GradeSprites[grade];

	        if (!isBtnGrade)
	        {
	            //奖励600金币
	            FindObjectOfType<GoldContorll>().AddGold(600);
	            PlayerPrefs.SetInt("isGrade", 3);
	            title.text = "Level Updates";
	        }
		    award2.SetActive(false);
		    award3.SetActive(true);
		    award4.SetActive(false);
            award1.SetActive(false);

		    gradeHintPanel.rectTransform.DOMove(new Vector3(Screen.width / 2, Screen.height / 2), 0.3f);
            SdkTools.ReporterManager.Instance.TrackEvent("Upgrade_Show", "", "");
        }
	    else if (PlayerPrefs.GetInt("isGrade") == 3 && grade == 4)
	    {
	        if (FindObjectOfType<InGame>() != null)
	        {
	            InGame.instance.isGradeHint = true;
	        }
	        SdkTools.ReporterManager.Instance.TrackEvent("Game_Grade", "4", "");
	        icon.sprite = GradeSprites[grade];
	        titleIcon.sprite = GradeSprites[grade];
		    award2.SetActive(false);
		    award3.SetActive(false);
		    award4.SetActive(true);
            award1.SetActive(false);
            if (!isBtnGrade)
	        {
	            //奖励1000金币
	            GoldContorll.instance.AddGold(1000);
	            PlayerPrefs.SetInt("isGrade", 4);
	            title.text = "Level Updates";
	        }
            gradeHintPanel.rectTransform.DOMove(new Vector3(Screen.width / 2, Screen.height / 2), 0.3f);
            SdkTools.ReporterManager.Instance.TrackEvent("Upgrade_Show", "", "");
        }

	    if (isBtnGrade)
	    {
            icon.sprite = GradeSprites[grade-1];
            titleIcon.sprite = GradeSprites[grade-1];
        
            // Ranks outside 1 to 4 leave the award objects as they were.
            switch (grade-1)
            {
                case 1:
                    award2.SetActive(false);
                    award3.SetActive(false);
                    award4.SetActive(false);
                    award1.SetActive(true);
                    break;
                case 2:
                    award2.SetActive(true);
                    award3.SetActive(false);
                    award4.SetActive(false);
                    award1.SetActive(false);
                    break;
                case 3:
                    award2.SetActive(false);
                    award3.SetActive(true);
                    award4.SetActive(false);
                    award1.SetActive(false);
                    break;
                case 4:
                    award2.SetActive(false);
                    award3.SetActive(false);
                    award4.SetActive(true);
                    award1.SetActive(false);
                    // The top rank matches no branch above, so the panel slides in here.
                    gradeHintPanel.rectTransform.DOMove(new Vector3(Screen.width / 2, Screen.height / 2), 0.3f);
                    break;
            }
        }
    }
    //点击升级界面

    public void OnGradeClick()
    {
        // Rank 0 has no reward panel, so the click does nothing.
        if (PlayerPrefs.GetInt("Level") == 0)
        {
            return;
        }

        isBtnGrade = true;
        title.text = "Level Reached";
        IsGrade();
    }

    //点击继续游戏

    public void OnContiueClick()
    {
        isBtnGrade = false;
        // The panel slides off to the left; scene 1 reloads after the slide only when an InGame is
        // present, otherwise the panel just leaves the screen.
        var tween=gradeHintPanel.rectTransform.DOMove(new Vector3(-Screen.width / 2 - 300, Screen.height / 2), 0.3f);
        tween.OnComplete(() =>
        {
            if (FindObjectOfType<InGame>() != null)
            {
                SceneManager.LoadScene(1);
            }
        });
    }
}
