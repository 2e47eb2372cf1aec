/*
 * Drives the settings panel and the boost panel from the menu. Open clears the process, builds the
 * menu, clicks Setting and waits 0.4 s for the panel to slide in. Each test then clicks buttons by
 * name and checks the saved preferences, the visible buttons and the reported events.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests
{
    static void Open()
    {
        World.Fresh();
        PlayerPrefs.SetInt("Game", 1);
        World.Menu();
        World.Click("Setting");
        Engine.Run(0.4f);
    }

    [Fact]
    public void TheNameTypedIsSavedAndAChangeIsReported()
    {
        Open();
        // Open leaves the panel at the screen centre, (540, 960). After OK it sits at y = 3840,
        // twice the 1920 height the centre implies.
        Assert.Equal(new Vector3(540, 960, 0), World.Find("SettingPanel").transform.position);
        World.Get<InputField>("NameInput").text = "Zed";
        World.Click("SettingOK");
        Engine.Run(0.4f);
        Assert.Equal(3840f, World.Find("SettingPanel").transform.position.y);
        Assert.Equal("Zed", PlayerPrefs.GetString("Name"));
        Assert.True(World.Reported("Change_Name"));
    }

    [Fact]
    public void AnEmptyNameSavesPlayer()
    {
        // With nothing typed, the name saved is Player and no change is reported.
        Open();
        World.Click("SettingOK");
        Assert.Equal("Player", PlayerPrefs.GetString("Name"));
        Assert.False(World.Reported("Change_Name"));
    }

    [Fact]
    public void MusicOffPausesTheBackgroundAndMusicOnPlaysIt()
    {
        Open();
        AudioSource bg = World.Get<AudioSource>("Sounds(Clone)/Bg");
        // Clicking MusicOn turns the music off: the background pauses, Music is set to 0 and the
        // MusicOff button shows.
        World.Click("MusicOn");
        Assert.False(bg.isPlaying);
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Assert.True(World.Active("MusicOff"));
        Assert.True(World.Reported("Setting_Sound_Click"));
        World.Click("MusicOff");
        Assert.True(bg.isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Assert.False(World.Active("MusicOff"));
    }

    [Fact]
    public void ShakeOffAndOnStoreTheSettingAndShowTheMatchingButton()
    {
        Open();
        // Clicking ShakeOn stores 1 and shows ShakeOff. Clicking ShakeOff stores 0 and brings
        // ShakeOn back.
        World.Click("ShakeOn");
        Assert.Equal(1, PlayerPrefs.GetInt("Shake"));
        Assert.True(World.Active("ShakeOff"));
        World.Click("ShakeOff");
        Assert.Equal(0, PlayerPrefs.GetInt("Shake"));
        Assert.False(World.Active("ShakeOff"));
        Assert.True(World.Active("ShakeOn"));
    }

    [Fact]
    public void HelpOpensTheGuidance()
    {
        Open();
        World.Click("Help");
        Assert.True(World.Active("GuidancePanel"));
    }

    [Fact]
    public void TheBoostIsWatchedOnceAndAddsSixKnivesButNotWhenTheAdIsClosedEarly()
    {
        // Game is not set here, unlike in Open. A same-day Time keeps the sign-in panel from being
        // due.
        World.Fresh();
        PlayerPrefs.SetString("Time", System.DateTime.Now.ToString());
        World.Menu();
        World.Click("Powerful");
        // Before the reward slots load, Boost cannot be clicked. After closing, 3.1 s pass, by
        // which time the slots have loaded.
        Assert.Equal("click Boost: button is not interactable", World.Click("Boost"));
        World.Click("BoostClose");
        Engine.Run(3.1f);
        Assert.False(World.Active("PowerfulPanel"));
        World.Click("Powerful");
        Engine.Run(0.4f);
        Assert.Equal(new Vector3(540, 960, 0), World.Find("PowerfulPanel").transform.position);
        // A video closed early adds no knives, so the ring stays at 3, and a failure is reported.
        VXRewardsAds.ViewerClosesEarly = true;
        World.Click("Boost");
        Engine.Step();
        Assert.Equal(3, World.Find("Player/Center").transform.childCount);
        Assert.True(World.Reported("Ad_Video_Fail_Times"));
        VXRewardsAds.ViewerClosesEarly = false;
        // A full view adds six knives, 3 to 9, and Boost then cannot be clicked again.
        Assert.Equal("click Boost", World.Click("Boost"));
        Engine.Step();
        Assert.Equal(9, World.Find("Player/Center").transform.childCount);
        Assert.False(World.Get<Button>("Boost").interactable);
    }
}
