/*
 * A customization screen where the player previews, buys and equips characters and weapons, with
 * choices and gold stored in PlayerPrefs. Every OnEnable rewires the buttons, marks the stored
 * equipped items, then resets the preview state. Selection handlers change the live player object
 * (its sprite, the defense object under child 2 and the weapon copies under center), so the
 * preview shows on the real player. They store the chosen index in roleNum or armsNum and switch
 * between equip and buy buttons. Buy handlers spend gold and re-run selection, equip handlers save
 * the index, and gold display updates go through GoldContorll.instance.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CoolPanel : MonoBehaviour
{
	public GameObject mainPanel;

	public Image goldImg;

	public Text hintText;

	public Text luckText;

	public Button roleBtn;

	public Button armsBtn;

	private PlayerControl player;

	private MyScriptsSaveData data;

	private Image game;

	private Camera mainCamera;

	public GameObject rolePanel;

	private int roleNum;

	public GameObject roleParent;

	public Button roleEnterBtn;

	public List<Sprite> roleColorSprites;

	public Image roleColorImage;

	public Button RoleBuyBtn;

	private int armsNum;

	public GameObject armsParent;

	public GameObject armsPanel;

	public Button armsEnterBtn;

	public Button armsBuyBtn;

	private int changeColorNum;

	private void OnEnable()
	{
		Init();
		CoolInit();
	}

	private void Init()
	{
		mainCamera = Camera.main;
		game = GetComponent<Image>();
		data = MyScriptsSaveData.GetManagerVars();
		ReportUnlocks();
		// player is assigned only when an object named Player exists; ChangeRole,
		// ChangeRoleColres, ChangeArms and OnExitClick all use it.
		if (GameObject.Find("Player") != null)
		{
			player = GameObject.Find("Player").transform.GetComponent<PlayerControl>();
		}
		// Init runs on every enable, so each listener is removed before it is added; otherwise a
		// button would call its handler once more per reopening.
		roleBtn.onClick.RemoveListener(OnRoleBtnClick);
		armsBtn.onClick.RemoveListener(OnArmsBtnClick);
		roleEnterBtn.onClick.RemoveListener(OnRoleEnterClick);
		armsEnterBtn.onClick.RemoveListener(OnArmsEnterClick);
		RoleBuyBtn.onClick.RemoveListener(OnRoleBuyClick);
		armsBuyBtn.onClick.RemoveListener(OnArmsBuyClick);
		roleBtn.onClick.AddListener(OnRoleBtnClick);
		armsBtn.onClick.AddListener(OnArmsBtnClick);
		roleEnterBtn.onClick.AddListener(OnRoleEnterClick);
		armsEnterBtn.onClick.AddListener(OnArmsEnterClick);
		RoleBuyBtn.onClick.AddListener(OnRoleBuyClick);
		armsBuyBtn.onClick.AddListener(OnArmsBuyClick);
		SdkTools.ReporterManager.Instance.TrackEvent("Changes_Role_Show", string.Empty, string.Empty);
		SelectRoleBtnEnter();
		// Child 2 of each item is its equipped marker; clearing all first leaves it shown only on
		// the stored "Chars" index, which reads as 0 when the key was never saved.
		roleParent.transform.GetChild(PlayerPrefs.GetInt("Chars")).GetChild(2).gameObject.SetActive(true);
		SelectArmsBtnEnter();
		armsParent.transform.GetChild(PlayerPrefs.GetInt("Kinfes")).GetChild(2).gameObject.SetActive(true);
	}

	private void CoolInit()
	{
		SelectRoleBtnHint();
		SelectArmsBtnHint();
		hintText.text = string.Empty;
		luckText.text = string.Empty;
		changeColorNum = 0;
		// Color choice restarts at the first of the seven entries each time the panel opens.
		roleColorImage.sprite = roleColorSprites[0];
		roleEnterBtn.interactable = false;
		roleEnterBtn.gameObject.SetActive(true);
		RoleBuyBtn.gameObject.SetActive(false);
		armsEnterBtn.gameObject.SetActive(true);
		armsBuyBtn.gameObject.SetActive(false);
		// Reaching level 2 unlocks character 2 and level 1 unlocks weapon 1, using the same
		// "Role"+index and "Arms"+index flags the selection handlers read.
		if (PlayerPrefs.GetInt("Level") >= 2)
		{
			PlayerPrefs.SetInt("Role2", 1);
		}
		if (PlayerPrefs.GetInt("Level") >= 1)
		{
			PlayerPrefs.SetInt("Arms1", 1);
		}
		armsEnterBtn.transform.GetChild(0).GetComponent<Text>().text = "EQUIP";
		roleEnterBtn.transform.GetChild(0).GetComponent<Text>().text = "EQUIP";
	}

	public void OnRoleBtnClick()
	{
		// Child 1 of each tab button is its active indicator; switching tabs previews item 0 of
		// the new tab.
		armsBtn.transform.GetChild(1).gameObject.SetActive(false);
		roleBtn.transform.GetChild(1).gameObject.SetActive(true);
		armsPanel.SetActive(false);
		rolePanel.SetActive(true);
		OnSelectRoleClick(0);
		SdkTools.ReporterManager.Instance.TrackEvent("Changes_Role_Show", string.Empty, string.Empty);
	}

	public void OnArmsBtnClick()
	{
		roleBtn.transform.GetChild(1).gameObject.SetActive(false);
		armsBtn.transform.GetChild(1).gameObject.SetActive(true);
		rolePanel.SetActive(false);
		armsPanel.SetActive(true);
		OnSelectArmsClick(0);
		SdkTools.ReporterManager.Instance.TrackEvent("Changes_Weapon_Show", string.Empty, string.Empty);
	}

	/// <summary>
	/// Child 0 of each item is its selection highlight. Index 0 is always unlocked, a "Role"+index
	/// flag of 1 enables equip, and a locked index 3 shows the buy button and gold icon. Any other
	/// locked index just disables equip; for example index 2 before level 2 shows "Level Gold
	/// unlocked" with equip greyed out.
	/// </summary>
	public void OnSelectRoleClick(int index)
	{
		SelectRoleBtnHint();
		roleParent.transform.GetChild(index).GetChild(0).gameObject.SetActive(true);
		roleEnterBtn.gameObject.SetActive(true);
		RoleBuyBtn.gameObject.SetActive(false);
		ChangeRole(index);
		goldImg.gameObject.SetActive(false);
		SdkTools.ReporterManager.Instance.TrackEvent("Changes_Role_Click", string.Empty, string.Empty);
		if (PlayerPrefs.GetInt("Chars") == index)
		{
			roleEnterBtn.transform.GetChild(0).GetComponent<Text>().text = "EQUIPPED";
		}
		else
		{
			roleEnterBtn.transform.GetChild(0).GetComponent<Text>().text = "EQUIP";
		}
		if (index == 0)
		{
			luckText.text = "Unlock ";
			roleNum = index;
			hintText.text = "Nothing";
			roleEnterBtn.interactable = true;
			return;
		}
		if (PlayerPrefs.GetInt("Role" + index) == 1)
		{
			roleNum = index;
			RoleSelect(index);
			roleEnterBtn.interactable = true;
			luckText.text = "Unlock";
			return;
		}
		// roleNum must be set before RoleSelect, which reads it for the price check.
		roleNum = index;
		RoleSelect(index);
		if (index == 3)
		{
			roleEnterBtn.gameObject.SetActive(false);
			RoleBuyBtn.gameObject.SetActive(true);
			goldImg.gameObject.SetActive(true);
		}
		else
		{
			roleEnterBtn.interactable = false;
		}
	}

	/// <summary>
	/// Fills hint and luck texts for indexes 1 to 3; indexes outside that range clear both. Only
	/// case 3 sets the buy button's interactable state, comparing saved gold with the price of
	/// roleNum.
	/// </summary>
	private void RoleSelect(int index)
	{
		string hint = string.Empty;
		string luck = string.Empty;
		switch (index)
		{
		case 1:
			hint = "Speed + 5%";
			luck = "Gain with signing in for 3 days";
			break;
		case 2:
			hint = "Speed + 5%";
			luck = "Level Gold unlocked";
			break;
		case 3:
			hint = "Speed + 10%";
			luck = "3000";
			if (PlayerPrefs.GetInt("Gold") >= data.Roles[roleNum].rolePrice)
			{
				RoleBuyBtn.interactable = true;
			}
			else
			{
				RoleBuyBtn.interactable = false;
			}
			break;
		}
		hintText.text = hint;
		luckText.text = luck;
	}

	/// <summary>
	/// Checks gold again, since the button state may be stale, then sets the unlock flag and
	/// subtracts the price. For example, 3500 gold with a rolePrice of 3000 leaves 500. Re-running
	/// selection then takes the unlocked path and shows the equip button.
	/// </summary>
	public void OnRoleBuyClick()
	{
		if (PlayerPrefs.GetInt("Gold") >= data.Roles[roleNum].rolePrice)
		{
			PlayerPrefs.SetInt("Role" + roleNum, 1);
			PlayerPrefs.SetInt("Gold", PlayerPrefs.GetInt("Gold") - data.Roles[roleNum].rolePrice);
			OnSelectRoleClick(roleNum);
			GoldContorll.instance.RefreshGold();
		}
	}

	/// <summary>
	/// Selecting a role resets its color to index 0 and swaps the player's sprite. It replaces the
	/// object under player child 2 with a new defense instance placed at that child's position.
	/// </summary>
	private void ChangeRole(int num)
	{
		changeColorNum = 0;
		roleColorImage.sprite = roleColorSprites[0];
		player.players.GetComponent<SpriteRenderer>().sprite = data.Roles[num].roleColors[0].defense;
		Destroy(player.transform.GetChild(2).GetChild(0).gameObject);
		GameObject defense = Instantiate(data.Roles[0].defense[0], player.transform.GetChild(2));
		defense.transform.position = player.transform.GetChild(2).position;
	}

	public void LeftChangeColors()
	{
		// Wraps within 0..6, so moving left from 0 gives 6; the sprite, roleColors and defense
		// lists each need seven entries.
		changeColorNum--;
		if (changeColorNum < 0)
		{
			changeColorNum = 6;
		}
		ChangeRoleColres();
	}

	public void RightChangeColors()
	{
		changeColorNum++;
		if (changeColorNum > 6)
		{
			changeColorNum = 0;
		}
		ChangeRoleColres();
	}

	/// <summary>
	/// Applies changeColorNum to the color preview, the player's sprite and the defense object. It
	/// uses the same replace steps as ChangeRole.
	/// </summary>
	private void ChangeRoleColres()
	{
		SdkTools.ReporterManager.Instance.TrackEvent("Changes_Color_Click", string.Empty, string.Empty);
		roleColorImage.sprite = roleColorSprites[changeColorNum];
		player.players.GetComponent<SpriteRenderer>().sprite = data.Roles[roleNum].roleColors[changeColorNum].defense;
		Destroy(player.transform.GetChild(2).GetChild(0).gameObject);
		GameObject defense = Instantiate(data.Roles[0].defense[changeColorNum], player.transform.GetChild(2));
		defense.transform.position = player.transform.GetChild(2).position;
		// Destroy only takes effect at the end of the frame, so the replaced object still counts
		// as a child here. When more than one child remains, the one at index 0 is also queued for
		// destruction.
		if (player.transform.GetChild(2).childCount > 1)
		{
			Destroy(player.transform.GetChild(2).GetChild(0).gameObject);
		}
	}

	private void SelectRoleBtnHint()
	{
		for (int i = 0; i < roleParent.transform.childCount; i++)
		{
			roleParent.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
		}
	}

	private void SelectRoleBtnEnter()
	{
		for (int i = 0; i < roleParent.transform.childCount; i++)
		{
			roleParent.transform.GetChild(i).GetChild(2).gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Follows the same flow as role selection, except a locked weapon gets the buy button when its
	/// KinfePrice is above 0 rather than at a fixed index. Locked weapons priced 0 only get a
	/// disabled equip button.
	/// </summary>
	public void OnSelectArmsClick(int index)
	{
		SelectArmsBtnHint();
		ChangeArms(index);
		armsParent.transform.GetChild(index).GetChild(0).gameObject.SetActive(true);
		armsEnterBtn.gameObject.SetActive(true);
		armsBuyBtn.gameObject.SetActive(false);
		SdkTools.ReporterManager.Instance.TrackEvent("Changes_Weapon_Click", string.Empty, string.Empty);
		if (PlayerPrefs.GetInt("Kinfes") == index)
		{
			armsEnterBtn.transform.GetChild(0).GetComponent<Text>().text = "EQUIPPED";
		}
		else
		{
			armsEnterBtn.transform.GetChild(0).GetComponent<Text>().text = "EQUIP";
		}
		goldImg.gameObject.SetActive(false);
		if (index == 0)
		{
			luckText.text = "Unlock ";
			armsNum = index;
			hintText.text = "Opening fireworks+3";
			armsEnterBtn.interactable = true;
		}
		else if (PlayerPrefs.GetInt("Arms" + index) == 1)
		{
			armsNum = index;
			ArmsSelect(index);
			armsEnterBtn.interactable = true;
			luckText.text = "Unlock ";
		}
		else
		{
			armsNum = index;
			ArmsSelect(index);
			if (data.kinfes[index].KinfePrice > 0)
			{
				armsEnterBtn.gameObject.SetActive(false);
				armsBuyBtn.gameObject.SetActive(true);
				goldImg.gameObject.SetActive(true);
			}
			else
			{
				armsEnterBtn.interactable = false;
			}
		}
	}

	/// <summary>
	/// Uses the same steps as OnRoleBuyClick with the weapon price and the "Arms"+index flag.
	/// </summary>
	public void OnArmsBuyClick()
	{
		if (PlayerPrefs.GetInt("Gold") >= data.kinfes[armsNum].KinfePrice)
		{
			PlayerPrefs.SetInt("Arms" + armsNum, 1);
			PlayerPrefs.SetInt("Gold", PlayerPrefs.GetInt("Gold") - data.kinfes[armsNum].KinfePrice);
			OnSelectArmsClick(armsNum);
			GoldContorll.instance.RefreshGold();
		}
	}

	/// <summary>
	/// Cases 3, 4, 5, 7, 8 and 9 enable buying when saved gold covers the price of armsNum. Cases
	/// 1, 2 and 6 only show how the weapon is unlocked, and indexes outside 1..9 clear both texts.
	/// </summary>
	private void ArmsSelect(int index)
	{
		string hint = string.Empty;
		string luck = string.Empty;
		switch (index)
		{
		case 1:
			hint = "Opening fireworks+3";
			luck = "Level Silver unlocked";
			break;
		case 2:
			hint = "Opening fireworks+4";
			luck = "Gain with signing in for 2 days";
			break;
		case 3:
			hint = "Opening fireworks+5";
			luck = "400";
			if (PlayerPrefs.GetInt("Gold") >= data.kinfes[armsNum].KinfePrice)
			{
				armsBuyBtn.interactable = true;
			}
			else
			{
				armsBuyBtn.interactable = false;
			}
			break;
		case 4:
			hint = "Opening fireworks+5";
			luck = "400";
			if (PlayerPrefs.GetInt("Gold") >= data.kinfes[armsNum].KinfePrice)
			{
				armsBuyBtn.interactable = true;
			}
			else
			{
				armsBuyBtn.interactable = false;
			}
			break;
		case 5:
			hint = "Opening fireworks+6";
			luck = "900";
			if (PlayerPrefs.GetInt("Gold") >= data.kinfes[armsNum].KinfePrice)
			{
				armsBuyBtn.interactable = true;
			}
			else
			{
				armsBuyBtn.interactable = false;
			}
			break;
		case 6:
			hint = "Opening fireworks+6";
			luck = "Gain with signing in for 7 days";
			break;
		case 7:
			hint = "Opening fireworks+7";
			luck = "1500";
			if (PlayerPrefs.GetInt("Gold") >= data.kinfes[armsNum].KinfePrice)
			{
				armsBuyBtn.interactable = true;
			}
			else
			{
				armsBuyBtn.interactable = false;
			}
			break;
		case 8:
			hint = "Opening fireworks+7";
			luck = "1500";
			if (PlayerPrefs.GetInt("Gold") >= data.kinfes[armsNum].KinfePrice)
			{
				armsBuyBtn.interactable = true;
			}
			else
			{
				armsBuyBtn.interactable = false;
			}
			break;
		case 9:
			hint = "Opening fireworks+8";
			luck = "3000";
			if (PlayerPrefs.GetInt("Gold") >= data.kinfes[armsNum].KinfePrice)
			{
				armsBuyBtn.interactable = true;
			}
			else
			{
				armsBuyBtn.interactable = false;
			}
			break;
		}
		hintText.text = hint;
		luckText.text = luck;
	}

	private void SelectArmsBtnHint()
	{
		for (int i = 0; i < armsParent.transform.childCount; i++)
		{
			armsParent.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
		}
	}

	private void SelectArmsBtnEnter()
	{
		for (int i = 0; i < armsParent.transform.childCount; i++)
		{
			armsParent.transform.GetChild(i).GetChild(2).gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Because Destroy is deferred, childCount stays fixed during the loop and every existing
	/// weapon copy is queued. The loop then spawns KinfeNum new copies at center, so a KinfeNum of
	/// 3 gives three copies. Each copy takes center's layer and the prefab's name.
	/// </summary>
	private void ChangeArms(int num)
	{
		if (player.center.transform.childCount > 0)
		{
			for (int i = 0; i < player.center.transform.childCount; i++)
			{
				Destroy(player.center.transform.GetChild(i).gameObject);
			}
		}
		for (int j = 0; j < data.kinfes[num].KinfeNum; j++)
		{
			GameObject kinfe = Instantiate(data.kinfes[num].kinfePrb, player.center.transform);
			kinfe.transform.position = player.center.transform.position;
			kinfe.layer = player.center.gameObject.layer;
			kinfe.name = data.kinfes[num].kinfePrb.name;
		}
	}

	/// <summary>
	/// Saves the current color together with the role. Selecting a role resets the color to 0, so a
	/// color has to be picked after the role to be saved.
	/// </summary>
	public void OnRoleEnterClick()
	{
		PlayerPrefs.SetInt("Chars", roleNum);
		PlayerPrefs.SetInt("Colors", changeColorNum);
		SelectRoleBtnEnter();
		roleParent.transform.GetChild(roleNum).GetChild(2).gameObject.SetActive(true);
		roleEnterBtn.transform.GetChild(0).GetComponent<Text>().text = "EQUIPPED";
	}

	public void OnArmsEnterClick()
	{
		PlayerPrefs.SetInt("Kinfes", armsNum);
		SelectArmsBtnEnter();
		armsParent.transform.GetChild(armsNum).GetChild(2).gameObject.SetActive(true);
		armsEnterBtn.transform.GetChild(0).GetComponent<Text>().text = "EQUIPPED";
	}

	/// <summary>
	/// Slides this panel's Image to bottom-center over 0.3 s. The player is reset and the main
	/// panel shown at once, but this object is disabled only when the tween completes, so OnEnable
	/// runs again on the next show.
	/// </summary>
	public void OnExitClick()
	{
		Tween t = game.rectTransform.DOMove(new Vector3(Screen.width / 2, -Screen.height / 2f), 0.3f);
		player.transform.position = new Vector3(0f, 0f, 1f);
		mainPanel.SetActive(true);
		t.OnComplete(delegate
		{
			gameObject.SetActive(false);
		});
	}

	/// <summary>
	/// Each loop overwrites its string, so only the highest unlocked index is reported: weapons
	/// 1..9 and roles 1..3. A string stays empty when nothing in its range is unlocked.
	/// </summary>
	private void ReportUnlocks()
	{
		string weaponStr = string.Empty;
		string roleStr = string.Empty;
		for (int i = 1; i < 10; i++)
		{
			if (PlayerPrefs.GetInt("Arms" + i) == 1)
			{
				weaponStr = i + string.Empty;
			}
		}
		for (int j = 1; j < 4; j++)
		{
			if (PlayerPrefs.GetInt("Role" + j) == 1)
			{
				roleStr = j + string.Empty;
			}
		}
		SdkTools.ReporterManager.Instance.TrackEvent("Unlock_Weapon", weaponStr, string.Empty);
		SdkTools.ReporterManager.Instance.TrackEvent("Unlock_Role", roleStr, string.Empty);
	}
}
