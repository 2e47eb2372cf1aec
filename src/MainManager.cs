/*
 * Drives the home screen: on wake it seeds first-run PlayerPrefs and loads the shared save data,
 * and on enable it parks the player, turns off camera following and builds the player's preview
 * from the saved character, knife and colour choices. Button handlers slide panels in and out with
 * DOTween, store music and shake settings in PlayerPrefs, and, for Play or the first close of the
 * guide, switch on the game manager and in-game panel before deactivating this object. While the
 * screen is active, Update swaps the player between attack and defense sprites on mouse press and
 * release. A completed reward ad sets isPowerful and rebuilds the knife ring with six extra
 * knives.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainManager : MonoBehaviour 
{
	public GameObject gameManager;
	public GameObject InGamePanel;
	public GameObject GoldGame;
	public GameObject GuidancePanel;
	public Image PowerfulPanel;
	public Button powerfulBtn;
	public Image settingPanel;

	/// <summary>
	/// Looked up by the object name Player in OnEnable and then used by the click, move and
	/// sprite-building methods.
	/// </summary>
	PlayerControl player;
	Camera mainCamera;

	/// <summary>
	/// Indices into data.Roles, data.kinfes and roleColors, read from PlayerPrefs in Init; a
	/// missing key reads as 0, the first entry.
	/// </summary>
	int CharNum;
	int kinfeNum;
	int colorNum;

	private MyScriptsSaveData data;
	public GameObject Sounds;
	public InputField nameText;
	public Button closeMusicBtn;
	public Button openMusicBtn;

	public Button closeShakeBtn;
	public Button openShakeBtn;

	public Image coolPanel;

    public GameObject signIn;

	/// <summary>
	/// Set only after a completed reward ad; while true, InitStartGameSprite adds six knives to the
	/// selected knife's count.
	/// </summary>
	public bool isPowerful;

    private void Awake()
    {
		// Game becomes 1 only when the guide is first closed, so until then every wake resets
		// Level to 0 and turns music on.
		if(PlayerPrefs.GetInt("Game") != 1)
        {
            PlayerPrefs.SetInt("Level", 0);
			PlayerPrefs.SetInt("Music", 1);
		}
		data = MyScriptsSaveData.GetManagerVars();

		// Sounds is instantiated only when no DontDestroyOnLoad component exists yet, so returning
		// to this scene does not spawn a second copy.
		if(FindObjectOfType<DontDestroyOnLoad>() == null)
        {
			Instantiate(Sounds);
		}


		ObjectManager.Instance.DestoryDic();
	}

    private void OnEnable()
    {
		mainCamera = Camera.main;

		if(GameObject.Find("Player") != null)
        {
			player = GameObject.Find("Player").transform.GetComponent<PlayerControl>();
		}
		// Puts the player at the origin at z 1 each time the home screen is shown; camera
		// following stays off until play starts.
		player.transform.position = new Vector3(0, 0, 1);
		mainCamera.transform.GetComponent<CameraFlower>().enabled = false;

		Init();
	}

    private void Update()
    {
		PlayerMove();


	}

    private void Init()
	{
        CharNum = PlayerPrefs.GetInt("Chars");
        kinfeNum = PlayerPrefs.GetInt("Kinfes");
        colorNum = PlayerPrefs.GetInt("Colors");

        // An empty stored name leaves the field's scene default in place.
        if (PlayerPrefs.GetString("Name") != string.Empty)
        {
            nameText.text = PlayerPrefs.GetString("Name");
        }

		MusicInit();
		SoundController.Instance.PlayMusic("Bg");
        InitStartGameSprite();
		SdkTools.ReporterManager.Instance.TrackEvent("Home_Show", "", "");

        // When JudgeTime returns true, the sign-in panel opens after a 0.5 second delay through a
        // coroutine on this object.
        if (signIn.GetComponent<SignInPanel>().JudgeTime())
        {
			StartCoroutine(DelayToInvoke.DelayToInvokeDo(()=> 
			{
                OnSignInClick();
			},0.5f));
        }
	}

    public void OnPlayClick()
    {
        // Before the first-run flag is set, Play only opens the guide; the game is then started
        // from OnGuidanceCloseClick instead.
        if(PlayerPrefs.GetInt("Game") != 1)
        {
			GuidancePanel.SetActive(true);
			return;
        }
            FindObjectOfType<GoldContorll>().gameObject.SetActive(false);
			FindObjectOfType<GradeControl>().gameObject.SetActive(false);
            gameManager.SetActive(true);
            GameManager.instance.IsPlay = true;
            InGamePanel.SetActive(true);
            SoundController.Instance.PlayMusic("Btn");
			mainCamera.transform.GetComponent<CameraFlower>().enabled = true;

			GameManager.instance.AdsStartTime = Time.realtimeSinceStartup;

			SdkTools.ReporterManager.Instance.TrackEvent("Home_Play_Click", "", "");

		// Deactivating this object also stops Update, so press and release sprite swapping ends
		// once play begins.
		this.gameObject.SetActive(false);
    }

    public void OnCoolClick()
    {
		coolPanel.gameObject.SetActive(true);
		// Moves the panel over 0.6 s to the screen's centre x and y = height / 3.5, e.g. about
		// 548.6 px on a 1920 px tall screen, and lifts the player to y 3.
		coolPanel.rectTransform.DOMove(new Vector3(Screen.width/2,Screen.height/3.5f,0), 0.6f);
		player.transform.position = new Vector3(0, 3, 1);
		this.gameObject.SetActive(false);
	}

    public void OnSignInClick()
    {
		signIn.transform.parent.gameObject.SetActive(true);

		SdkTools.ReporterManager.Instance.TrackEvent("Sign_Show", "", "");
		signIn.transform.parent.GetComponent<Image>().rectTransform.DOMove(new Vector3(Screen.width / 2, Screen.height / 2, 0), 0.3f);
	}

	public void OnSettingClick()
    {
		settingPanel.rectTransform.DOMove(new Vector3(Screen.width / 2, Screen.height / 2, 0), 0.3f);
		SdkTools.ReporterManager.Instance.TrackEvent("Setting_Show", "", "");
	}

	public void OnSettingEnterClick()
    {
		// Closing slides the panel to twice the screen height, off the top, then saves the typed
		// name through NameText.
		settingPanel.rectTransform.DOMove(new Vector3(Screen.width / 2, Screen.height * 2, 0), 0.3f);
		NameText();
    }

	public void OnPlayMusicClick()
    {
		SoundController.Instance.IsOpen = false;
		SoundController.Instance.CloseMusic("Bg");
		closeMusicBtn.gameObject.SetActive(true);
		SdkTools.ReporterManager.Instance.TrackEvent("Setting_Sound_Click", "", "");

		// Music 0 is read by MusicInit on the next home screen to start with music off.
		PlayerPrefs.SetInt("Music", 0);
	}

	public void OnCloseMusicClick()
    {
		SoundController.Instance.IsOpen = true;
		SoundController.Instance.PlayMusic("Bg");
		closeMusicBtn.gameObject.SetActive(false);
		openMusicBtn.gameObject.SetActive(true);

		SdkTools.ReporterManager.Instance.TrackEvent("Setting_Sound_Click", "", "");
		PlayerPrefs.SetInt("Music", 1);
	}

	/// <summary>
	/// Shake 1 pairs with closeShakeBtn shown, matching the else branch in MusicInit.
	/// </summary>
	public void OnPlayShakeClick()
    {
		closeShakeBtn.gameObject.SetActive(true);
		SdkTools.ReporterManager.Instance.TrackEvent("Setting_Shake_Click", "", "");

		PlayerPrefs.SetInt("Shake", 1);
	}

	public void OnCloseShakeClick()
    {
		closeShakeBtn.gameObject.SetActive(false);
		SdkTools.ReporterManager.Instance.TrackEvent("Setting_Shake_Click", "", "");
		openShakeBtn.gameObject.SetActive(true);
		PlayerPrefs.SetInt("Shake", 0);
	}

	public void OnHelpBtnClick()
    {
		SdkTools.ReporterManager.Instance.TrackEvent("Speed_Hlep_Click", "", "");
		GuidancePanel.SetActive(true);
	}

	public void OnGuidanceNextClick()
    {
		// The guide has two pages as children 0 and 1; Next swaps from the first to the second.
		GuidancePanel.transform.GetChild(0).gameObject.SetActive(false);
		GuidancePanel.transform.GetChild(1).gameObject.SetActive(true);
	}

	public void OnGuidanceCloseClick()
    {
		// Resets to the first page so the guide opens there next time.
		GuidancePanel.transform.GetChild(0).gameObject.SetActive(true);
		GuidancePanel.transform.GetChild(1).gameObject.SetActive(false);
		GuidancePanel.SetActive(false);

        // Only the first close, while Game is unset, marks the guide as seen and starts the game;
        // later closes after the help button just hide the panel.
        if (PlayerPrefs.GetInt("Game") != 1)
        {
			PlayerPrefs.SetInt("Game", 1);
		} else
        {
			return;
        }

		FindObjectOfType<GoldContorll>().gameObject.SetActive(false);
		FindObjectOfType<GradeControl>().gameObject.SetActive(false);
		gameManager.SetActive(true);
		GameManager.instance.IsPlay = true;
		InGamePanel.SetActive(true);
		SoundController.Instance.PlayMusic("Btn");
		NameText();
		mainCamera.transform.GetComponent<CameraFlower>().enabled = true;

		GameManager.instance.AdsStartTime = Time.realtimeSinceStartup;
		SdkTools.ReporterManager.Instance.TrackEvent("Home_Play_Click", "", "");

		this.gameObject.SetActive(false);
	}

	private void MusicInit()
    {
        // On a missing key Music would read 0, but Awake writes 1 on every wake before the
        // first-run flag is set.
        if (PlayerPrefs.GetInt("Music") == 0)
        {
			FindObjectOfType<SoundController>().IsOpen = false;
			closeMusicBtn.gameObject.SetActive(true);
        } else
        {
			FindObjectOfType<SoundController>().IsOpen = true;
			closeMusicBtn.gameObject.SetActive(false);
			openMusicBtn.gameObject.SetActive(true);
		}

        if (PlayerPrefs.GetInt("Shake") == 0)
        {
			closeShakeBtn.gameObject.SetActive(false);
			openShakeBtn.gameObject.SetActive(true);
		} else
        {
			closeShakeBtn.gameObject.SetActive(true);
			openShakeBtn.gameObject.SetActive(false);
		}
    }

	public void OnPowerfulPanel()
    {
		PowerfulPanel.gameObject.SetActive(true);
		PowerfulPanel.rectTransform.DOMove(new Vector3(Screen.width / 2, Screen.height / 2, 0), 0.3f);

		SdkTools.ReporterManager.Instance.TrackEvent("Stronger_Show", "", "");
		// The listener is added on each open and removed only when the close tween finishes in
		// ExitPowerfulPanel.
		MsgDispatcher.AddEventListener("Ads_RewardShowPlay", ShowRewardAdsFinish);

		// The reward button is enabled only when the ad slot reports ready at the moment the panel
		// opens.
		if (!SdkTools.AdsManager.Instance.IsRewardReady(SdkTools.AdsDefine.SlotIdDefine.rewardId1))
		{
			powerfulBtn.interactable = false;
		}
		else
		{
			powerfulBtn.interactable = true;
		}
	}

	public void ExitPowerfulPanel()
    {
		SdkTools.ReporterManager.Instance.TrackEvent("Stronger_Close_Click", "", "");
		PowerfulPanel.rectTransform.DOMove(new Vector3(Screen.width / 2, -Screen.height/1.3f, 0), 0.3f).OnComplete(()=> 
		{
			MsgDispatcher.RemoveEventListener("Ads_RewardShowPlay", ShowRewardAdsFinish);
			PowerfulPanel.gameObject.SetActive(false);
		});
		
	}

	public void OnPowerfulClick()
    {
		SdkTools.ReporterManager.Instance.TrackEvent("Stronger_Play_Click", "", "");
		ShowRewardAds();
    }

	void NameText()
    {
        // An empty field stores Player under both Name and ResetName, so the comparison below sees
        // no change and sends no rename event.
        if (nameText.text == string.Empty)
        {
			PlayerPrefs.SetString("Name", "Player");
			PlayerPrefs.SetString("ResetName", "Player");
        }
        else
        {
			PlayerPrefs.SetString("Name", nameText.text);
		}

		// ResetName keeps the last reported name, so Change_Name fires once per real change, e.g.
		// Player to Ann sends it and saving Ann again does not.
		if (PlayerPrefs.GetString("ResetName") != PlayerPrefs.GetString("Name"))
        {
			SdkTools.ReporterManager.Instance.TrackEvent("Change_Name", "", "");
			PlayerPrefs.SetString("ResetName", PlayerPrefs.GetString("Name"));
		}
    }

	//玩家移动方法（点击状态）
	void PlayerMove()
    {
		if (Input.GetMouseButtonDown(0))
        {
            // Presses while a UI element such as a button or the name field is selected are
            // ignored.
            if(EventSystem.current.currentSelectedGameObject != null)
            {
				return;
            }

			player.center.state = KinfeState.attack;
			player.players.GetComponent<SpriteRenderer>().sprite = data.Roles[CharNum].roleColors[colorNum].attack;
			player.center.isCenterRig = false;
		}

        // Release is not filtered by UI selection, so every release returns the player to defense.
        if (Input.GetMouseButtonUp(0))
        {
			player.center.state = KinfeState.defense;
			player.players.GetComponent<SpriteRenderer>().sprite = data.Roles[CharNum].roleColors[colorNum].defense;
			player.center.isCenterRig = false;
		}
	}

	//初始化初始游戏小人图片
	private void InitStartGameSprite()
    {
        // The count comes from the selected knife entry; with isPowerful six more are added, e.g.
        // 4 becomes 10, and the rebuild is skipped when the ring already has at least that many
        // children.
        int count = data.kinfes[kinfeNum].KinfeNum;
        if (isPowerful)
        {
            if(player.center.transform.childCount >= count + 6)
            {
				return;
            }

			count += 6;
        }

        

		// Destroy takes effect at the end of the frame, so childCount stays fixed during the loop
		// and every old knife is removed.
		if (player.center.transform.childCount > 0)
		{
			for (int i = 0; i < player.center.transform.childCount; i++)
			{
				Destroy(player.center.transform.GetChild(i).gameObject);
			}
		}

		for (int i = 0; i < count; i++)
        {
			GameObject kinfe = Instantiate(data.kinfes[kinfeNum].kinfePrb, player.center.transform);
			kinfe.layer = player.center.gameObject.layer;
            kinfe.name = data.kinfes[kinfeNum].kinfePrb.name;
        }

        player.players.gameObject.GetComponent<SpriteRenderer>().sprite = data.Roles[CharNum].roleColors[colorNum].defense;

		// Child 2 of the player holds one defense object; the old one is destroyed before the new
		// one, picked from Roles[0] by colour, is spawned.
		if (player.transform.GetChild(2).childCount > 0)
		{
			Destroy(player.transform.GetChild(2).GetChild(0).gameObject);
		}

		GameObject defense = Instantiate(data.Roles[0].defense[colorNum], player.transform.GetChild(2));
		defense.transform.position = player.transform.GetChild(2).position;
	}

    void ShowRewardAds()
    {
		SdkTools.AdsManager.Instance.ShowRewardAds(SdkTools.AdsDefine.SlotIdDefine.rewardId1);
		Debug.Log("播放");
    }

	/// <summary>
	/// Handler for Ads_RewardShowPlay: parms[0] is the slot id and parms[1] whether the ad
	/// completed; other slots are ignored.
	/// </summary>
	void ShowRewardAdsFinish(params object[] parms)
	{
		Debug.Log("方法回调");
		if (parms.Length > 0)
		{
			string adsID = parms[0] as string;
            Debug.Log(adsID);

			Debug.Log(Convert.ToBoolean(parms[1]));
			if (adsID == SdkTools.AdsDefine.SlotIdDefine.rewardId1)
			{
				// A completed reward grants the powered state, rebuilds the knives and disables
				// the button until the panel is next opened.
				if(Convert.ToBoolean(parms[1]) && adsID == SdkTools.AdsDefine.SlotIdDefine.rewardId1)
				{
					Debug.Log("播放完成");
					isPowerful = true;
					InitStartGameSprite();
					powerfulBtn.interactable = false;
					SdkTools.ReporterManager.Instance.TrackEvent("Ad_Real_Show", adsID, "");
					SdkTools.ReporterManager.Instance.TrackEvent("Ad_Video_Success_Times", "", "");
				}
                else
                {
					SdkTools.ReporterManager.Instance.TrackEvent("Ad_Video_Fail_Times", "", "");
				}
				// The slot is reloaded after every result, success or failure, so a later opening
				// can find it ready.
				SdkTools.AdsManager.Instance.LoadRewardAds(SdkTools.AdsDefine.SlotIdDefine.rewardId1);
			}
		}
	}
}
