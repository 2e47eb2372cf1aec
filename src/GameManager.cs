/*
 * Sets up a level when enabled: it reads the saved level index, then spawns leader characters with
 * random names, looks, knives and difficulty tiers. It also scatters obstacles and props, and asks
 * the node controller for knife pickups. Awake must run first because OnEnable reads the level
 * index and the save data that Awake loads, and NodeControl.instance supplies every spawn
 * position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Only the first instance to wake is stored; later ones leave it unchanged.
    /// </summary>
    public static GameManager instance;
    public bool IsPlay;
    public bool IsGameOver;
    public bool IsWin;

    int LevelNum;

    public Transform Obstacle;

    public MyScriptsSaveData data;

    public float AdsStartTime;

    public int kinfeTotleNum;

    public List<GameObject> leaders = new List<GameObject>();
    /// <summary>
    /// Pool of unused leader names. Init fills it from the save data and each spawned leader
    /// removes the name it takes, so names are not repeated within a level.
    /// </summary>
    public List<string> nameList = new List<string>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        LevelNum = PlayerPrefs.GetInt("Level");
        data = MyScriptsSaveData.GetManagerVars();
    }

    // Use this for initialization
    void Start()
    {
    }

    private void OnEnable()
    {
        Init();
        // Requires an active object named Player that has a PlayerControl; otherwise Find returns
        // null and this line throws before any spawning.
        GameObject.Find("Player").GetComponent<PlayerControl>().enabled = true;
        // Both counts come from the entry for the saved level, so that index must lie within
        // data.levels.
        int LeaderNum = data.levels[LevelNum].LevelLeader;
        int ObsNum = data.levels[LevelNum].LevelObstacle;


        int DiffOneNum = 0;
        int DiffTwoNum = 0;
        int DiffThrNum = 0;
        GameObject leaderPrb = data.LeaderPrb;
        GameObject obstacleone = data.ObstaclePrbOne;
        GameObject obstacletwo = data.ObstaclePrbTwo;
        GameObject obstaclethr = data.ObstaclePrbThr;

        // If nameList runs empty, Random.Range(0, 0) returns 0 and indexing throws. The catch only
        // logs it and skips all remaining leaders and obstacles, while the props below still load.
        try
        {
            for (int i = 0; i < LeaderNum; i++)
            {
                int kinfeIndex = Random.Range(0, data.kinfes.Length);
                GameObject leader = Instantiate(leaderPrb);
                string Gname = "Leader" + (i + 1);

                leaders.Add(leader);

                leader.name = Gname;
                leader.transform.position = NodeControl.instance.RandomOneLeaderNode().position;
                // Each leader gets a layer named after it, such as Leader3, and its knives share
                // that layer; NameToLayer returns -1 when no layer has that name.
                leader.layer = LayerMask.NameToLayer(Gname);
                leader.transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer(Gname);

                int oneNameNum = Random.Range(0, nameList.Count);
                leader.GetComponent<Leader>().center.Name = nameList[oneNameNum];
                leader.GetComponent<Leader>().kinfeSubNum = kinfeIndex;
                nameList.RemoveAt(oneNameNum);

                int roleIndex = Random.Range(0, data.Roles.Length);
                int colorIndex = Random.Range(0, data.Roles[roleIndex].roleColors.Count);
                // The shown sprite comes from the random role and color. The defense prefab below
                // uses the same color index but always reads from the first role's list.
                leader.GetComponent<Leader>().leaders.GetComponent<SpriteRenderer>().sprite = data.Roles[roleIndex].roleColors[colorIndex].defense;

                leader.GetComponent<Leader>().leaders.gameObject.layer = leader.layer;

                // Only the first existing child of slot 2 is removed, and Destroy takes effect at
                // the end of the frame.
                if (leader.transform.GetChild(2).childCount > 0)
                {
                    Destroy(leader.transform.GetChild(2).GetChild(0).gameObject);
                }
                GameObject defense = Instantiate(data.Roles[0].defense[colorIndex], leader.transform.GetChild(2));
                defense.transform.position = leader.transform.GetChild(2).position;

                leader.GetComponent<Leader>().roleColorNum = colorIndex;
                leader.GetComponent<Leader>().roleSpriteNum = roleIndex;
                leader.GetComponent<Leader>().kinfeNum = kinfeIndex;

                // Leaders fill difficulty tiers in order. With LevelDiffOneNum 2 and
                // LevelDiffTwoNum 1, leaders 1 and 2 get tier 0 with 2 to 3 knives, and leader 3
                // gets tier 1 with 4 to 7. Leaders past all three quotas get no knives and keep
                // their default levelNum.
                if (DiffOneNum < data.levels[LevelNum].LevelDiffOneNum)
                {
                    // Integer Random.Range excludes the upper bound, so this yields 2 or 3.
                    int addNum = Random.Range(2, 4);
                    for (int j = 0; j < addNum; j++)
                    {
                        GameObject kinfe = Instantiate(data.kinfes[kinfeIndex].kinfePrb, leader.transform.GetChild(0));
                        kinfe.name = data.kinfes[kinfeIndex].kinfePrb.name;
                        kinfe.layer = LayerMask.NameToLayer(Gname);
                    }
                    leader.GetComponent<Leader>().levelNum = 0;
                    DiffOneNum++;
                }
                else if (DiffTwoNum < data.levels[LevelNum].LevelDiffTwoNum)
                {
                    int addNum = Random.Range(4, 8);

                    for (int j = 0; j < addNum; j++)
                    {
                        GameObject kinfe = Instantiate(data.kinfes[kinfeIndex].kinfePrb, leader.transform.GetChild(0));
                        kinfe.name = data.kinfes[kinfeIndex].kinfePrb.name;
                        kinfe.layer = LayerMask.NameToLayer(Gname);
                    }
                    leader.GetComponent<Leader>().levelNum = 1;
                    DiffTwoNum++;
                }
                else if (DiffThrNum < data.levels[LevelNum].LevelDiffThrNum)
                {
                    int addNum = Random.Range(8, 14);

                    for (int j = 0; j < addNum; j++)
                    {
                        GameObject kinfe = Instantiate(data.kinfes[kinfeIndex].kinfePrb, leader.transform.GetChild(0));
                        kinfe.name = data.kinfes[kinfeIndex].kinfePrb.name;
                        kinfe.layer = LayerMask.NameToLayer(Gname);
                    }
                    leader.GetComponent<Leader>().levelNum = 2;
                    DiffThrNum++;
                }



            }

            for (int j = 0; j < ObsNum; j++)
            {
                // Yields 1 to 4, so one of the four obstacle prefabs is chosen evenly and the
                // default case is never reached.
                int index = Random.Range(1, 5);
                switch (index)
                {
                    case 1:
                        GameObject oneObsPrb = Instantiate(obstacleone, Obstacle);
                        oneObsPrb.transform.position = NodeControl.instance.RandomOneObstacleNode().position;
                        break;
                    case 2:
                        GameObject twoObsPrb = Instantiate(obstacletwo, Obstacle);
                        twoObsPrb.transform.position = NodeControl.instance.RandomOneObstacleNode().position;
                        break;
                    case 3:
                        GameObject thrObsPrb = Instantiate(obstaclethr, Obstacle);
                        thrObsPrb.transform.position = NodeControl.instance.RandomOneObstacleNode().position;
                        break;
                    case 4:
                        GameObject fourObsPrb = Instantiate(data.ObstaclePrbFour, Obstacle);
                        fourObsPrb.transform.position = NodeControl.instance.RandomOneObstacleNode().position;
                        break;
                    default:
                        break;
                }


            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }

        // Spawns four speed props (only from level 1 on) and one weaponS prop; the absorb, protect
        // and weaponB cases are not requested here.
        LoadProp(1, 4);
        LoadProp(5, 1);

        // Knife pickups shrink with level but never drop below one: level 0 gives 4, level 2 gives
        // 2, and level 5 gives -1, which is raised to 1.
        int IntKinfeNum = 4 - PlayerPrefs.GetInt("Level");
        if (IntKinfeNum <1)
        {
            IntKinfeNum = 1;
        }

        NodeControl.instance.RandomKinfeNode(IntKinfeNum);
    }



    void Init()
    {
        // Appends rather than replaces, so any names already in the list stay in the pool.
        for (int i = 0; i < data.nameStr.Length; i++)
        {
            nameList.Add(data.nameStr[i]);
        }
    }

    /// <summary>
    /// Spawns num copies of the prop chosen by index at random content nodes, with no parent.
    /// Speed, absorb and protect props appear only once LevelNum is above 0, 1 and 2 respectively,
    /// and an unknown index spawns nothing.
    /// </summary>
    public void LoadProp(int index, int num)
    {
        GameObject speedProp = data.speedProp;
        GameObject absorbProp = data.absorbProp;
        GameObject protectProp = data.protectProp;
        GameObject weaponBProp = data.weaponBProp;
        GameObject weaponSProp = data.weaponSProp;


        for (int i = 0; i < num; i++)
        {
            switch (index)
            {
                case 1:
                    if (LevelNum > 0)
                    {
                        GameObject speed = Instantiate(speedProp, null);
                        speed.transform.position = NodeControl.instance.RandomContentNode().position;
                    }
                    break;
                case 2:
                    if (LevelNum > 1)
                    {
                        GameObject absorb = Instantiate(absorbProp, null);
                        absorb.transform.position = NodeControl.instance.RandomContentNode().position;
                    }
                    break;
                case 3:
                    if (LevelNum > 2)
                    {
                        GameObject protect = Instantiate(protectProp, null);
                        protect.transform.position = NodeControl.instance.RandomContentNode().position;
                    }
                    break;
                case 4:
                    GameObject weaponB = Instantiate(weaponBProp, null);
                    weaponB.transform.position = NodeControl.instance.RandomContentNode().position;
                    break;
                case 5:
                    GameObject weaponS = Instantiate(weaponSProp, null);
                    weaponS.transform.position = NodeControl.instance.RandomContentNode().position;
                    break;
                default:
                    break;
            }


        }
    }

}
