/*
 * Checks the launch sequence and the main menu. The splash gives way to MainPanel between 2.9 and
 * 3.1 s and starts the SDKs. Saved preferences must show up as name, gold, rank, role sprite and
 * weapon ring. The Play paths, with and without guidance, quitting, and the test ad buttons are
 * also covered; the buttons are checked through the "[Ads]" lines they print.
 */
using System;
using System.IO;
using SdkTools;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static string Text(string name) { return World.Get<Text>(name).text; }

    [Fact]
    public void LaunchLoadsTheMenuAfterTheSplashAndStartsTheSdks()
    {
        World.Fresh();
        Engine.LoadScene(0);
        Engine.Run(2.9f);
        // At 2.9 s the menu is not built yet; 0.2 s later, past 3 s, it is active.
        Assert.Null(World.Find("MainPanel"));
        Engine.Run(0.2f);
        Assert.True(World.Active("MainPanel"));
        Assert.Contains("SessionStarted(GP)", TalkingDataPlugin.Events);
        Assert.Contains("Init(gp)", Reporter.Events);
        // Reward slot 21556 is not ready right after the menu appears and is expected to be ready
        // 3.1 s later.
        Assert.False(AdsManager.Instance.IsRewardReady("21556"));
        Engine.Run(3.1f);
        Assert.True(AdsManager.Instance.IsRewardReady("21556"));
        // With no saved progress the rank shows Bronze with 0 of 20 points.
        Assert.Equal("Bronze", Text("RankName"));
        Assert.Equal("0/", Text("RankCurrent"));
        Assert.Equal("20", Text("RankThreshold"));
    }

    [Fact]
    public void TheMenuShowsTheSavedProgressAndEquipment()
    {
        World.Fresh();
        PlayerPrefs.SetInt("Game", 1);
        PlayerPrefs.SetInt("Music", 1);
        PlayerPrefs.SetString("Name", "Bob");
        PlayerPrefs.SetInt("Gold", 500);
        PlayerPrefs.SetInt("Level", 1);
        PlayerPrefs.SetInt("Current", 30);
        PlayerPrefs.SetInt("Chars", 1);
        PlayerPrefs.SetInt("Colors", 2);
        PlayerPrefs.SetInt("Kinfes", 3);
        World.Menu();
        Assert.Equal("Bob", World.Get<InputField>("NameInput").text);
        Assert.Equal("500", Text("GoldText"));
        Assert.Equal("Silver", Text("RankName"));
        Assert.Equal("30/", Text("RankCurrent"));
        Assert.Equal("60", Text("RankThreshold"));
        // Level 1 has a threshold of 60, so 30 current points fill the slider to 30 / 60 = 0.5.
        Assert.Equal(0.5f, World.Get<Slider>("RankSlider").value);
        // Chars 1 and Colors 2 pick the sprite role1_2_defense.
        Assert.Equal("role1_2_defense", World.Get<SpriteRenderer>("Player/Role").sprite.name);
        // Kinfes 3 fills the ring with 5 children, the first named Kinfe3.
        Assert.Equal(5, World.Find("Player/Center").transform.childCount);
        Assert.Equal("Kinfe3", World.Find("Player/Center").transform.GetChild(0).name);
        Assert.True(World.Get<AudioSource>("Sounds(Clone)/Bg").isPlaying);
    }

    /// <summary>
    /// Shared by both Play tests: the menu parts are hidden and the player enabled, and after 1.1 s
    /// the round clock reads 02 and 28.
    /// </summary>
    static void AssertRoundStarted()
    {
        Assert.False(World.Active("MainPanel"));
        Assert.False(World.Active("Gold"));
        Assert.False(World.Active("Grade"));
        Assert.True(World.Active("InGamePanel"));
        Assert.True(World.Get<PlayerControl>("Player").enabled);
        Engine.Run(1.1f);
        Assert.Equal("02", Text("Time"));
        Assert.Equal("28", Text("Seconds"));
    }

    [Fact]
    public void FirstPlayShowsTheGuidanceThenStartsARound()
    {
        World.Fresh();
        World.Menu();
        Assert.Equal("click Play", World.Click("Play"));
        Assert.True(World.Active("GuidePage1"));
        World.Click("GuideNext");
        Assert.False(World.Active("GuidePage1"));
        Assert.True(World.Active("GuidePage2"));
        World.Click("GuideClose");
        // Finishing the guidance saves Game as 1; the next test starts with Game 1 and expects no
        // guidance at all.
        Assert.Equal(1, PlayerPrefs.GetInt("Game"));
        AssertRoundStarted();
    }

    [Fact]
    public void LaterPlaysStartARoundAtOnce()
    {
        World.Fresh();
        PlayerPrefs.SetInt("Game", 1);
        World.Menu();
        World.Click("Play");
        Assert.False(World.Active("GuidancePanel"));
        AssertRoundStarted();
    }

    [Fact]
    public void QuitReportsThePlayTimeAndStopsTheSession()
    {
        World.Fresh();
        World.Menu();
        // 70 s of game time pass before Quit, which must report a Play_Time event and stop the
        // session.
        Engine.Run(70f);
        Program.Quit(null);
        Assert.Contains("TrackFaceBookEvent(Play_Time, 2, )", AndroidJavaObject.Calls);
        Assert.Contains("SessionStoped()", TalkingDataPlugin.Events);
    }

    [Fact]
    public void TheTestAdsButtonsLoadAndShowEachKindOfAd()
    {
        World.Fresh();
        World.Menu();
        // The ad stub prints its calls to the console, so output is captured while the buttons are
        // clicked.
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            foreach (string button in new[] { "LoadRewardAds", "ShowRewardAds", "ShowBannerAds", "LoadInterstitialAds", "ShowInterstitialAds" })
            {
                World.Click(button);
            }
        }
        finally
        {
            // Restored in finally so that a failing click cannot leave the console redirected for
            // later tests.
            Console.SetOut(console);
        }
        string lines = output.ToString();
        foreach (string call in new[] { "LoadRewardAd(21555)", "PlayRewardAd(21555)", "ShowBannerAd(21603, 0)", "LoadInterstitialAd(21602)", "ShowInterstitialAd(21602)" })
        {
            Assert.Contains("[Ads] " + call, lines);
        }
        // Showing the reward ad uses up slot 21555, so it is no longer ready afterwards.
        Assert.False(AdsManager.Instance.IsRewardReady("21555"));
    }
}
