/*
 * Builds a live score board for the level, with one row for the player plus one per leader, then
 * each frame writes current knife counts into the rows and animates two rows past each other when
 * a lower row's count overtakes the one above. NumTextList holds the count texts in display order,
 * which changes as rows swap, while transform children stay in creation order. IsSwop and the two
 * saved positions carry one swap animation across frames.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RankingList : MonoBehaviour
{
    private bool IsSwop;
    Vector2 swopPos1;
    Vector2 swopPos2;

    private int levelNum;
    private MyScriptsSaveData data;
    public GameObject rankItem;
    public Sprite playerSprite;

    private List<Text> NumTextList = new List<Text>();
    private void Start()
    {
        data = MyScriptsSaveData.GetManagerVars();
        levelNum = PlayerPrefs.GetInt("Level");
        Init();
    }

    private void Update()
    {
        // Once the game is over, counts and ordering freeze.
        if(GameManager.instance.IsGameOver)
        {
            return;
        }

        for (int i = 0; i < NumTextList.Count; i++)
        {
            if(i == 0)
            {
                if(FindObjectOfType<PlayerControl>() != null)
                {
                    // Row 0 is the player; with i at 0 this reads child 0 of child 0, the count
                    // text, and 0 is shown once no PlayerControl remains.
                    transform.GetChild(i).GetChild(i).GetComponent<Text>().text = FindObjectOfType<PlayerControl>().center.KinfeNum.ToString();
                } else
                {
                    transform.GetChild(i).GetChild(i).GetComponent<Text>().text = 0.ToString();
                }
            } else
            {
                // Row i belongs to leaders[i - 1] by child index, so counts reach the right row
                // whatever its place on screen.
                transform.GetChild(i).GetChild(0).GetComponent<Text>().text = GameManager.instance.leaders[i - 1].GetComponent<Leader>().center.KinfeNum.ToString();
                RectTransform rectLow = null;
                RectTransform rectUp = null;
                // The sort pass runs inside the loop for each leader row, walking from the bottom
                // up and comparing neighbours in NumTextList.
                for (int j = NumTextList.Count - 1; j > 0; j--)
                {
                    if (int.Parse(NumTextList[j].text) > int.Parse(NumTextList[j - 1].text))
                    {
                        // On the first out-of-order pair, both rows and their starting positions
                        // are captured and IsSwop is set.
                        if (!IsSwop)
                        {
                            rectLow = NumTextList[j].transform.parent.GetComponent<RectTransform>();
                            rectUp = NumTextList[j - 1].transform.parent.GetComponent<RectTransform>();

                            swopPos1 = rectLow.anchoredPosition;
                            swopPos2 = rectUp.anchoredPosition;
                            IsSwop = true;
                        }
                        // Each row moves at most 2 units per step toward the other's start, e.g.
                        // rows 60 units apart need 30 steps.
                        rectLow.anchoredPosition = Vector2.MoveTowards(rectLow.anchoredPosition, swopPos2, 2);
                        rectUp.anchoredPosition = Vector2.MoveTowards(rectUp.anchoredPosition, swopPos1, 2);
                        // When both arrive, the texts swap in NumTextList so the list matches the
                        // new order; otherwise j++ cancels the loop's decrement and the same pair
                        // is moved again.
                        if (rectLow.anchoredPosition == swopPos2 && rectUp.anchoredPosition == swopPos1)
                        {
                            IsSwop = false;
                            Text text = NumTextList[j];
                            NumTextList[j] = NumTextList[j - 1];
                            NumTextList[j - 1] = text;
                        }
                        else
                        {
                            j++;
                        }
                    }
                }
            }
        }
    }

    void Init()
    {
        // LevelLeader + 1 rows: index 0 for the player, 1 to LevelLeader for leaders[i - 1].
        for (int i = 0; i < data.levels[levelNum].LevelLeader + 1; i++)
        {
            GameObject obj = Instantiate(rankItem, transform);
            Text num = obj.transform.GetChild(0).GetComponent<Text>();
            NumTextList.Add(num);

            if (i == 0)
            {
                obj.transform.GetChild(1).GetComponent<Image>().sprite = FindObjectOfType<PlayerControl>().players.GetComponent<SpriteRenderer>().sprite;
                // The player's row also gets a background Image with playerSprite, added at run
                // time.
                obj.AddComponent<Image>();
                obj.GetComponent<Image>().sprite = playerSprite;
                obj.transform.GetChild(2).GetComponent<Text>().text = FindObjectOfType<PlayerControl>().center.Name;
            } else
            {
                int roleNum = GameManager.instance.leaders[i - 1].GetComponent<Leader>().roleSpriteNum;
                int colorNum = GameManager.instance.leaders[i - 1].GetComponent<Leader>().roleColorNum;
                obj.transform.GetChild(1).GetComponent<Image>().sprite = data.Roles[roleNum].roleColors[colorNum].defense;
                obj.transform.GetChild(2).GetComponent<Text>().text = GameManager.instance.leaders[i - 1].GetComponent<Leader>().center.Name;
            }
        }
    }
}
