/*
 * Drives the Cool panel (roles, colours, weapons) and the rank panel through clicks, then checks
 * saved preferences, shown texts, sprites and panel positions. Open resets the world, marks the
 * given keys as unlocked, stores gold and a "Time" of now, builds the menu and opens the Cool
 * panel. The rank tests set their own preferences before World.Menu. Engine.Run advances game time
 * before positions or panel states are read.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CoolAndRankTests
{
    static string Text(string name) { return World.Get<Text>(name).text; }

    static void Open(int gold, params string[] unlocked)
    {
        World.Fresh();
        foreach (string item in unlocked)
        {
            PlayerPrefs.SetInt(item, 1);
        }
        // Compare the rank test that sets "Time" one day back and then clicks Day6 and
        // SignInClose.
        PlayerPrefs.SetString("Time", System.DateTime.Now.ToString());
        PlayerPrefs.SetInt("Gold", gold);
        World.Menu();
        World.Click("Cool");
    }

    [Fact]
    public void ALockedRoleIsBoughtWithGoldThenEquipped()
    {
        // 3000 gold is exactly RoleItem3's price: after RoleBuy the gold is 3000 − 3000 = 0, while
        // the test that starts with 2999 finds the buy button not interactable.
        Open(3000);
        World.Click("RolesTab");
        World.Click("RoleItem1");
        // RoleItem1 is not sold for gold: its hint names a sign-in reward, and its equip button
        // stays disabled.
        Assert.Equal("Speed + 5%", Text("CoolHint"));
        Assert.Equal("Gain with signing in for 3 days", Text("CoolLuck"));
        Assert.False(World.Get<Button>("RoleEquip").interactable);
        World.Click("RoleItem3");
        Assert.Equal("Speed + 10%", Text("CoolHint"));
        // World.Click returns "click " plus the button name, and appends ": button is not
        // interactable" when the click is refused.
        Assert.Equal("click RoleBuy", World.Click("RoleBuy"));
        Assert.Equal(0, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(1, PlayerPrefs.GetInt("Role3"));
        // The colour starts at saved Colors 0, and ColorLeft wraps it to 6, as the sprite name
        // role3_6_defense shows. Two ColorRight clicks then go 6 → 0 → 1, which gives color1 and a
        // saved Colors of 1.
        World.Click("ColorLeft");
        Assert.Equal("role3_6_defense", World.Get<SpriteRenderer>("Player/Role").sprite.name);
        World.Click("ColorRight");
        World.Click("ColorRight");
        Assert.Equal("color1", World.Get<Image>("RoleColor").sprite.name);
        World.Click("RoleEquip");
        Assert.Equal(3, PlayerPrefs.GetInt("Chars"));
        Assert.Equal(1, PlayerPrefs.GetInt("Colors"));
        Assert.Equal("EQUIPPED", Text("RoleEquipText"));
        Assert.True(World.Active("RoleItem3Equipped"));
    }

    [Fact]
    public void ALockedWeaponIsBoughtThenEquippedAndTheRingFollows()
    {
        // The recorded activity calls read "name(args)"; having Arms2 and Role2 set to 1 is
        // expected to produce both unlock events by the time the Cool panel is open.
        Open(400, "Arms2", "Role2");
        Assert.Contains("TrackFaceBookEvent(Unlock_Weapon, 2, )", AndroidJavaObject.Calls);
        Assert.Contains("TrackFaceBookEvent(Unlock_Role, 2, )", AndroidJavaObject.Calls);
        World.Click("WeaponsTab");
        // WeaponItem3 costs 400, shown in CoolLuck, so buying it takes the 400 gold down to 0.
        World.Click("WeaponItem3");
        Assert.Equal("Opening fireworks+5", Text("CoolHint"));
        Assert.Equal("400", Text("CoolLuck"));
        World.Click("WeaponBuy");
        World.Click("WeaponEquip");
        // One frame is stepped before the ring under Player/Center is counted; Kinfes 3 gives 5
        // children, as in the menu test.
        Engine.Step();
        Assert.Equal(0, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(3, PlayerPrefs.GetInt("Kinfes"));
        Assert.Equal(5, World.Find("Player/Center").transform.childCount);
        // MainPanel is back at once, but the Cool panel is only expected to be inactive after 0.4
        // s.
        World.Click("CoolExit");
        Assert.True(World.Active("MainPanel"));
        Engine.Run(0.4f);
        Assert.False(World.Active("CoolPanel"));
    }

    [Fact]
    public void APricedItemIsNotSoldWithoutEnoughGold()
    {
        Open(2999);
        World.Click("RoleItem3");
        // Starts with 2999, one short of the 3000 price, so the click is refused.
        Assert.Equal("click RoleBuy: button is not interactable", World.Click("RoleBuy"));
        // Calling the handler directly bypasses the button's interactable flag; the method itself
        // must still sell nothing.
        World.Get<CoolPanel>("CoolPanel").OnRoleBuyClick();
        Assert.Equal(0, PlayerPrefs.GetInt("Role3"));
        Assert.Equal(2999, PlayerPrefs.GetInt("Gold"));
    }

    [Fact]
    public void TheRankButtonSlidesInTheRanksRewardPanel()
    {
        World.Fresh();
        PlayerPrefs.SetInt("Level", 1);
        PlayerPrefs.SetInt("isGrade", 1);
        PlayerPrefs.SetInt("Current", 20);
        World.Menu();
        World.Click("RankButton");
        Engine.Run(0.4f);
        // 540, 960 is the centre of the stub's 1080 by 1920 screen, reached after the 0.4 s slide.
        Assert.Equal(new Vector3(540, 960, 0), World.Find("RankReward").transform.position);
        Assert.Equal("Level Reached", Text("RankTitle"));
        Assert.True(World.Active("Award1"));
        World.Click("Continue");
        Engine.Run(0.4f);
        // After Continue the panel's x is −840, left of the screen's left edge.
        Assert.Equal(-840f, World.Find("RankReward").transform.position.x);
    }

    [Fact]
    public void AfterARoleChangeTheShownColourIsTheOneSaved()
    {
        Open(0, "Role2");
        World.Click("ColorRight");
        World.Click("RoleItem2");
        Assert.Equal("role2_0_defense", World.Get<SpriteRenderer>("Player/Role").sprite.name);
        World.Click("RoleEquip");
        Assert.Equal(0, PlayerPrefs.GetInt("Colors"));
    }

    [Fact]
    public void TheRankButtonPaysNothingAnswersOnceAndOpensAtTheTopRank()
    {
        World.Fresh();
        PlayerPrefs.SetInt("Game", 1);
        PlayerPrefs.SetInt("Level", 2);
        PlayerPrefs.SetInt("isGrade", 2);
        PlayerPrefs.SetInt("Gold", 100);
        PlayerPrefs.SetInt("Index", 4);
        PlayerPrefs.SetString("Time", System.DateTime.Now.AddDays(-1).ToString());
        World.Menu();
        Engine.Run(0.6f);
        World.Click("Day6");
        Engine.Run(1f);
        World.Click("SignInClose");
        // Clearing the events first means Assert.Single counts only what the RankButton click
        // reports.
        Reporter.Events.Clear();
        World.Click("RankButton");
        Assert.Equal(100, PlayerPrefs.GetInt("Gold"));
        Assert.Single(Reporter.Events, e => e.Contains(", Upgrade_Show,"));
        World.Click("Continue");
        // Raising the level to 4 between openings checks that the panel then shows Award4 and
        // still adds no gold.
        PlayerPrefs.SetInt("Level", 4);
        PlayerPrefs.SetInt("isGrade", 4);
        Engine.Run(0.4f);
        World.Click("RankButton");
        Engine.Run(0.4f);
        Assert.Equal(new Vector3(540, 960, 0), World.Find("RankReward").transform.position);
        Assert.True(World.Active("Award4"));
        Assert.Equal(100, PlayerPrefs.GetInt("Gold"));
        World.Click("Continue");
        Engine.Run(0.4f);
        Assert.Equal(-840f, World.Find("RankReward").transform.position.x);
    }

    [Fact]
    public void ExperienceClimbsSeveralRanksAndStopsAtTheTopThreshold()
    {
        World.Fresh();
        World.Menu();
        // 500 points are enough to climb several ranks from level 0. Results are read only after 9
        // s of game time: level 4, 300 current points, Diamond and 1600 gold.
        PlayerPrefs.SetInt("GradeNum", 500);
        World.Get<GradeControl>("Grade").AddGrade();
        Engine.Run(9f);
        Assert.Equal(4, PlayerPrefs.GetInt("Level"));
        Assert.Equal(300, PlayerPrefs.GetInt("Current"));
        Assert.Equal("Diamond", Text("RankName"));
        Assert.Equal(1600, PlayerPrefs.GetInt("Gold"));
    }
}
