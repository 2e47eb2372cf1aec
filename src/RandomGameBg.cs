/*
 * Picks a random background sprite each time the object is enabled, applies it to every child
 * renderer, and gives all walls the matching wall sprite. The static instance keeps the first copy
 * to wake.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomGameBg : MonoBehaviour
{
    public static RandomGameBg instance;

    public Sprite wall1;
    public Sprite wall2;
    public Sprite wall3;

    public List<Sprite> gameBgs = new List<Sprite>();

    private MyScriptsSaveData data;

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
        data = MyScriptsSaveData.GetManagerVars();
    }

    private void OnEnable()
    {
        RandomBg();
    }

    public void RandomBg()
    {
        // Random.Range with int arguments excludes the upper bound, so index runs from 0 to Count
        // - 1.
        int index = Random.Range(0, gameBgs.Count);

        for (int i = 0; i < this.transform.childCount; i++)
        {
            this.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = gameBgs[index];
        }

        // Only indices 0 to 2 have wall sprites; with more than three backgrounds, higher indices
        // leave the walls unchanged.
        switch (index)
        {
            case 0:
                // Every child of each WallContral gets wall1; the cases below repeat this with
                // wall2 and wall3.
                WallContral[] walls = FindObjectsOfType<WallContral>();
                for (int i = 0; i < walls.Length; i++)
                {
                    for (int j = 0; j < walls[i].transform.childCount; j++)
                    {
                        walls[i].transform.GetChild(j).GetComponent<SpriteRenderer>().sprite = wall1;
                    }
                }
                break;
            case 1:
                WallContral[] walls1 = FindObjectsOfType<WallContral>();
                for (int i = 0; i < walls1.Length; i++)
                {
                    for (int j = 0; j < walls1[i].transform.childCount; j++)
                    {
                        walls1[i].transform.GetChild(j).GetComponent<SpriteRenderer>().sprite = wall2;
                    }
                }
                break;
            case 2:
                WallContral[] walls2 = FindObjectsOfType<WallContral>();
                for (int i = 0; i < walls2.Length; i++)
                {
                    for (int j = 0; j < walls2[i].transform.childCount; j++)
                    {
                        walls2[i].transform.GetChild(j).GetComponent<SpriteRenderer>().sprite = wall3;
                    }
                }
                break;
        }
    }
}
