/*
 * Plays whole rounds through the engine's frame clock and checks what the game does: the set-up,
 * the clock's stages, pointer control, walls, knife pick-ups, props, clashes, kills, leader
 * movement and the paid results. Each test calls StartRound first, which clears the process
 * through World.Fresh, seeds the saved preferences and the random generator, and presses Play.
 * Freeze must come next when a test moves leaders by hand, because it lets the first frame run and
 * then switches their movement off. SetKnives and IntoPlayersRing arrange a ring or a clash.
 * EndWith forces the end of a round with fixed knife and kill counts, so that the results screens
 * can be checked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests
{
    /// <summary>
    /// The finders look objects up by scene name, so a test breaks if the scene's object names
    /// change.
    /// </summary>
    static string Text(string name) { return World.Get<Text>(name).text; }
    static PlayerControl Player { get { return World.Get<PlayerControl>("Player"); } }
    static Leader Leader(int n) { return World.Get<Leader>("Leader" + n); }
    static Leader[] Leaders { get { return Object.FindObjectsOfType<Leader>(); } }
    /// <summary>
    /// Counts the children of Nodes whose own active flag is on; these are the knife piles that
    /// have been switched on.
    /// </summary>
    static int ActivePiles { get { return World.Find("Nodes").transform.Cast<Transform>().Count(p => p.gameObject.activeSelf); } }

    /// <summary>A round at that rank, repeatable by the seed; the reward slots load first when asked.</summary>
    static void StartRound(int level = 0, int seed = 1, bool adsLoaded = false)
    {
        World.Fresh();
        // The same rank goes into both Level and isGrade, so the round and the rank display start
        // from one value.
        PlayerPrefs.SetInt("Game", 1);
        PlayerPrefs.SetInt("Level", level);
        PlayerPrefs.SetInt("isGrade", level);
        PlayerPrefs.SetString("Name", "Ada");
        PlayerPrefs.SetInt("Music", 1);
        // A same-day Time makes the sign-in check false (see SignInTests), so the daily panel is
        // not due when the menu opens.
        PlayerPrefs.SetString("Time", System.DateTime.Now.ToString());
        // With adsLoaded the menu runs 3.1 s, so the reward slots have loaded before Play is
        // pressed.
        World.Menu(adsLoaded);
        // Seeding after the menu and just before Play makes the round's random layout repeat for a
        // given seed; the counts asserted for level 1 with seed 2 rely on this.
        Random.InitState(seed);
        World.Click("Play");
    }

    /// <summary>No one dies, so that the round runs on.</summary>
    static void ProtectAll()
    {
        Player.IsProtect = true;
        foreach (Leader l in Leaders)
        {
            l.IsProtect = true;
        }
    }

    /// <summary>After the round's first frame, the leaders stand still along the top edge, away
    /// from the player and the knife piles.</summary>
    static void Freeze()
    {
        // One frame runs first so that the round's own first Update has placed everything before
        // the leaders are stopped.
        Engine.Step();
        int n = 0;
        foreach (Leader l in Leaders)
        {
            // Disabling the Leader component stops its updates, so a leader stays where the test
            // puts it until a test enables it again.
            l.enabled = false;
            // Leaders are spaced 4 units apart at y = 13, e.g. seven leaders at x = -10, -6, -2,
            // 2, 6, 10, 14.
            l.transform.position = new Vector3(-10 + 4 * n++, 13, 0);
        }
    }

    /// <summary>Gives the ring that many knives and lets it count them.</summary>
    static void SetKnives(CenterPos center, int count)
    {
        Transform ring = center.transform;
        // Removes the children past count. The second loop starts from ring.childCount, so it adds
        // only when the ring had fewer than count.
        for (int i = count; i < ring.childCount; i++)
        {
            Object.Destroy(ring.GetChild(i).gameObject);
        }
        for (int i = ring.childCount; i < count; i++)
        {
            // New knives are clones of the first knife prefab, named Kinfe0 like the player's own
            // knives, and placed on the owner's layer so they collide as part of that ring.
            GameObject kinfe = Object.Instantiate(MyScriptsSaveData.GetManagerVars().kinfes[0].kinfePrb, ring);
            kinfe.name = "Kinfe0";
            kinfe.layer = ring.parent.gameObject.layer;
        }
        // The short run lets the removals take effect and lets the ring count its knives again.
        Engine.Run(0.05f);
    }

    /// <summary>Puts the leader's body across the player's first knife.</summary>
    static void IntoPlayersRing(Leader l)
    {
        // The leader is set 1.6 units from the player's centre in the direction of the first
        // knife. For example, a player at (0,0) with a knife at (2,0) puts the leader at (1.6,0).
        // z is dropped so the distance is measured in the plane.
        Vector3 p = Player.transform.position;
        Vector3 knife = Player.center.transform.GetChild(0).position;
        Vector3 d = knife - p;
        d.z = 0;
        l.transform.position = p + d.normalized * 1.6f;
    }

    [Fact]
    public void ARoundStartsWithLeadersObstaclesPropsPilesRankingAndIndicators()
    {
        // The counts below hold for level 1 with seed 2. Another seed can place a different number
        // of piles or obstacles.
        StartRound(level: 1, seed: 2);
        MyScriptsSaveData data = MyScriptsSaveData.GetManagerVars();
        // Fetches Leader1 to Leader7 by name; the next line shows that these are all the leaders
        // in the scene.
        Leader[] leaders = Enumerable.Range(1, 7).Select(Leader).ToArray();
        Assert.Equal(7, Leaders.Length);
        foreach (Leader l in leaders)
        {
            Assert.Equal(LayerMask.NameToLayer(l.name), l.gameObject.layer);
            Assert.Contains(l.center.Name, data.nameStr);
            // The range is inclusive: level-0 leaders start with 2 or 3 knives, the others with 4
            // to 7.
            Assert.InRange(l.center.transform.childCount, l.levelNum == 0 ? 2 : 4, l.levelNum == 0 ? 3 : 7);
        }
        Assert.Equal(4, leaders.Count(l => l.levelNum == 0));
        Assert.Equal(3, World.Find("Obstacles").transform.childCount);
        Assert.Equal(5, Object.FindObjectsOfType<Prop>().Length);
        Assert.Equal(3, ActivePiles);
        string ground = World.Get<SpriteRenderer>("Ground").sprite.name;
        // The wall sprite's name is "wall" plus the ground sprite's name after its first two
        // characters, e.g. a ground named "gd2" gives "wall2".
        Assert.Equal("wall" + ground.Substring(2), World.Get<SpriteRenderer>("WallTopSprite").sprite.name);
        // The ranking and the indicators are filled after one more frame. The ranking has 8 rows,
        // one for the player and one per leader, with the player in the first row.
        Engine.Step();
        Assert.Equal(8, World.Find("Ranking").transform.childCount);
        Assert.Equal("Ada", World.Find("Ranking").transform.GetChild(0).GetChild(2).GetComponent<Text>().text);
        Assert.Equal(7, World.Find("Indicators").transform.childCount);
        // Picks the first obstacle in the Move state and expects it to change position within a
        // second.
        ObstacleControl moving = Object.FindObjectsOfType<ObstacleControl>().First(o => o.state == ObstacleState.Move);
        Vector3 start = moving.transform.position;
        Engine.Run(1f);
        Assert.NotEqual(start, moving.transform.position);
    }

    [Fact]
    public void AnEdgeIndicatorShowsALeaderOnlyWhileItIsAliveAndOffScreen()
    {
        StartRound();
        Freeze();
        Engine.Step();
        // The first child of Indicators is the one that follows Leader1, as the moves below show.
        GameObject icon = World.Find("Indicators").transform.GetChild(0).GetChild(0).gameObject;
        Assert.True(icon.activeSelf);
        Vector3 edge = icon.transform.position;
        // Leaders frozen along the top edge are off screen, so the icon is held 60 px from the
        // left edge of the screen and in its upper half, at least 60 px below the top.
        Assert.Equal(60f, edge.x, 0.01f);
        Assert.InRange(edge.y, Screen.height / 2f, Screen.height - 60f);
        // A leader near the player is on screen, so its icon hides.
        Leader(1).transform.position = Player.transform.position + new Vector3(1.5f, 3f, 0);
        Engine.Step();
        Assert.False(icon.activeSelf);
        Leader(1).transform.position = new Vector3(-10, 13, 0);
        // Back off screen but dead, the leader still gets no icon.
        Leader(1).IsDead = true;
        Engine.Step();
        Assert.False(icon.activeSelf);
    }

    [Fact]
    public void TheClockRunsItsStagesOnceEachInOrderAndEndsTheRound()
    {
        StartRound();
        ProtectAll();
        WallContral wall = World.Get<WallContral>("WallTop");
        int piles = ActivePiles;
        // After 48.9 s the clock reads 01 and 41, so one minute 41 seconds are shown.
        Engine.Run(48.9f);
        Assert.Equal("01", Text("Time"));
        Assert.Equal("41", Text("Seconds"));
        Assert.False(World.Active("Warning"));
        // By 50.4 s the warning is up and one more pile is on, while the wall is still at stage 0.
        Engine.Run(1.5f);
        Assert.True(World.Active("Warning"));
        Assert.Equal(piles + 1, ActivePiles);
        Assert.Equal(0, wall.i);
        // The wall reaches stage 1 by 61.4 s, stage 2 by 91.4 s (with a second extra pile) and
        // stage 3 by 121.4 s (with the time hint). The round ends between 121.4 s and 150.4 s.
        Engine.Run(11f);
        Assert.Equal(1, wall.i);
        Assert.Equal(piles + 1, ActivePiles);
        Engine.Run(30f);
        Assert.Equal(2, wall.i);
        Assert.Equal(piles + 2, ActivePiles);
        Assert.False(World.Active("TimeHint"));
        Engine.Run(30f);
        Assert.Equal(3, wall.i);
        Assert.True(World.Active("TimeHint"));
        Assert.Equal(piles + 2, ActivePiles);
        Assert.False(GameManager.instance.IsGameOver);
        Engine.Run(29f);
        Assert.True(GameManager.instance.IsGameOver);
        // One more frame is needed before the result text and the game-over panel are filled in.
        Engine.Step();
        Assert.Equal("Time out！", Text("ResultHint"));
        Assert.True(World.Active("GameOverPanel"));
    }

    [Fact]
    public void HoldingThePointerAttacksAndMovesThePlayerAndReleasingDefends()
    {
        StartRound();
        Freeze();
        Camera camera = Camera.main;
        // (540, 1400) is above the screen centre at (540, 960), so holding there moves the player
        // upward. While held, the ring attacks, the camera zooms out past size 6 and stays within
        // 1.5 units of the player.
        Input.Press(540, 1400);
        Engine.Run(1f);
        Assert.Equal(KinfeState.attack, Player.center.state);
        Assert.True(Player.transform.position.y > 1.5f);
        Assert.True(camera.orthographicSize > 6f);
        Assert.True(Vector2.Distance(camera.transform.position, Player.transform.position) < 1.5f);
        float zoomed = camera.orthographicSize;
        // Releasing the pointer switches the ring to defence, and the camera zooms back in.
        Input.Release();
        Engine.Run(0.5f);
        Assert.Equal(KinfeState.defense, Player.center.state);
        Assert.True(camera.orthographicSize < zoomed);
    }

    [Fact]
    public void AWallHoldsThePlayerAndPushesItInWhenItShrinks()
    {
        StartRound();
        Freeze();
        ProtectAll();
        // The press starts at the centre and is then dragged to the right edge, so the player
        // keeps heading right.
        Input.Press(540, 960);
        Engine.Step();
        Input.Move(1080, 960);
        Engine.Run(10f);
        // After 10 s the player is held at x 14 to 14.6. By 65 s, past the second wall stage near
        // 61 s, the shrinking wall has pushed it to 12 to 12.7.
        Assert.InRange(Player.transform.position.x, 14f, 14.6f);
        Engine.Run(55f);
        Assert.InRange(Player.transform.position.x, 12f, 12.7f);
    }

    [Fact]
    public void RingsTakeInLooseKnivesReskinnedAsTheirOwn()
    {
        StartRound();
        Freeze();
        GameObject pile = World.Find("Pile3");
        pile.SetActive(true);
        Player.transform.position = pile.transform.position + new Vector3(0, 1f, 1f);
        Engine.Run(2.5f);
        // After 2.5 s the pile is empty and the player's ring holds 6 knives, all renamed Kinfe0
        // whatever they were before.
        Assert.Equal(0, pile.transform.childCount);
        Assert.Equal(6, Player.center.transform.childCount);
        Assert.All(Player.center.transform.Cast<Transform>(), k => Assert.Equal("Kinfe0", k.name));
        Leader l = Leader(1);
        // The leader is enabled again so that it runs its own pick-up. Its new knives take its
        // kinfeName.
        l.enabled = true;
        GameObject other = World.Find("Pile5");
        other.SetActive(true);
        int before = l.center.transform.childCount;
        l.transform.position = other.transform.position;
        Engine.Run(0.1f);
        Assert.True(l.center.transform.childCount > before);
        Assert.All(l.center.transform.Cast<Transform>(), k => Assert.Equal(l.center.kinfeName, k.name));
        // Bodies grow with their rings, but not past one and a half times their size.
        l.transform.position = new Vector3(-10, 13, 0);
        SetKnives(l.center, 60);
        SetKnives(Player.center, 60);
        Assert.InRange(l.leaders.transform.localScale.x, 1f, 1.5f);
        Assert.InRange(Player.players.transform.localScale.x, 1f, 1.5f);
    }

    [Theory]
    [InlineData(propType.speed, "Speed", 5f, false)]
    [InlineData(propType.absorb, "Absorb", 8f, false)]
    [InlineData(propType.protect, "Protect", 5f, false)]
    [InlineData(propType.speed, "Speed", 5f, true)]
    [InlineData(propType.protect, "Protect", 5f, true)]
    public void AnEffectPropLastsItsTime(propType type, string effect, float seconds, bool onLeader)
    {
        StartRound();
        Freeze();
        Transform target = onLeader ? Leader(1).transform : Player.transform;
        // A clone of an existing prop with its type replaced is set down on the target. One frame
        // is enough for the target to collect it.
        GameObject prop = Object.Instantiate(Object.FindObjectsOfType<Prop>().Select(p => p.gameObject).First(), null);
        prop.GetComponent<Prop>().type = type;
        prop.transform.position = target.position;
        Engine.Step();
        Assert.False(prop.activeSelf);
        Assert.True(target.Find(effect).gameObject.activeSelf);
        // Only a protect prop sets the protect flag.
        Assert.Equal(type == propType.protect, onLeader ? Leader(1).IsProtect : Player.IsProtect);
        // The effect must still show at 0.2 s before its time runs out and be gone by 0.2 s after.
        // The absorb effect lasts 8 s; the others last 5 s.
        Engine.Run(seconds - 0.2f);
        Assert.True(target.Find(effect).gameObject.activeSelf);
        Engine.Run(0.4f);
        Assert.False(target.Find(effect).gameObject.activeSelf);
    }

    [Theory]
    [InlineData(propType.weaponS, 4, false)]
    [InlineData(propType.weaponB, 8, false)]
    [InlineData(propType.weaponB, 8, true)]
    public void AWeaponPropFliesNewKnivesIntoTheRing(propType type, int added, bool onLeader)
    {
        StartRound();
        Freeze();
        CenterPos ring = onLeader ? Leader(1).center : Player.center;
        int before = ring.transform.childCount;
        GameObject prop = Object.Instantiate(Object.FindObjectsOfType<Prop>()[0].gameObject, null);
        prop.GetComponent<Prop>().type = type;
        // Placed on the ring's owner. The knives fly in within 3 s: 4 for weaponS and 8 for
        // weaponB.
        prop.transform.position = ring.transform.parent.position;
        Engine.Run(3f);
        Assert.Equal(before + added, ring.transform.childCount);
    }

    [Fact]
    public void AttackingKnivesThatMeetFlyOffBecomeLooseAndShakeThePhone()
    {
        StartRound();
        Freeze();
        ProtectAll();
        Leader l = Leader(1);
        SetKnives(l.center, 6);
        l.center.state = KinfeState.attack;
        Player.center.state = KinfeState.attack;
        int before = Player.center.transform.childCount + l.center.transform.childCount;
        // Two attacking rings 2.8 units apart overlap. Both owners are protected, so the only loss
        // is knives.
        l.transform.position = Player.transform.position + new Vector3(2.8f, 0, 0);
        Engine.Run(1f);
        Assert.True(Player.center.transform.childCount + l.center.transform.childCount < before);
        // At least one knife must end up unparented on the Normal layer, which means it lies
        // loose.
        Assert.Contains(Object.FindObjectsOfType<KinfeControl>(), k => k.transform.parent == null && k.gameObject.layer == LayerMask.NameToLayer("Normal"));
        // The vibration pattern waits 0 ms and then buzzes 125 ms, and -1 means it does not
        // repeat.
        Assert.Contains("setVibrator([0, 125], -1)", AndroidJavaObject.Calls);
    }

    [Theory]
    [InlineData(3, false, true)]
    [InlineData(4, false, false)]
    [InlineData(3, true, false)]
    public void ARingKillsALeaderOnlyBelowFourKnivesAndNotWhileProtected(int knives, bool protect, bool killed)
    {
        StartRound();
        Freeze();
        // The player is protected so that only the leader can die. The leader defends, so only the
        // knife count and its protect flag decide.
        Player.IsProtect = true;
        Leader l = Leader(1);
        SetKnives(l.center, knives);
        l.IsProtect = protect;
        l.center.state = KinfeState.defense;
        IntoPlayersRing(l);
        // Two frames pass before the kill is checked, along with the kill counter text.
        Engine.Step();
        Engine.Step();
        Assert.Equal(killed, l.IsDead);
        Assert.Equal(killed ? "1" : "0", Text("KillCount"));
    }

    [Fact]
    public void KillsShowTheBannerCountAndStreakAndScatterTheLeadersKnives()
    {
        StartRound();
        Freeze();
        Player.IsProtect = true;
        // Kills Leader1 and then Leader2, so the counter reads 2 and the streak shows its second
        // sprite.
        foreach (int n in new[] { 1, 2 })
        {
            Leader l = Leader(n);
            l.enabled = true;
            SetKnives(l.center, 3);
            IntoPlayersRing(l);
            Engine.Step();
            Engine.Step();
            Assert.True(l.IsDead, "leader " + n);
        }
        Leader first = Leader(1);
        Assert.Equal("2", Text("KillCount"));
        Assert.True(World.Active("KillStreak"));
        Assert.Equal("kill2", World.Get<Image>("KillStreak").sprite.name);
        // The banner's second child holds the killer's name and its third child the first victim's
        // name.
        Transform banner = World.Find("InGamePanel").transform.Cast<Transform>().First(t => t.name == "KillBanner(Clone)");
        Assert.Equal("Ada", banner.GetChild(1).GetComponent<Text>().text);
        Assert.Equal(first.center.Name, banner.GetChild(2).GetComponent<Text>().text);
        Assert.True(World.Get<AudioSource>("Sounds(Clone)/Defeat").isPlaying);
        // The dead leaders' knives fly apart before they lie loose.
        KinfeControl[] scattering = Object.FindObjectsOfType<KinfeControl>().Where(k => k.IsDead).ToArray();
        Vector3[] from = scattering.Select(k => k.transform.position).ToArray();
        Engine.Run(0.25f);
        Assert.Contains(scattering.Select((k, i) => Vector3.Distance(k.transform.position, from[i])), d => d > 0.5f);
        // By 1.25 s the dead leader is inactive and its ring is empty.
        Engine.Run(1f);
        Assert.False(first.gameObject.activeSelf);
        Assert.Equal(0, first.center.transform.childCount);
    }

    [Fact]
    public void ALeadersRingKillsAPlayerWithFewerThanSixKnives()
    {
        StartRound();
        Freeze();
        Leader l = Leader(1);
        // An 8-knife ring meets the player's unprotected ring, which starts with fewer than six
        // knives. Putting the player on the leader's first knife makes it die within two frames.
        SetKnives(l.center, 8);
        Vector3 knife = l.center.transform.GetChild(0).position;
        Player.transform.position = new Vector3(knife.x, knife.y, 1);
        Engine.Step();
        Engine.Step();
        Assert.True(Player.IsDead);
        // The game-over panel appears within 1.5 s and names the killer's ring.
        Engine.Run(1.5f);
        Assert.True(World.Active("GameOverPanel"));
        Assert.Equal("You have been defeated by " + l.center.Name, Text("ResultHint"));
    }

    [Fact]
    public void LeadersRoamToKnivesChaseTheWeakerPlayerAndTurnAtWalls()
    {
        StartRound();
        Freeze();
        ProtectAll();
        Leader l = Leader(1);
        l.enabled = true;
        // Only one leader stays active and the obstacles are switched off, so nothing else steers
        // or blocks it.
        foreach (Leader other in Leaders.Where(o => o != l))
        {
            other.gameObject.SetActive(false);
        }
        foreach (Transform o in World.Find("Obstacles").transform)
        {
            o.gameObject.SetActive(false);
        }
        GameObject pile = World.Find("Pile0");
        pile.SetActive(true);
        // Set 3.5 units above Pile0, a newly searching leader must come within 3 units of it in
        // 0.5 s.
        l.transform.position = pile.transform.position + new Vector3(0, 3.5f, 0);
        l.StartSearch();
        Engine.Run(0.5f);
        Assert.True(Vector3.Distance(l.transform.position, pile.transform.position) < 3f);
        SetKnives(l.center, 10);
        // A level-1 leader with 10 knives targets the nearby player, which has fewer knives,
        // within 2 units.
        l.levelNum = 1;
        l.transform.position = Player.transform.position + new Vector3(4f, 0, -1f);
        l.StartSearch();
        Engine.Step();
        Assert.True(Vector2.Distance(l.searchPos, Player.transform.position) < 2f);
        // At y = 14.6 by the top wall, the leader's new target snaps onto one of the Nodes
        // positions.
        l.transform.position = new Vector3(0, 14.6f, 0);
        Engine.Step();
        Assert.Contains(World.Find("Nodes").transform.Cast<Transform>(), node => node.position == l.searchPos);
        // A level-0 leader at its target defends for a second, then picks one new target and keeps it.
        l.levelNum = 0;
        // Putting the target on the leader itself starts the level-0 pause. The target picked
        // after 1.1 s must be non-zero and unchanged 0.5 s later.
        l.searchPos = l.transform.position;
        Engine.Run(1.1f);
        Vector3 next = l.searchPos;
        Engine.Run(0.5f);
        Assert.NotEqual(Vector3.zero, next);
        Assert.Equal(next, l.searchPos);
    }

    /// <summary>Ends the round with the player alive at that knife and kill count and the first
    /// leaders at those knife counts; the other leaders leave.</summary>
    static void EndWith(int playerKnives, int kills, params int[] leaderKnives)
    {
        Freeze();
        Leader[] leaders = Leaders;
        for (int i = 0; i < leaders.Length; i++)
        {
            // Leaders past the given list are deactivated, so they take no place in the ranking.
            leaders[i].gameObject.SetActive(i < leaderKnives.Length);
            // Each ring is disabled so it does not run while its KinfeNum is forced. The results
            // then read the forced counts.
            leaders[i].center.enabled = false;
            leaders[i].center.KinfeNum = i < leaderKnives.Length ? leaderKnives[i] : 0;
        }
        Player.center.enabled = false;
        Player.center.KinfeNum = playerKnives;
        Player.center.KillNum = kills;
        // Setting IsGameOver directly and stepping one frame opens the results as a round end
        // would.
        GameManager.instance.IsGameOver = true;
        Engine.Step();
    }

    [Theory]
    [InlineData(31, "No.1")]
    [InlineData(25, "No.2")]
    [InlineData(20, "No.3")]
    [InlineData(5, "No.4")]
    public void ThePlayerIsPlacedByKnifeCountAndLosesTiesAndTheResultsAreReported(int knives, string placing)
    {
        StartRound();
        // The leaders hold 30, 20 and 10 knives. So 31 places first, 25 second, 20 ties the 20 and
        // places third, and 5 places fourth.
        EndWith(knives, 0, 30, 20, 10);
        Assert.Equal(placing, Text("RankAwardText"));
        Assert.Equal(placing == "No.1", World.Active("Victory"));
        Assert.True(World.Reported("Grade_Weapon"));
        Assert.False(World.Reported("Ad_Real_Show"));
    }

    [Theory]
    [InlineData(40, 0, 30, 5, 30)]
    [InlineData(15, 3, 30, 5, 25)]
    [InlineData(120, 5, 130, 13, 45)]
    [InlineData(0, 7, 30, 7, 40)]
    public void TheResultsPayExperienceAndGoldByKillsAndPlacing(int knives, int kills, int best, int ex, int gold)
    {
        StartRound();
        EndWith(knives, kills, best, 20, 10);
        // The kill award shows from 2 kills and the rest award from 100 knives.
        Assert.Equal(kills >= 2, World.Active("KillAward"));
        Assert.Equal(knives >= 100, World.Active("RestAward"));
        Engine.Run(3f);
        // The results need 3 s before Next is clicked, and 3 s more before the payout lands and
        // the menu returns. The experience and gold expected are 5/30 for first place with no
        // kills, 5/25 for third with 3 kills, 13/45 for second with 5 kills and 120 knives, and
        // 7/40 for fourth with 7 kills.
        Assert.Equal("click Next", World.Click("Next"));
        Engine.Run(3f);
        Assert.Equal(ex, PlayerPrefs.GetInt("Current"));
        Assert.Equal(gold, PlayerPrefs.GetInt("Gold"));
        Assert.True(World.Active("MainPanel"));
        Assert.False(World.Active("InGamePanel"));
        Assert.Equal(gold.ToString(), Text("GoldText"));
    }

    [Fact]
    public void ReachingARankShowsItsPanelAndPaysItsGoldBeforeTheReload()
    {
        StartRound(level: 2);
        // Current starts at 118 with Gold at 100.
        PlayerPrefs.SetInt("Current", 118);
        PlayerPrefs.SetInt("Gold", 100);
        EndWith(40, 0, 30, 20, 10);
        Engine.Run(3f);
        World.Click("Next");
        Engine.Run(3f);
        // Level rises from 2 to 3. Gold reaches 730, far above the 30 that this same first place
        // pays at rank 0, so the rank's gold is paid as well. The rank panel sits at the screen
        // centre until ResultContinue is clicked.
        Assert.Equal(3, PlayerPrefs.GetInt("Level"));
        Assert.Equal(730, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(new Vector3(540, 960, 0), World.Find("ResultRankReward").transform.position);
        Assert.True(World.Active("InGamePanel"));
        World.Click("ResultContinue");
        Engine.Run(0.5f);
        Assert.True(World.Active("MainPanel"));
        Assert.Equal("Platinum", Text("RankName"));
    }

    [Fact]
    public void TheTripleRewardPaysThreeTimesOnce()
    {
        StartRound(adsLoaded: true);
        EndWith(40, 0, 30, 20, 10);
        Engine.Run(3f);
        Assert.Equal("click Triple", World.Click("Triple"));
        // Next cannot be clicked while the triple reward is pending. The message stands in for the
        // finished reward video.
        Assert.False(World.Get<Button>("Next").interactable);
        MsgDispatcher.SendMessage(GlobalEventType.Ads_RewardShowPlay, new object[] { "21556", true });
        Engine.Run(3f);
        // The pay is three times the single payout for this result: 15 experience against 5, and
        // 90 gold against 30.
        Assert.Equal(15, PlayerPrefs.GetInt("Current"));
        Assert.Equal(90, PlayerPrefs.GetInt("Gold"));
        Assert.True(World.Active("MainPanel"));
    }

    [Fact]
    public void TheRoundEndsWhenEveryLeaderIsDead()
    {
        StartRound();
        // One frame runs first so that the leaders exist before they are marked dead.
        Engine.Step();
        ProtectAll();
        foreach (Leader l in Leaders)
        {
            l.IsDead = true;
        }
        // After 0.5 s the round is still on; by 1.5 s it is over, with the player placed first.
        Engine.Run(0.5f);
        Assert.False(GameManager.instance.IsGameOver);
        Engine.Run(1f);
        Assert.True(GameManager.instance.IsGameOver);
        Assert.True(World.Active("GameOverPanel"));
        Assert.Equal("No.1", Text("RankAwardText"));
    }
}
