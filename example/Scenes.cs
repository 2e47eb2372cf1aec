// Stands in for Unity's editor-made content: the project settings, the prefabs and the two scenes,
// built in code with just the objects the scripts look up or bind, and blank placeholder art.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Makes a second Setup call return at once, so prefabs and scene registrations are made only
    /// once per process.
    /// </summary>
    static bool ready;
    /// <summary>
    /// The prefab objects are kept here so the scene 1 builders can hand them out: sounds to
    /// MainManager.Sounds, rankItem to RankingList, indicator to OnIndicator, killHint and goldCoin
    /// to InGame.
    /// </summary>
    static GameObject sounds;
    static GameObject rankItem;
    static GameObject indicator;
    static GameObject killHint;
    static GameObject goldCoin;

    /// <summary>
    /// These names are both the child object names under Sounds and the resource paths after
    /// "Sounds/". The clips are added to aduios in this order, so Bg is at index 0 and Loser at
    /// index 7.
    /// </summary>
    static readonly string[] soundNames = { "Bg", "Btn", "Hint", "Result", "Defeat", "Die", "Snicker", "Loser" };

    /// <summary>Layers, prefabs and scenes, once per process.</summary>
    public static void Setup()
    {
        if (ready)
        {
            return;
        }
        ready = true;
        int player = LayerMask.NameToLayer("Player");
        LayerMask.NameToLayer("Normal");
        // Objects on the Player layer, and on each of Leader1 through Leader13, don't collide with
        // others on the same layer. This includes an owner and the children that Ring moves onto
        // its layer.
        Physics2D.IgnoreLayerCollision(player, player);
        for (int i = 1; i <= 13; i++)
        {
            int layer = LayerMask.NameToLayer("Leader" + i);
            Physics2D.IgnoreLayerCollision(layer, layer);
        }
        // The flag is on for exactly the objects Prefabs creates, and the finally block clears it
        // even if Prefabs throws.
        Engine.AssetMode = true;
        try
        {
            Prefabs();
        }
        finally
        {
            Engine.AssetMode = false;
        }
        // Each scene is a factory run on load. Scene 0 is one Splash object with a SplashPanel,
        // and Program loads it first; scene 1 is built by Game.
        Engine.RegisterScene(0, () => new GameObject("Splash", typeof(SplashPanel)));
        Engine.RegisterScene(1, Game);
    }

    // ---- helpers ----

    static Sprite Art(string name) { return Resources.Load<Sprite>(name); }

    /// <summary>
    /// The parent is set with worldPositionStays false and localPosition is set afterwards, so x
    /// and y are relative to the parent, or are world coordinates when there is none. z is always
    /// 0.
    /// </summary>
    static GameObject Obj(string name, Transform parent, float x, float y, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// RectTransform is put in front of the requested types, so every UI object gets one. Position
    /// is handled as in Obj.
    /// </summary>
    static GameObject Ui(string name, Transform parent, float x, float y, params Type[] types)
    {
        var all = new List<Type> { typeof(RectTransform) };
        all.AddRange(types);
        return Obj(name, parent, x, y, all.ToArray());
    }

    /// <summary>
    /// Deactivates the object and returns it, so a creation call can be wrapped inline and still be
    /// stored.
    /// </summary>
    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// With no sprite name the Image keeps a null sprite; otherwise the sprite is loaded by that
    /// name through Art.
    /// </summary>
    static Image Img(string name, Transform parent, float x = 0, float y = 0, string sprite = null)
    {
        Image image = Ui(name, parent, x, y, typeof(Image)).GetComponent<Image>();
        image.sprite = sprite == null ? null : Art(sprite);
        return image;
    }

    static Text Txt(string name, Transform parent, float x = 0, float y = 0)
    {
        return Ui(name, parent, x, y, typeof(Text)).GetComponent<Text>();
    }

    /// <summary>
    /// Each button also carries an Image. Without a click action no listener is added here.
    /// </summary>
    static Button Btn(string name, Transform parent, float x, float y, UnityAction click = null)
    {
        Button button = Ui(name, parent, x, y, typeof(Image), typeof(Button)).GetComponent<Button>();
        if (click != null)
        {
            button.onClick.AddListener(click);
        }
        return button;
    }

    static SpriteRenderer Spr(string name, Transform parent, string sprite)
    {
        SpriteRenderer r = Obj(name, parent, 0, 0, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        r.sprite = Art(sprite);
        return r;
    }

    /// <summary>The children that the player and every leader share: 0 the knife ring, 1 the death
    /// effect, 2 the defense backdrop, 3 the role sprite, 4 to 6 the prop effects.</summary>
    static CenterPos Ring(GameObject owner, out GameObject role)
    {
        // The children are created in the order the summary indexes them. Die and the three effect
        // sprites start hidden, and Role is passed back through the out parameter.
        GameObject center = Obj("Center", owner.transform, 0, 0, typeof(CenterPos));
        center.tag = "CenterPos";
        Hidden(Obj("Die", owner.transform, 0, 0, typeof(PlayerDie)));
        GameObject defense = Obj("DefenseBg", owner.transform, 0, 0);
        role = Spr("Role", owner.transform, "role0_0_defense").gameObject;
        Hidden(Spr("Speed", owner.transform, "effect_speed").gameObject);
        Hidden(Spr("Protect", owner.transform, "effect_protect").gameObject);
        Hidden(Spr("Absorb", owner.transform, "effect_absorb").gameObject);
        // Only direct children get the owner's layer, taken as it is at this call. Game sets the
        // player's layer before calling Ring, so the player's children land on Player; the Leader
        // prefab keeps whatever layer it was created with.
        foreach (Transform child in owner.transform)
        {
            child.gameObject.layer = owner.layer;
        }
        CenterPos pos = center.GetComponent<CenterPos>();
        pos.DefenseBg = defense;
        return pos;
    }

    // ---- prefabs ----

    static void Prefabs()
    {
        sounds = new GameObject("Sounds", typeof(DontDestroyOnLoad), typeof(SoundController));
        SoundController sc = sounds.GetComponent<SoundController>();
        foreach (string name in soundNames)
        {
            AudioSource source = Obj(name, sounds.transform, 0, 0, typeof(AudioSource)).GetComponent<AudioSource>();
            source.clip = Resources.Load<AudioClip>("Sounds/" + name);
            // Bg gets a length of 3600 seconds and every other clip 1 second.
            source.clip.length = name == "Bg" ? 3600f : 1f;
            sc.aduios.Add(source.clip);
        }
        // These lookups use the child names from soundNames, so renaming an entry there breaks
        // them.
        sc.defeatSource = sounds.transform.Find("Defeat").GetComponent<AudioSource>();
        sc.loser = sounds.transform.Find("Loser").GetComponent<AudioSource>();
        sc.snicker = sounds.transform.Find("Snicker").GetComponent<AudioSource>();

        // Ten knife prefabs, Kinfe0 to Kinfe9. Each has a 1 by 0.25 collider, starts in the normal
        // state, and has a Body child with its weapon sprite and two light sprites. Arena loads
        // them by index modulo 10.
        for (int i = 0; i < 10; i++)
        {
            GameObject kinfe = new GameObject("Kinfe" + i, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(KinfeControl));
            kinfe.tag = "Kinfe";
            kinfe.GetComponent<BoxCollider2D>().size = new Vector2(1f, 0.25f);
            kinfe.GetComponent<KinfeControl>().state = KinfeState.normal;
            GameObject body = Obj("Body", kinfe.transform, 0, 0);
            Spr("Sprite", body.transform, "weapon" + i);
            Spr("Light1", body.transform, "light");
            Spr("Light2", body.transform, "light");
            Resources.Register("WeaPrefabs/Kinfe" + i, kinfe);
        }

        // Seven defense prefabs, Defense0 to Defense6, each with four wave sprites that use that
        // index's defense art.
        for (int c = 0; c < 7; c++)
        {
            GameObject defense = new GameObject("Defense" + c, typeof(DefenseBg));
            for (int i = 0; i < 4; i++)
            {
                Spr("Wave" + i, defense.transform, "defense" + c);
            }
            Resources.Register("Prefabs/Defense" + c, defense);
        }

        GameObject leader = new GameObject("Leader", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(Leader));
        leader.tag = "Leader";
        Leader l = leader.GetComponent<Leader>();
        // The out argument writes the Role object straight into the leader's leaders field.
        l.center = Ring(leader, out l.leaders);
        Resources.Register("Prefabs/Leader", leader);

        for (int n = 1; n <= 4; n++)
        {
            GameObject obstacle = new GameObject("Obstacle" + n, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(ObstacleControl));
            obstacle.tag = "Obstacle";
            obstacle.GetComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
            obstacle.GetComponent<SpriteRenderer>().sprite = Art("obstacle" + n);
            // Obstacle1 and Obstacle2 start Normal; Obstacle3 and Obstacle4 start Move.
            obstacle.GetComponent<ObstacleControl>().state = n <= 2 ? ObstacleState.Normal : ObstacleState.Move;
            Resources.Register("Prefabs/Obstacle" + n, obstacle);
        }

        string[] props = { "SpeedProp", "AbsorbProp", "ProtectProp", "WeaponSProp", "WeaponBProp" };
        for (int p = 0; p < props.Length; p++)
        {
            GameObject prop = new GameObject(props[p], typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Prop));
            prop.tag = "Porp";
            prop.GetComponent<CircleCollider2D>().isTrigger = true;
            prop.GetComponent<SpriteRenderer>().sprite = Art("prop_" + props[p]);
            // Each prop's type is its index in props, so SpeedProp gets (propType)0 and
            // WeaponBProp gets (propType)4. The colliders are triggers.
            prop.GetComponent<Prop>().type = (propType)p;
            Resources.Register("Prefabs/" + props[p], prop);
        }

        // LocationIndicator.Update shows and hides GetChild(0), so Icon must stay the indicator's
        // first child.
        indicator = Ui("LeaderIndicator", null, 0, 0, typeof(LocationIndicator));
        Img("Icon", indicator.transform);
        rankItem = Ui("RankItem", null, 0, 0);
        Txt("Num", rankItem.transform).text = "0";
        Img("Icon", rankItem.transform);
        Txt("Name", rankItem.transform);
        // The kill banner carries an icon and two texts; the gold coin prefab is one image with
        // the gold sprite.
        killHint = Img("KillBanner", null, 0, 0, "kill_banner").gameObject;
        Img("Icon", killHint.transform);
        Txt("Killer", killHint.transform);
        Txt("Killed", killHint.transform);
        goldCoin = Img("GoldCoin", null, 0, 0, "gold").gameObject;
    }

    // ---- scene 1 ----

    static void Game()
    {
        // The MainCamera tag makes this the object that Camera.main returns, which
        // LocationIndicator relies on.
        GameObject camera = new GameObject("Main Camera", typeof(Camera), typeof(CameraFlower), typeof(CalcGameTime));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        new GameObject("AdsInit", typeof(AdsInit));
        // Five ad test buttons stacked downwards in steps of 60, from 0 to -240. None gets a click
        // listener here.
        TestAds testAds = Ui("TestAds", null, 100, 1700, typeof(TestAds)).GetComponent<TestAds>();
        testAds.LoadRewardAdsBtn = Btn("LoadRewardAds", testAds.transform, 0, 0);
        testAds.ShowRewardAdsBtn = Btn("ShowRewardAds", testAds.transform, 0, -60);
        testAds.ShowBannerAds = Btn("ShowBannerAds", testAds.transform, 0, -120);
        testAds.LoadInterstitialAdsBtn = Btn("LoadInterstitialAds", testAds.transform, 0, -180);
        testAds.ShowInterstitialAdsBtn = Btn("ShowInterstitialAds", testAds.transform, 0, -240);

        GameObject player = new GameObject("Player", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(PlayerControl));
        player.tag = "Player";
        // The layer is set before Ring so that Ring copies Player onto every child. PlayerControl
        // starts disabled, and Ring's Role object goes into pc.players.
        player.layer = LayerMask.NameToLayer("Player");
        player.transform.position = new Vector3(0, 0, 1);
        PlayerControl pc = player.GetComponent<PlayerControl>();
        pc.enabled = false;
        pc.center = Ring(player, out pc.players);
        camera.GetComponent<CameraFlower>().targetPos = player.transform;

        // The arena's GameManager object is handed to MainManager. InGamePanel comes last because
        // it reads MainManager from main.
        GameObject gm = Arena();
        GameObject main = Menu(player);
        main.GetComponent<MainManager>().gameManager = gm;
        InGamePanel(main);
    }

    static GameObject Arena()
    {
        GameObject obstacles = new GameObject("Obstacles");
        // GameManager starts inactive, with its Obstacle field pointing at the empty Obstacles
        // container.
        GameObject gm = Hidden(new GameObject("GameManager", typeof(GameManager)));
        gm.GetComponent<GameManager>().Obstacle = obstacles.transform;

        GameObject nodes = new GameObject("Nodes", typeof(NodeControl));
        int normal = LayerMask.NameToLayer("Normal");
        for (int i = 0; i < 16; i++)
        {
            // Sixteen hidden piles on a 4 by 4 grid, 7 units apart, at -10.5, -3.5, 3.5 and 10.5.
            // The column is i % 4 and the row is i / 4 in integer division. For example, pile 6
            // sits at (3.5, -3.5).
            GameObject pile = Hidden(Obj("Pile" + i, nodes.transform, -10.5f + i % 4 * 7f, -10.5f + i / 4 * 7f));
            for (int k = 0; k < 3; k++)
            {
                // Piles 10 to 15 reuse Kinfe0 to Kinfe5. Each pile has three trigger knives on the
                // Normal layer at local x -1.3, 0 and 1.3, named like their prefab.
                GameObject kinfe = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("WeaPrefabs/Kinfe" + i % 10), pile.transform);
                kinfe.name = "Kinfe" + i % 10;
                kinfe.layer = normal;
                kinfe.transform.localPosition = new Vector3(k * 1.3f - 1.3f, 0, 0);
                kinfe.GetComponent<BoxCollider2D>().isTrigger = true;
            }
        }
        GameObject leaderNodes = new GameObject("LeaderNodes");
        GameObject obstacleNodes = new GameObject("ObstacleNodes");
        for (int i = 0; i < 14; i++)
        {
            // There are 14 steps of 2π/14 around circles of radius 10 for leaders and radius 6 for
            // obstacles. The obstacle ring is turned by a further 0.2 radians, so node 0 is (10,
            // 0) for leaders and about (5.88, 1.19) for obstacles.
            float a = i * Mathf.PI * 2f / 14f;
            Obj("LeaderNode" + i, leaderNodes.transform, 10f * Mathf.Cos(a), 10f * Mathf.Sin(a));
            Obj("ObstacleNode" + i, obstacleNodes.transform, 6f * Mathf.Cos(a + 0.2f), 6f * Mathf.Sin(a + 0.2f));
        }

        // Four walls at ±15 on the axes, each with a 32 by 1 collider.
        Wall("WallTop", 0, 15, 32, 1);
        Wall("WallBottom", 0, -15, 32, 1);
        Wall("WallLeft", -15, 0, 1, 32);
        Wall("WallRight", 15, 0, 1, 32);

        GameObject bg = new GameObject("Background", typeof(RandomGameBg));
        RandomGameBg random = bg.GetComponent<RandomGameBg>();
        Spr("Ground", bg.transform, "bg1");
        // The Ground sprite starts as bg1; RandomGameBg gets the three backgrounds and three wall
        // sprites to choose from.
        random.gameBgs = new List<Sprite> { Art("bg1"), Art("bg2"), Art("bg3") };
        random.wall1 = Art("wall1");
        random.wall2 = Art("wall2");
        random.wall3 = Art("wall3");
        return gm;
    }

    /// <summary>A wall that closes in by 2, 4 and 6 units in its three shrink stages.</summary>
    static void Wall(string name, float x, float y, float w, float h)
    {
        GameObject wall = Obj(name, null, x, y, typeof(BoxCollider2D), typeof(WallContral));
        wall.tag = "Wall";
        wall.GetComponent<BoxCollider2D>().size = new Vector2(w, h);
        Spr(name + "Sprite", wall.transform, "wall1");
        WallContral wc = wall.GetComponent<WallContral>();
        // The inward vector is minus the sign of each coordinate. For WallTop at (0, 15) it is (0,
        // -1), giving shrink positions (0, 13), (0, 11) and (0, 9). A wall placed at the origin
        // would get a zero vector and never move.
        Vector3 inward = -new Vector3(Math.Sign(x), Math.Sign(y), 0);
        wc.oneShrinkPos = wall.transform.position + inward * 2;
        wc.twoShrinkPos = wall.transform.position + inward * 4;
        wc.threeShrinkPos = wall.transform.position + inward * 6;
    }

    static GradeControl Grade(string prefix, Transform parent, float x, float y)
    {
        // The prefix keeps the menu instance ("Grade") apart from the result screen's
        // ("ResultGrade").
        GradeControl g = Ui(prefix + "Grade", parent, x, y, typeof(GradeControl)).GetComponent<GradeControl>();
        Transform t = g.transform;
        g.Icon = Img(prefix + "RankIcon", t);
        g.nameText = Txt(prefix + "RankName", t, 80, 0);
        g.currentText = Txt(prefix + "RankCurrent", t, 80, -40);
        g.upGradeText = Txt(prefix + "RankThreshold", t, 140, -40);
        g.gradeSlide = Ui(prefix + "RankSlider", t, 80, -80, typeof(Slider)).GetComponent<Slider>();
        g.gradeBtn = Btn(prefix + "RankButton", t, 0, 0);
        g.GradeSprites = new[] { Art("rank0"), Art("rank1"), Art("rank2"), Art("rank3"), Art("rank4") };
        g.gradeHintPanel = Img(prefix + "RankReward", t, 0, 0);
        // A world position left of the screen. Screen.width / 2 is integer division, so a width of
        // 1080 gives x = -540 - 300 = -840, with y at half the height. The reward children are
        // laid out relative to this panel.
        g.gradeHintPanel.transform.position = new Vector3(-Screen.width / 2 - 300, Screen.height / 2);
        Transform reward = g.gradeHintPanel.transform;
        g.title = Txt(prefix + "RankTitle", reward, 0, 300);
        g.icon = Img(prefix + "RewardIcon", reward, 0, 150);
        g.titleIcon = Img(prefix + "RewardTitleIcon", reward, 0, 380);
        g.award1 = Img(prefix + "Award1", reward, 0, 0, "award1").gameObject;
        g.award2 = Img(prefix + "Award2", reward, 0, 0, "award2").gameObject;
        g.award3 = Img(prefix + "Award3", reward, 0, 0, "award3").gameObject;
        g.award4 = Img(prefix + "Award4", reward, 0, 0, "award4").gameObject;
        Btn(prefix + "Continue", reward, 0, -300, g.OnContiueClick);
        return g;
    }

    static GameObject Menu(GameObject player)
    {
        // Integer halves of the screen size; the menu buttons are offsets from this centre.
        float cx = Screen.width / 2;
        float cy = Screen.height / 2;
        MainManager main = Ui("MainPanel", null, cx, cy, typeof(MainManager)).GetComponent<MainManager>();
        Transform mt = main.transform;
        main.Sounds = sounds;
        Btn("Play", mt, 0, -400, main.OnPlayClick);
        Btn("Cool", mt, -300, -600, main.OnCoolClick);
        Btn("SignIn", mt, -100, -600, main.OnSignInClick);
        Btn("Setting", mt, 100, -600, main.OnSettingClick);
        Btn("Powerful", mt, 300, -600, main.OnPowerfulPanel);

        // Gold and the menu grade widget have no parent and sit at fixed screen coordinates near
        // the top.
        GameObject gold = Ui("Gold", null, 900, 1850, typeof(GoldContorll));
        Txt("GoldText", gold.transform);
        Grade("", null, 150, 1850);

        // The guidance panel starts hidden, with page 1 shown and page 2 hidden inside it. Next
        // sits on page 1 and Close on page 2.
        main.GuidancePanel = Hidden(Img("GuidancePanel", null, cx, cy, "guide").gameObject);
        GameObject page1 = Ui("GuidePage1", main.GuidancePanel.transform, 0, 0);
        Btn("GuideNext", page1.transform, 0, -500, main.OnGuidanceNextClick);
        GameObject page2 = Hidden(Ui("GuidePage2", main.GuidancePanel.transform, 0, 0));
        Btn("GuideClose", page2.transform, 0, -500, main.OnGuidanceCloseClick);

        // The boost panel is placed below the screen at -Screen.height / 1.3 and hidden.
        main.PowerfulPanel = Img("PowerfulPanel", null, cx, -Screen.height / 1.3f, "panel");
        Hidden(main.PowerfulPanel.gameObject);
        main.powerfulBtn = Btn("Boost", main.PowerfulPanel.transform, 0, -200, main.OnPowerfulClick);
        Btn("BoostClose", main.PowerfulPanel.transform, 400, 400, main.ExitPowerfulPanel);

        // The settings panel stays active but sits above the screen at twice its height. Each
        // on/off pair of buttons shares one spot.
        main.settingPanel = Img("SettingPanel", null, cx, Screen.height * 2, "panel");
        Transform st = main.settingPanel.transform;
        main.nameText = Ui("NameInput", st, 0, 300, typeof(Image), typeof(InputField)).GetComponent<InputField>();
        main.openMusicBtn = Btn("MusicOn", st, 0, 150, main.OnPlayMusicClick);
        main.closeMusicBtn = Btn("MusicOff", st, 0, 150, main.OnCloseMusicClick);
        main.openShakeBtn = Btn("ShakeOn", st, 0, 0, main.OnPlayShakeClick);
        main.closeShakeBtn = Btn("ShakeOff", st, 0, 0, main.OnCloseShakeClick);
        Btn("Help", st, 0, -150, main.OnHelpBtnClick);
        Btn("SettingOK", st, 0, -300, main.OnSettingEnterClick);

        SignIn(main);
        Cool(main, player);
        return main.gameObject;
    }

    static void SignIn(MainManager main)
    {
        // The sign-in panel is hidden and placed 1400 above the screen's top edge.
        Image panel = Img("SignInPanel", null, Screen.width / 2, Screen.height + 1400, "panel");
        Hidden(panel.gameObject);
        SignInPanel sign = Ui("SignIn", panel.transform, 0, 0, typeof(SignInPanel)).GetComponent<SignInPanel>();
        main.signIn = sign.gameObject;
        Txt("SignInTitle", sign.transform, 0, 600);
        sign.btns = Ui("Days", sign.transform, 0, 0);
        for (int d = 1; d <= 7; d++)
        {
            // A fresh copy per pass, because the lambda would otherwise capture the shared loop
            // variable and see 8 after the loop. The days run from x = -450 (day 1) to 450 (day
            // 7), 150 apart, and day 7 gets its own open sprite.
            int day = d;
            Button b = Btn("Day" + d, sign.btns.transform, -450 + (d - 1) * 150, 0, () => sign.OnSignInClick(day));
            b.GetComponent<Image>().sprite = Art(d == 7 ? "day_open7" : "day_open");
            Img("Day" + d + "Frame", b.transform);
            Img("Day" + d + "Icon", b.transform);
            Txt("Day" + d + "Label", b.transform, 0, -60);
            Hidden(Img("Day" + d + "Available", b.transform, 0, 0, "mark_available").gameObject);
            Hidden(Img("Day" + d + "Claimed", b.transform, 0, 0, "mark_claimed").gameObject);
        }
        sign.powerfulBtn = Btn("SignInBoost", sign.transform, 0, -400, sign.OnPowerfulClick);
        Btn("SignInClose", sign.transform, 400, 600, sign.ExitSignInClick);
        sign.goldSprite = Art("sign_gold");
        sign.gradeSprite = Art("sign_ex");
        sign.gradeAndGoldSprite = Art("sign_gold_ex");
        sign.roleSprite = Art("sign_role");
        sign.armsSprite1 = Art("sign_arms1");
        sign.armsSprite2 = Art("sign_arms2");
        sign.enterSpirte = Art("day_claimed");
        sign.noSpirte = Art("day_open");
        sign.enterSpirte2 = Art("day_claimed7");
        sign.noSpirte2 = Art("day_open7");
    }

    static void Cool(MainManager main, GameObject player)
    {
        // CoolPanel is added to the image object after it is made, and the panel is placed below
        // the screen and hidden. main.coolPanel is the Image on that same object.
        CoolPanel cool = Img("CoolPanel", null, Screen.width / 2, -Screen.height / 2, "panel").gameObject.AddComponent<CoolPanel>();
        Hidden(cool.gameObject);
        main.coolPanel = cool.GetComponent<Image>();
        Transform ct = cool.transform;
        cool.mainPanel = main.gameObject;
        cool.goldImg = Img("CoolGold", ct, 0, -350, "gold");
        cool.hintText = Txt("CoolHint", ct, 0, -250);
        cool.luckText = Txt("CoolLuck", ct, 0, -300);
        cool.roleBtn = Btn("RolesTab", ct, -200, 700);
        cool.armsBtn = Btn("WeaponsTab", ct, 200, 700);
        foreach (Button tab in new[] { cool.roleBtn, cool.armsBtn })
        {
            Txt(tab.name + "Label", tab.transform);
            Hidden(Img(tab.name + "On", tab.transform, 0, 0, "tab_on").gameObject);
        }
        // Each tab's children are its label (0) and its on mark (1). Showing the roles tab's mark
        // makes it start selected, to match the role panel being shown and the weapon panel
        // hidden.
        cool.roleBtn.transform.GetChild(1).gameObject.SetActive(true);
        cool.rolePanel = Ui("RolePanel", ct, 0, 0);
        cool.roleParent = Ui("RoleItems", cool.rolePanel.transform, 0, 300);
        Items("RoleItem", 4, cool.roleParent.transform, i => cool.OnSelectRoleClick(i));
        cool.roleEnterBtn = Btn("RoleEquip", cool.rolePanel.transform, 0, -450);
        Txt("RoleEquipText", cool.roleEnterBtn.transform);
        // The equip and buy buttons share a position in each panel.
        cool.RoleBuyBtn = Btn("RoleBuy", cool.rolePanel.transform, 0, -450);
        cool.roleColorImage = Img("RoleColor", cool.rolePanel.transform, 0, 0);
        cool.roleColorSprites = new List<Sprite>();
        for (int c = 0; c < 7; c++)
        {
            cool.roleColorSprites.Add(Art("color" + c));
        }
        Btn("ColorLeft", cool.rolePanel.transform, -200, 0, cool.LeftChangeColors);
        Btn("ColorRight", cool.rolePanel.transform, 200, 0, cool.RightChangeColors);
        cool.armsPanel = Hidden(Ui("WeaponPanel", ct, 0, 0));
        cool.armsParent = Ui("WeaponItems", cool.armsPanel.transform, 0, 300);
        Items("WeaponItem", 10, cool.armsParent.transform, i => cool.OnSelectArmsClick(i));
        cool.armsEnterBtn = Btn("WeaponEquip", cool.armsPanel.transform, 0, -450);
        Txt("WeaponEquipText", cool.armsEnterBtn.transform);
        cool.armsBuyBtn = Btn("WeaponBuy", cool.armsPanel.transform, 0, -450);
        Btn("CoolExit", ct, 400, 800, cool.OnExitClick);
    }

    /// <summary>Item buttons, each with children 0 the select mark, 1 its icon and 2 the equipped mark.</summary>
    static void Items(string name, int count, Transform parent, Action<int> select)
    {
        for (int i = 0; i < count; i++)
        {
            // A per-pass copy for the lambda, as in SignIn. There are five items a row, with x
            // from -300 to 300. -i / 5 truncates toward zero, so item 7 sits at (0, -150). Each
            // icon loads the art named like its item, such as WeaponItem3.
            int index = i;
            Button item = Btn(name + i, parent, -300 + i % 5 * 150, -i / 5 * 150, () => select(index));
            Hidden(Img(name + i + "Select", item.transform, 0, 0, "select").gameObject);
            Img(name + i + "Icon", item.transform, 0, 0, name + i);
            Hidden(Img(name + i + "Equipped", item.transform, 0, 0, "equipped").gameObject);
        }
    }

    static void InGamePanel(GameObject main)
    {
        // The in-game panel starts hidden and is stored as MainManager.InGamePanel.
        InGame game = Hidden(Ui("InGamePanel", null, Screen.width / 2, Screen.height / 2, typeof(InGame))).GetComponent<InGame>();
        MainManager mm = main.GetComponent<MainManager>();
        mm.InGamePanel = game.gameObject;
        Transform t = game.transform;
        game.killText = Txt("KillCount", t, -400, 800);
        Timetime time = Ui("Time", t, 0, 850, typeof(Text), typeof(Timetime)).GetComponent<Timetime>();
        time.SeText = Txt("Seconds", time.transform, 60, 0);
        // The warning and hint images start hidden, far above the panel at y 2000.
        time.warning = Hidden(Img("Warning", t, 0, 2000, "warning").gameObject).GetComponent<Image>();
        time.hint = Hidden(Img("TimeHint", t, 0, 2000, "hint").gameObject).GetComponent<Image>();
        RankingList ranking = Ui("Ranking", t, 400, 600, typeof(RankingList)).GetComponent<RankingList>();
        ranking.rankItem = rankItem;
        ranking.playerSprite = Art("rank_player");
        // The hidden indicator root gets the LeaderIndicator prefab and an empty Indicators
        // container child.
        game.Indicator = Hidden(Ui("Indicator", t, 0, 0, typeof(OnIndicator)));
        game.Indicator.GetComponent<OnIndicator>().indicatorPrb = indicator;
        Ui("Indicators", game.Indicator.transform, 0, 0);
        game.hintTipText = Txt("HintTip", t, 0, -800);
        game.killImg = Hidden(Img("KillStreak", t, 0, 300).gameObject);
        game.theKillImg = Hidden(Img("TheKill", t, 0, 300, "the_kill").gameObject);
        game.theKillText = Txt("TheKillText", game.theKillImg.transform);
        game.weaponText = Txt("WeaponCount", t, 0, 0);
        Hidden(game.weaponText.gameObject);
        game.killHint = killHint;
        game.goldPrb = goldCoin.GetComponent<Image>();
        // Thirteen kill sprites, kill2 to kill14, so index 0 holds kill2.
        for (int k = 2; k <= 14; k++)
        {
            game.sprites.Add(Art("kill" + k));
        }
        game.DefeatSprites.Add(Art("defeat"));

        game.GameOverPanel = Hidden(Img("GameOverPanel", t, 0, 0, "panel").gameObject);
        // The game-over panel is hidden and moved to a world position below the screen; its
        // children are laid out relative to it.
        game.GameOverPanel.transform.position = new Vector3(Screen.width / 2, -Screen.height / 2);
        Transform over = game.GameOverPanel.transform;
        game.hintText = Txt("ResultHint", over, 0, 700);
        game.victoryGame = Img("Victory", over, 0, 550, "victory").gameObject;
        game.loserGame = Img("Defeat", over, 0, 550, "defeat").gameObject;
        // The kill award and rest award groups start hidden, with their texts inside them.
        game.KillGame = Hidden(Ui("KillAward", over, 0, 300));
        game.awardKillText = Txt("KillAwardText", game.KillGame.transform);
        game.awardKillNum = Txt("KillAwardNum", game.KillGame.transform, 200, 0);
        game.awardRankingText = Txt("RankAwardText", over, 0, 200);
        game.awardRankingNum = Txt("RankAwardNum", over, 200, 200);
        game.awardRestGame = Hidden(Ui("RestAward", over, 0, 100));
        game.awardRestText = Txt("RestAwardText", game.awardRestGame.transform);
        game.awardRestNum = Txt("RestAwardNum", game.awardRestGame.transform, 200, 0);
        game.GoldKillText = Txt("GoldKill", over, 0, 0);
        game.GoldRankText = Txt("GoldRank", over, 0, -100);
        game.powerfulText = Txt("PowerfulText", over, 0, -200);
        Hidden(game.powerfulText.gameObject);
        // The Next and Triple buttons start hidden.
        game.nextBtn = Btn("Next", over, -200, -500, game.NextGameClcik);
        Hidden(game.nextBtn.gameObject);
        game.powerfulBtn = Btn("Triple", over, 200, -500, game.OnPowerfulClick);
        Hidden(game.powerfulBtn.gameObject);

        // The result screen's gold and grade widgets start hidden.
        game.goldPanel = Hidden(Ui("ResultGold", t, 400, 900, typeof(GoldContorll)));
        Txt("ResultGoldText", game.goldPanel.transform);
        game.gradePanel = Hidden(Grade("Result", t, -300, 900).gameObject);
    }
}
