/*
 * Shows the saved "Gold" total in its first child Text and adds gold, reachable through the static
 * instance set in Awake. Amounts up to 100 count up one unit every 0.01 s and save each step.
 * Larger amounts are added and saved at once. Both paths then increment InGame.instance.IsAniOver
 * and call IsAniOverGame when an InGame object exists.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class GoldContorll : MonoBehaviour
{
	public static GoldContorll instance;

	public Text GoldText;

	private int goldNum;

	private StringBuilder sb = new StringBuilder();

	private void Awake()
	{
		instance = this;
		GoldText = transform.GetChild(0).GetComponent<Text>();
	}

	private void OnEnable()
	{
		RefreshGold();
	}

	public void RefreshGold()
	{
		GoldText.text = PlayerPrefs.GetInt("Gold") + string.Empty;
	}

	public void AddGold(int num)
	{
		// Reads the saved total first so either path adds to the current value; for example 50
		// counts up over about half a second while 250 appears instantly.
		goldNum = PlayerPrefs.GetInt("Gold");
		if (num <= 100)
		{
			StartCoroutine(AddGoldIE(num));
		}
		else
		{
			// The count-up coroutine goes on from goldNum, so the lump sum is kept in it too.
			goldNum += num;
			PlayerPrefs.SetInt("Gold", goldNum);
			GoldText.text = PlayerPrefs.GetInt("Gold") + string.Empty;
			if (FindObjectOfType<InGame>() != null)
			{
				InGame.instance.IsAniOver++;
				InGame.instance.IsAniOverGame();
			}
		}
	}

	/// <summary>
	/// Saving after every increment keeps the gold already counted if the coroutine stops early.
	/// The shared StringBuilder is cleared by setting Length to 0.
	/// </summary>
	private IEnumerator AddGoldIE(int num)
	{
		for (int i = 0; i < num; i++)
		{
			goldNum++;
			PlayerPrefs.SetInt("Gold", goldNum);
			sb.Append(goldNum);
			sb.Append(string.Empty);
			GoldText.text = sb.ToString();
			sb.Length = 0;
			yield return new WaitForSeconds(0.01f);
		}
		if (FindObjectOfType<InGame>() != null)
		{
			InGame.instance.IsAniOver++;
			InGame.instance.IsAniOverGame();
		}
	}
}
