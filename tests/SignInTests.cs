/*
 * Drives the daily sign-in panel through the saved Time, Index and isNextWeek keys. Open writes
 * those keys, builds the menu with the reward slots loaded, and then closes and reopens the panel
 * through Reopen. The tests check the claims paid, the days unlocked, the switch to the second
 * week's table and the date rule in JudgeTime.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SignInTests
{
    /// <summary>
    /// The current time less one day, formatted as Time is stored.
    /// </summary>
    static string Yesterday { get { return DateTime.Now.AddDays(-1).ToString(); } }

    /// <summary>The menu on a new day; the panel, which opened by itself before the reward slots
    /// loaded, is opened again once they have.</summary>
    static void Open(int index = 0, string time = null, int nextWeek = 0)
    {
        World.Fresh();
        // With no time given, Time and Index stay unset, as on a first launch.
        if (time != null)
        {
            PlayerPrefs.SetString("Time", time);
            PlayerPrefs.SetInt("Index", index);
        }
        PlayerPrefs.SetInt("isNextWeek", nextWeek);
        World.Menu(adsLoaded: true);
        Reopen();
    }

    /// <summary>Closes the panel and opens it again from the menu button.</summary>
    static void Reopen()
    {
        World.Click("SignInClose");
        Engine.Run(0.5f);
        World.Click("MainPanel/SignIn");
    }

    [Fact]
    public void OnANewDayThePanelOpensAndTodaysDayClaimsItsRewardOnce()
    {
        World.Fresh();
        World.Menu();
        Engine.Run(0.4f);
        // On a new day the panel is not yet up at 0.4 s but is by 0.6 s.
        Assert.False(World.Active("SignInPanel/SignIn"));
        Engine.Run(0.2f);
        Assert.True(World.Active("SignInPanel/SignIn"));
        Assert.Equal("100 gold", World.Get<Text>("Day1Label").text);
        // Only today's day can be claimed. Day1 pays 100 gold within 2 s and then cannot be
        // clicked again.
        Assert.Equal("click Day2: button is disabled", World.Click("Day2"));
        Assert.Equal("click Day1", World.Click("Day1"));
        Engine.Run(2f);
        Assert.Equal(100, PlayerPrefs.GetInt("Gold"));
        Assert.True(World.Active("Day1Claimed"));
        Assert.Equal("click Day1: button is not interactable", World.Click("Day1"));
        Reopen();
        // After the claim, both the next day and the boosted claim stay shut on reopening.
        Assert.Equal("click Day2: button is disabled", World.Click("Day2"));
        Assert.False(World.Get<Button>("SignInBoost").interactable);
    }

    [Fact]
    public void AClaimUnlocksTheDaysWeaponAndRole()
    {
        // Index holds the last day claimed, counting from 0. With Index 1, Day3 is due; claiming
        // it unlocks Role1 and moves Index to 2.
        Open(1, Yesterday);
        World.Click("Day3");
        Assert.Equal(1, PlayerPrefs.GetInt("Role1"));
        Assert.Equal(2, PlayerPrefs.GetInt("Index"));
    }

    [Theory]
    [InlineData(-2, 0, 300, 0)]
    [InlineData(3, 0, 300, 0)]
    [InlineData(-1, 1, 90, 0)]
    [InlineData(0, 1, 0, 30)]
    public void TheBoostedClaimPaysThreeTimesForTheNextDay(int index, int nextWeek, int gold, int ex)
    {
        // An index of -2 stands for no saved time, so the first day is due. Its 100 gold is paid
        // three times, 300, and Index becomes 0. Index 3 likewise pays 300 and becomes 4. With
        // isNextWeek, Index -1 pays three times the 30 gold, 90, and Index 0 pays 30 experience
        // instead of gold.
        Open(index, index == -2 ? null : Yesterday, nextWeek);
        Assert.Equal("click SignInBoost", World.Click("SignInBoost"));
        Engine.Run(2f);
        Assert.Equal(gold, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(ex, PlayerPrefs.GetInt("Current"));
        Assert.Equal(index < 0 ? 0 : index + 1, PlayerPrefs.GetInt("Index"));
        Assert.False(World.Get<Button>("SignInBoost").interactable);
    }

    [Fact]
    public void AfterDaySevenTheSecondWeeksTableShows()
    {
        Open(5, Yesterday);
        // Claiming Day7 unlocks Arms6, resets Index to -1 and marks the second week. On the next
        // day the table shows 30 gold for Day1.
        World.Click("Day7");
        Assert.Equal(1, PlayerPrefs.GetInt("Arms6"));
        Assert.Equal(-1, PlayerPrefs.GetInt("Index"));
        Assert.Equal(1, PlayerPrefs.GetInt("isNextWeek"));
        PlayerPrefs.SetString("Time", Yesterday);
        World.Menu();
        Engine.Run(0.6f);
        Assert.Equal("30 gold", World.Get<Text>("Day1Label").text);
        Assert.Equal("click Day1", World.Click("Day1"));
        Engine.Run(2f);
        Assert.Equal(30, PlayerPrefs.GetInt("Gold"));
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(-1, true)]
    [InlineData(0.1, false)]
    public void ADayCanBeClaimedOnlyOnAnotherCalendarDate(double daysAgo, bool canClaim)
    {
        World.Fresh();
        World.Menu();
        // Time is left unset for 0, which is claimable. For -1 it is noon tomorrow, another date,
        // so claimable. For 0.1 it is 2.4 h before noon today, the same date, so not claimable.
        if (daysAgo != 0)
        {
            PlayerPrefs.SetString("Time", DateTime.Today.AddHours(12).AddDays(-daysAgo).ToString());
        }
        Assert.Equal(canClaim, World.Get<SignInPanel>("SignInPanel/SignIn").JudgeTime());
    }
}
