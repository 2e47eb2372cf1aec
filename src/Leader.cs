/*
 * Drives a computer-controlled rival that grows with the knives gathered under its CenterPos child
 * and alternates between two phases each frame, switched by startSearch. While startSearch is
 * true, DetectionGame scans around the leader, sets searchPos and calls EndSearch. Otherwise
 * SearchTranPos walks toward searchPos and calls StartSearch to clear it and scan again. A
 * searchPos equal to Vector3.zero means there is no target. Trigger contacts absorb loose knives
 * and apply props, and once IsDead is set the next Update tears the leader down.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Leader : MonoBehaviour
{
    public int levelNum;
    private bool startSearch;
    private bool endSearch;
    public bool IsDead;

    public Vector3 searchPos;

    /// <summary>
    /// Built in Init as every layer except this object's own, so the scan in DetectionGame skips
    /// the leader and the knives moved onto its layer.
    /// </summary>
    private LayerMask layer;

    public CenterPos center;

    private PlayerControl player;

    private MyScriptsSaveData data;

    public SpriteRenderer renderers;

    public int kinfeSubNum;
    public int roleSpriteNum;
    public int roleColorNum;
    public int kinfeNum;

    public float speed = 6;
    private float radius = 5;

    public GameObject leaders;

    /// <summary>
    /// These are the child effect objects at indexes 6, 5 and 4. Each is shown while its matching
    /// prop is active.
    /// </summary>
    private GameObject absorbGame;
    private GameObject protectGame;
    private GameObject speedGame;
    private float scaleNum;

    public bool gameAni = true;
    /// <summary>
    /// aniFloat counts frames since the last sprite swap. Multiplied by the current Time.deltaTime,
    /// it approximates elapsed seconds and is compared against aniTime.
    /// </summary>
    private float aniFloat = 0;
    private float aniTime;

    private KinfeControl kinfe;

    /// <summary>
    /// Counts, across scans, how often a levelNum 2 leader that is not ahead met a defending knife.
    /// StartSearch does not reset it.
    /// </summary>
    private float defenseCount;
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        // IsDie disables this component, so a dead leader's teardown runs only once.
        if (!IsDead)
        {
            AinJudge();
            LeadersMagnify();
            PlayerGameAni();
            if (startSearch)
            {
                DetectionGame();
            }
            else
            {
                SearchTranPos();
            }
        }
        else
        {
            IsDie();
        }
    }

    void Init()
    {
        // Layer masks are bit sets: a leader on layer 9 gives 1 << 9 = 512, and the complement
        // below selects every other layer.
        layer = 1 << gameObject.layer;
        layer = ~layer;
        startSearch = true;
        // The child order is relied on throughout: 0 is the CenterPos holding the knives, 1 stays
        // active after death, 2 is scaled with the body, and 4 to 6 are the prop effects.
        center = transform.GetChild(0).GetComponent<CenterPos>();
        player = FindObjectOfType<PlayerControl>();
        data = MyScriptsSaveData.GetManagerVars();
        renderers = leaders.GetComponent<SpriteRenderer>();
        speedGame = transform.GetChild(4).gameObject;
        protectGame = transform.GetChild(5).gameObject;
        absorbGame = transform.GetChild(6).gameObject;
    }

    void LeadersMagnify()
    {
        // Scale grows by 1% per knife, so 30 knives give 1.3. At about 50 knives the factor
        // reaches 1.5, the update is skipped, and the last smaller scale is kept.
        scaleNum = center.KinfeNum * 0.01f + 1;
        if (scaleNum<1.5f)
        {
            leaders.transform.localScale = new Vector3(scaleNum, scaleNum, scaleNum);
            transform.GetChild(2).localScale = new Vector3(scaleNum, scaleNum, scaleNum);
            // The speed effect is kept at half the body's scale.
            speedGame.transform.localScale = new Vector3(leaders.transform.localScale.x/2, leaders.transform.localScale.y/2, leaders.transform.localScale.z/2);
        }
    }


    public void PlayerGameAni()
    {

        // AinJudge turns gameAni off while the loser sprite is shown, so that sprite is not
        // overwritten here.
        if (!gameAni)
        {
            return;
        }
        aniFloat++;
        // aniTime starts at 0, so the first call swaps at once. After that, each swap waits for
        // the random delay drawn below.
        if (aniFloat * Time.deltaTime > aniTime)
        {
            // Toggles between the two frames of the current state. Any other state keeps its
            // sprite but still draws a new delay.
            if (center.state == KinfeState.attack)
            {
                if (renderers.sprite == data.Roles[roleSpriteNum].roleColors[roleColorNum].attack)
                {
                    renderers.sprite = data.Roles[roleSpriteNum].roleColors[roleColorNum].attack1;
                }
                else
                {
                    renderers.sprite = data.Roles[roleSpriteNum].roleColors[roleColorNum].attack;
                }
            }
            if (center.state == KinfeState.defense)
            {
                if (renderers.sprite == data.Roles[roleSpriteNum].roleColors[roleColorNum].defense)
                {
                    renderers.sprite = data.Roles[roleSpriteNum].roleColors[roleColorNum].defense1;
                }
                else
                {
                    renderers.sprite = data.Roles[roleSpriteNum].roleColors[roleColorNum].defense;
                }
            }
            // The integer overload of Random.Range excludes the upper bound and gives 2 to 9, so
            // the next swap waits 0.2 to 0.9 seconds.
            aniTime = UnityEngine.Random.Range(2, 10);
            aniTime = aniTime * 0.1f;
            aniFloat = 0;
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.transform.tag.Contains("Kinfe"))
        {
            var kinfe = other.GetComponent<KinfeControl>();
            if (kinfe != null)
            {
                // Only knives in the normal state that sit on the Normal layer are taken. Other
                // knives are ignored here.
                if (kinfe.state == KinfeState.normal && other.gameObject.layer == LayerMask.NameToLayer("Normal"))
                {
                    ReplaceKinfeTexture(other);
                }
            }
        }
        else if (other.transform.tag.Contains("Porp"))
        {

            // Tags containing Porp mark props. Each handled type deactivates the prop object after
            // starting its effect, while an unlisted type leaves the prop active.
            var prop = other.transform.GetComponent<Prop>();
            switch (prop.type)
            {
                case propType.speed:
                    SpeedProp();
                    other.gameObject.SetActive(false);
                    break;
                case propType.absorb:
                    AbsorbProp();
                    other.gameObject.SetActive(false);
                    break;
                case propType.protect:
                    ProtectProp();
                    other.gameObject.SetActive(false);
                    break;
                case propType.weaponS:
                    // The small weapon prop adds 4 knives and the large one adds 8, spawned over
                    // time by the coroutine.
                    StartCoroutine(WeaponSProp(4));
                    other.gameObject.SetActive(false);
                    break;
                case propType.weaponB:
                    StartCoroutine(WeaponSProp(8));
                    other.gameObject.SetActive(false);
                    break;
            }
        }
    }
    private void OnCollisionEnter2D(Collision2D other)
    {
        // Bumping an obstacle or a wall swaps the current target for a random node. RandomPos
        // already ends the search, so the EndSearch call after it only repeats that.
        if (other.transform.tag.Contains("Obstacle"))
        {
            RandomPos();
            EndSearch();
        }
        if (other.transform.tag.Contains("Wall"))
        {
            RandomPos();
            EndSearch();
        }
    }

    /// <summary>
    /// Takes a touched knife into this leader's CenterPos. When the knife's object name differs
    /// from the leader's kind, it is swapped for a pooled knife of that kind. Either way the knife
    /// ends on the leader's layer and is flagged through IsJoinPos, IsRig, the center's isCenterRig
    /// and the static IsSettingPos.
    /// </summary>
    private void ReplaceKinfeTexture(Collider2D other)
    {
        var kinfe = other.GetComponent<KinfeControl>();
        // The knife is reparented under center only when this leader is not itself under a parent
        // tagged CenterPos.
        if (transform.parent == null || !transform.parent.tag.Contains("CenterPos"))
        {
            other.transform.parent = center.transform;
            if (other.transform.parent.tag == "CenterPos")
            {
                kinfe.center = other.transform.parent.GetComponent<CenterPos>();
            }
        }
        // The kind to match is the center's kinfeName. When that is empty, it is the name of the
        // first knife under child 0.
        string kName = center.kinfeName;
        if (kName == string.Empty)
        {
            kName = transform.GetChild(0).GetChild(0).name;
        }
       
        if (other.transform.name != kName)
        {
            // The touched knife goes back to the pool, and a pooled object named kName takes its
            // position. At the end the old object is detached from center.
            ObjectManager.Instance.RecyleOneObject(other.gameObject);
            var kinfeObject = ObjectManager.Instance.GetOneObjectName(kName);
            kinfeObject.transform.position = other.transform.position;
            kinfeObject.layer = gameObject.layer;
            var kinfeG = kinfeObject.GetComponent<KinfeControl>();
            if (kinfeObject.transform.parent == null)
            {
                kinfeObject.transform.parent = center.transform;
                if (kinfeObject.transform.parent.tag == "CenterPos")
                {
                    kinfeG.center = kinfeObject.transform.parent.GetComponent<CenterPos>();
                }
            }
         
            KinfeControl.IsSettingPos = true;
            kinfeG.center.isCenterRig = false;
            kinfeG.IsJoinPos = true;
            kinfeG.IsRig = false;
            other.transform.parent = null;
        }
        else
        {
            // Same kind: the touched knife is kept, and its collider stops being a trigger so it
            // collides physically.
            other.gameObject.layer = gameObject.layer;
            KinfeControl.IsSettingPos = true;
            kinfe.center.isCenterRig = false;
            kinfe.IsJoinPos = true;
            kinfe.IsRig = false;
            kinfe.box.isTrigger = false;
        }
    }

    void IsDie()
    {
        // Every child is hidden, then child 1 is shown again. Center is child 0, so it is hidden
        // along with the rest.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        transform.GetChild(1).gameObject.SetActive(true);
        center.gameObject.SetActive(false);
        if (IsDead)
        {
            // Walks backwards because setting the parent to null removes the child from center, so
            // a forward loop would skip every other knife. Each released knife is marked dead, and
            // the count is then reset to 0.
            for (int i = center.transform.childCount - 1; i >= 0; i--)
            {
                kinfe = center.transform.GetChild(i).GetComponent<KinfeControl>();
                kinfe.IsDead = true;
                kinfe.transform.parent = null;
            }
            center.KinfeNum = 0;
        }
        // Disabling this component stops Update. Destroying the Rigidbody2D takes the remains out
        // of the physics simulation.
        transform.GetComponent<SpriteRenderer>().enabled = false;
        transform.GetComponent<CircleCollider2D>().enabled = false;
        transform.GetComponent<Leader>().enabled = false;
        Destroy(GetComponent<Rigidbody2D>());
    }
    /// <summary>
    /// Casts a circle of radius 5 from the leader, swept 5 units along (1, 1), and acts on the
    /// first hit that decides something, then leaves the loop. Obstacles send the leader to a
    /// random node, and a player with fewer knives is chased. A normal-state knife is collected,
    /// and any other knife is judged by levelNum against its owner's knife count.
    /// </summary>
    void DetectionGame()
    {
        var hit = Physics2D.CircleCastAll(transform.position, radius, Vector2.one, radius, layer);
        if (hit.Length > 0)
        {
            for (int i = 0; i < hit.Length; i++)
            {
                var nodeG = hit[i].collider.gameObject;
                if (hit[i].collider.tag.Contains("Obstacle"))
                {
                    RandomPos();
                    break;
                }
                else if (hit[i].collider.tag.Contains("Player") && hit[i].transform.GetComponent<PlayerControl>().center.KinfeNum < center.KinfeNum)
                {
                    // A player is chased only when its center holds fewer knives than this
                    // leader's. Otherwise it is passed over and later hits are checked.
                    searchPos = hit[i].transform.position;
                    EndSearch();
                    break;
                }
                else if (hit[i].collider.tag.Contains("Kinfe"))
                {
                    kinfe = nodeG.transform.GetComponent<KinfeControl>();
                    if (kinfe.state != KinfeState.normal)
                    {
                        //攻击
                        if (levelNum==0)
                        {
                            // levelNum 0 avoids any owned knife that is not on the Player layer,
                            // and avoids a player knife once it holds more than 2 knives. With 2
                            // or fewer, it neither acts nor breaks, so the scan moves on to the
                            // next hit.
                            if (nodeG.layer != LayerMask.NameToLayer("Player"))
                            {
                                RandomPos();
                                break;
                            }
                            else
                            {
                                if (center.KinfeNum > 2)
                                {
                                    RandomPos();
                                    break;
                                }
                            }
                        }
                        //中立
                        else if (levelNum == 1)
                        {
                            // When ahead of the owner, knives on the Player layer are chased and
                            // other owners' knives are left for a random node.
                            if (center.KinfeNum > kinfe.center.KinfeNum)
                            {
                                if (kinfe.gameObject.layer == LayerMask.NameToLayer("Player"))
                                {
                                    searchPos = nodeG.transform.position;
                                    EndSearch();
                                    break;
                                }
                                else
                                {
                                    RandomPos();
                                    EndSearch();
                                    break;
                                }
                            }
                            else
                            {
                                // When not ahead, a tie sends the leader to a random node. When
                                // behind, a defending knife makes it open its own defense, and an
                                // attacking knife does too if it holds more than 2 knives. The
                                // break after this block ends the scan in each of these cases.
                                if (center.KinfeNum == kinfe.center.KinfeNum)
                                {
                                    RandomPos();
                                }
                                else
                                {
                                    if (kinfe.state == KinfeState.defense)
                                    {
                                        if (center.KinfeNum > kinfe.center.KinfeNum)
                                        {
                                            searchPos = nodeG.transform.position;
                                            EndSearch();
                                            break;
                                        }
                                        else
                                        {
                                            DefenseOpen();
                                            EndSearch();
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        if (center.KinfeNum > 2)
                                        {
                                            DefenseOpen();
                                            EndSearch();
                                            break;
                                        }
                                    }
                                }
                                break;
                            }
                        }
                        //防守
                        else if (levelNum == 2)
                        {
                            // levelNum 2 handles being ahead the same way as levelNum 1.
                            if (center.KinfeNum > kinfe.center.KinfeNum)
                            {
                                if (kinfe.gameObject.layer == LayerMask.NameToLayer("Player"))
                                {
                                    searchPos = nodeG.transform.position;
                                    EndSearch();
                                    break;
                                }
                                else
                                {
                                    RandomPos();
                                    EndSearch();
                                    break;
                                }
                            }
                            else
                            {
                                // When not ahead, a leader holding 2 or fewer knives, or facing an
                                // attacking knife, goes to a random node.
                                if (center.KinfeNum > 2)
                                {
                                    if (kinfe.state == KinfeState.defense)
                                    {
                                        // The first four meetings with a defending knife open
                                        // defense. From the fifth on, the leader targets a point 5
                                        // units beside the knife. For example, a knife at (10, 3)
                                        // with the leader at x 4 gives (5, 3, 1), and a knife at
                                        // (0, 3) with the leader at x 4 gives (5, -2, 1).
                                        defenseCount++;
                                        if (defenseCount>4.5f)
                                        {
                                            Debug.DrawLine(transform.position, hit[i].transform.position);
                                            if (nodeG != null)
                                            {
                                                if (nodeG.transform.position.x > transform.position.x)
                                                {
                                                    searchPos = new Vector3(nodeG.transform.position.x - 5, nodeG.transform.position.y, 1);
                                                }
                                                else
                                                {
                                                    searchPos = new Vector3(nodeG.transform.position.x + 5, nodeG.transform.position.y - 5, 1);
                                                }
                                                EndSearch();
                                                break;
                                            }
                                            
                                        }
                                        if (defenseCount>6.5f)
                                        {
                                            defenseCount = 0;
                                            break;
                                        }
                                        DefenseOpen();
                                        EndSearch();
                                        break;
                                    }
                                    else
                                    {
                                        RandomPos();
                                        EndSearch();
                                        break;
                                    }
                                }
                                else
                                {
                                    RandomPos();
                                    EndSearch();
                                    break;
                                }
                            }

                        }
                    }
                    else
                    {
                        // A knife in the normal state is walked to, so OnTriggerEnter2D can take
                        // it on contact.
                        searchPos = nodeG.transform.position;
                        EndSearch();
                        Debug.DrawLine(transform.position, hit[i].transform.position);
                        break;
                    }
                }
            }
        }
        // This also runs after a DefenseOpen branch, because those branches leave searchPos at
        // zero. Speed is 0 then, so the leader stays put until the queued StartSearch a second
        // later.
        if (searchPos == Vector3.zero)
        {
            RandomPos();
        }
    }

    void SearchTranPos()
    {
        // Because zero is the no-target marker, a target exactly at the world origin counts as
        // none and scanning restarts.
        if (searchPos != Vector3.zero)
        {
            transform.position = Vector3.MoveTowards(transform.position, searchPos, speed * Time.deltaTime);
            // levelNum 0 stops within 1 unit and turns to defense. Other levels rescan once they
            // are within 0.5 units.
            if (levelNum == 0)
            {
                // DefenseOpen stops the leader (speed 0) until its StartSearch, so it is queued once.
                if (Vector3.Distance(searchPos, transform.position) < 1 && speed > 0)
                {
                    EndSearch();
                    DefenseOpen();
                }
            }
            else
            {
                if (Vector3.Distance(searchPos, transform.position) <0.5f)
                {
                    StartSearch();
                }
            }
            
        }
        else
        {
            StartSearch();
        }
    }
    public void StartSearch()
    {
        // Clearing searchPos and setting startSearch make the next Update scan again. DefenseOpen
        // calls this method by name through Invoke, so it must keep this name.
        searchPos = Vector3.zero;
        startSearch = true;
        // 7.5 is the 1.5 times boost of SpeedProp applied to the base of 5. Setting it here
        // restores the boost after a defense pause has set speed to 0.
        if (IsSpeed)
        {
            speed = 7.5f;
        }
        else
        {
            speed = 5f;
        }
        center.state = KinfeState.attack;
        renderers.sprite = data.Roles[roleSpriteNum].roleColors[roleColorNum].attack;
    }
    void EndSearch()
    {
        startSearch = false;
    }

    /// <summary>
    /// Switches the formation to defense and holds the leader still for one second. Each call
    /// queues its own StartSearch, and the first one to fire ends the pause.
    /// </summary>
    void DefenseOpen()
    {
        center.state = KinfeState.defense;
        renderers.sprite = data.Roles[roleSpriteNum].roleColors[roleColorNum].defense;
        speed = 0;
        Invoke("StartSearch", 1);
    }
    public void RandomPos()
    {
        // Targets a random child of the NodeControl object, whether that child is active or not,
        // and switches the leader to moving.
        searchPos = NodeControl.instance.RandomOneKinfeNode().position;
        EndSearch();
    }

    int loserFrames;
    bool isJudgeNum;
    /// <summary>
    /// Shows a loser sprite when a leader that once reached 20 knives falls to 5 or fewer.
    /// isJudgeNum latches at 20, and loserFrames counts frames only while the count is 5 or less.
    /// At 60 frames per second, the sprite is set during the first 12 frames (about 0.2 s), and
    /// everything is restored after 121 frames. The restore waits while the count stays above 5.
    /// </summary>
    void AinJudge()
    {
        if (center.KinfeNum >= 20)
        {
            isJudgeNum = true;
        }
        if (isJudgeNum)
        {
            if (center.KinfeNum <= 5) 
            {
                //在这里加了0.2f的时间
                if (loserFrames*Time.deltaTime<0.2f)
                {
                    renderers.sprite = data.Roles[roleSpriteNum].roleColors[roleColorNum].loser;
                    gameAni = false;
                }
                loserFrames++;
            }
            //再线恢复1.8f的时间
            if (loserFrames*Time.deltaTime>2)
            {
                loserFrames = 0;
                isJudgeNum = false;
                if (center.state == KinfeState.attack)
                {
                    renderers.sprite = data.Roles[roleSpriteNum].roleColors[roleColorNum].attack;
                }
                if (center.state == KinfeState.defense)
                {
                    renderers.sprite = data.Roles[roleSpriteNum].roleColors[roleColorNum].defense;
                }
                gameAni = true;
            }
        }
    }

    //道具
    bool IsSpeed;
    bool IsAbsorb;
    public bool IsProtect;
    /// <summary>
    /// A pickup while the boost is active is ignored rather than extended. Speed is multiplied by
    /// 1.5, so 5 becomes 7.5 while a paused 0 stays 0. The action handed to
    /// DelayToInvoke.DelayToInvokeDo with 5 hides child 4, clears the flag and sets speed back to
    /// 5.
    /// </summary>
    public void SpeedProp()
    {
        if (!IsSpeed)
        {
            IsSpeed = true;
            speedGame.SetActive(true);
            speed = speed * 1.5f;
            StartCoroutine(DelayToInvoke.DelayToInvokeDo(()=> { IsSpeed = false; speedGame.SetActive(false); speed = 5; }, 5));
        }
    }
    /// <summary>
    /// Repeat pickups during the effect are ignored. The action given to
    /// DelayToInvoke.DelayToInvokeDo with 8 hides the effect and clears IsAbsorb.
    /// </summary>
    public void AbsorbProp()
    {
        if (!IsAbsorb)
        {
            absorbGame.SetActive(true);
            IsAbsorb = true;
            StartCoroutine(DelayToInvoke.DelayToInvokeDo(() => { absorbGame.SetActive(false); IsAbsorb = false; }, 8));
        }
    }
    /// <summary>
    /// Works like AbsorbProp with 5 instead of 8. IsProtect is public, so other components can read
    /// it.
    /// </summary>
    public void ProtectProp()
    {
        if (!IsProtect)
        {
            protectGame.SetActive(true);
            IsProtect = true;
            StartCoroutine(DelayToInvoke.DelayToInvokeDo(() => { protectGame.SetActive(false); IsProtect = false; }, 5));
        }
    }

    /// <summary>
    /// Spawns num knives one at a time, 1 unit above the leader at z 1. Each knife joins center 0.1
    /// s after it appears, and the next follows 0.2 s later, so 4 knives take about 1.2 s and 8
    /// take about 2.4 s. The name is reset to the prefab's because Instantiate appends (Clone),
    /// which would fail name comparisons such as the one in ReplaceKinfeTexture.
    /// </summary>
    public IEnumerator WeaponSProp(int num)
    {
        while (num>0)
        {
            GameObject game = Instantiate(data.kinfes[kinfeNum].kinfePrb, null);
            KinfeControl kinfe = game.GetComponent<KinfeControl>();
            game.transform.position = new Vector3(transform.position.x, transform.position.y + 1, 1);
            game.name = data.kinfes[kinfeNum].kinfePrb.name;
            var box = game.GetComponent<BoxCollider2D>();
            box.isTrigger = false;
            yield return new WaitForSeconds(0.1f);
            kinfe.center = center;
            kinfe.IsJoinPos = true;
            game.layer = gameObject.layer;
            kinfe.IsRig = false;
            KinfeControl.IsSettingPos = true;
            game.transform.parent = center.transform;
            num--;
            yield return new WaitForSeconds(0.2f);
        }
        InGame.instance.weaponText.gameObject.SetActive(false);
        yield break;
    }
}
