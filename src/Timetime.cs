/*
 * Counts a round down from 150 seconds, writing minutes and seconds into two text fields each
 * frame, and ends the round through GameManager at zero. At fixed remaining times it drops props,
 * shows warning and hint banners, calls RandomKinfeNode and tells every WallContral to start its
 * next shrink stage. The isOpen flag alternates from stage to stage, so each stage fires once and
 * only after the one before it.
 */
using System;
using System.Text;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Timetime : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Overrides the field's 60 initializer; the round lasts 150 seconds.
        targetTime = 150f;
        timeText = GetComponent<Text>();

    }
    private Text timeText;
    public Image hint;
    public Image warning;
    public Text SeText;
    /// <summary>
    /// Set once the prop drop in the 120 to 130 second window has run.
    /// </summary>
    bool isLoad;
    private float targetTime = 60.0f;
    private TimeSpan time;
    /// <summary>
    /// Stage gate: set at 100, cleared at 90, set at 60, cleared at 30 and set at 10. Each window
    /// is one to two seconds wide, so a longer frame can skip a stage, and the gate then blocks the
    /// next stage too. Example: missing 90 leaves isOpen true, so 60 is skipped and 30 still fires.
    /// </summary>
    bool isOpen;
    void Update()
    {
        if (GameManager.instance.IsGameOver)
        {

            return;
        }

        targetTime -= Time.deltaTime;
        if (!GameManager.instance.IsGameOver)
        {


            if (targetTime > 99 && targetTime < 101)
            {
                if (!isOpen)
                {
                    warning.gameObject.SetActive(true);
                    warning.rectTransform.DOMove(new Vector3(Screen.width / 2, Screen.height / 3.5f, 0), 0.5f);
                    StartCoroutine(DelayToInvoke.DelayToInvokeDo(() =>
                    {
                        warning.gameObject.SetActive(false);
                    }, 2.5f));
                    SoundController.Instance.PlayMusic("Hint");
                    isOpen = true;
                    NodeControl.instance.RandomKinfeNode(1);
                }


            }

            // First shrink stage for all walls, plus one prop of each type 1 to 5.
            if (targetTime > 89.5 && targetTime < 90.5)
            {

                if (isOpen)
                {
                    var walls = FindObjectsOfType<WallContral>();
                    GameManager.instance.LoadProp(2, 1);
                    GameManager.instance.LoadProp(1, 1);
                    GameManager.instance.LoadProp(4, 1);
                    GameManager.instance.LoadProp(3, 1);
                    GameManager.instance.LoadProp(5, 1);
                    for (int i = 0; i < walls.Length; i++)
                    {
                        walls[i].MoveWalls(1, true);
                    }
                    isOpen = false;
                }
            }



            // Second shrink stage, with the same props and another RandomKinfeNode call.
            if (targetTime > 59.5 && targetTime < 60.5)
            {
               
                if (!isOpen)
                {
                    var walls = FindObjectsOfType<WallContral>();
                    GameManager.instance.LoadProp(1, 1);
                    GameManager.instance.LoadProp(3, 1);
                    GameManager.instance.LoadProp(2, 1);
                    GameManager.instance.LoadProp(4, 1);
                    GameManager.instance.LoadProp(5, 1);
                    NodeControl.instance.RandomKinfeNode(1);
                    for (int i = 0; i < walls.Length; i++)
                    {
                        walls[i].MoveWalls(2, true);
                    }
                    isOpen = true;
                }



            }

            // Third and last shrink stage, with three props and the hint banner.
            if (targetTime > 29.5 && targetTime < 30.5)
            {
                
                if (isOpen)
                {
                    var walls = FindObjectsOfType<WallContral>();
                    GameManager.instance.LoadProp(1, 1);
                    GameManager.instance.LoadProp(3, 1);
                    GameManager.instance.LoadProp(5, 1);
                    hint.gameObject.SetActive(true);
                    hint.rectTransform.DOMove(new Vector3(Screen.width / 2, Screen.height / 3.5f, 0), 0.5f);
                    StartCoroutine(DelayToInvoke.DelayToInvokeDo(() =>
                    {
                        hint.gameObject.SetActive(false);
                    }, 2.5f));
                    for (int i = 0; i < walls.Length; i++)
                    {
                        walls[i].MoveWalls(3, true);
                        isOpen = false;
                    }
                  
                }

            }
            if (targetTime > 9.5 && targetTime < 10.5)
            {
               
                if (!isOpen)
                {
                    GameManager.instance.LoadProp(1, 1);
                    GameManager.instance.LoadProp(5, 1);
                    isOpen = true;
                }

            }


            // Reaching zero sets the hint and ends the round. From the next frame the early return
            // stops the countdown, and the texts keep their last values.
            if (targetTime <= 0.0f)
            {
                InGame.HintStr = "Time out！";

                GameManager.instance.IsGameOver = true;


            }
            else
            {
                time = TimeSpan.FromSeconds(targetTime);

                // Minutes never exceed 2 in a 150 second round, so a fixed leading 0 always gives
                // two digits.
                minuteStr.Append("0");
                minuteStr.Append(time.Minutes);

                // Seconds are padded only in the windows where the seconds field is below 10:
                // 120–130 (2:00–2:09), 60–70 (1:00–1:09) and below 10. Example: 125.4 s becomes
                // TimeSpan 2:05, shown as "02" and "05".
                if (targetTime < 130 && targetTime > 120)
                {
                     
                    secondStr.Append("0");
                    if (!isLoad)
                    {
                        GameManager.instance.LoadProp(1, 1);
                        GameManager.instance.LoadProp(2, 1);
                        GameManager.instance.LoadProp(3, 1);
                        GameManager.instance.LoadProp(5, 1);
                        GameManager.instance.LoadProp(4, 1);
                        isLoad = true;
                    }
                }
                if (targetTime < 70 && targetTime > 60)
                {

                    secondStr.Append("0");
                }

                if (targetTime < 10)
                {
                    secondStr.Append("0");
                }
                secondStr.Append(time.Seconds);
                timeText.text = minuteStr.ToString();
                SeText.text = secondStr.ToString();
                // Both builders are reused every frame and emptied by setting Length to 0.
                minuteStr.Length = 0;
                secondStr.Length = 0;
            }
        }

    }
    StringBuilder minuteStr = new StringBuilder();
    StringBuilder secondStr = new StringBuilder();
}
