/*
 * Drives the main menu scene through its button handlers, then checks the saved PlayerPrefs
 * values, the visible objects, the texts and the loaded scene index. Each test seeds any
 * PlayerPrefs it needs before Scenes.Open("Main Menu"), because the base constructor clears them
 * and the assertions expect the menu to read them when it opens. Where a result lands a frame or
 * more later, as with video rewards, scene loads and key presses, the test advances the engine
 * with Engine.Frame or Engine.Run before checking.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest {

    /// <summary>
    /// Expression-bodied, so each access reads the instance again and always returns the menu of
    /// the scene opened last.
    /// </summary>
    static MenuManager Menu => MenuManager.instance;

    [Fact]
    public void OpeningTheMenuShowsTheSavedStateAndOwnsTheDefaultGun()
    {
        PlayerPrefs.SetInt("Coins", 120);
        PlayerPrefs.SetInt("TotalKills", 7);
        PlayerPrefs.SetInt("Level", 3);
        PlayerPrefs.SetInt("Sound", 0);
        PlayerPrefs.SetInt("Music", 0);
        Scenes.Open("Main Menu");
        Assert.Equal("120", Text("Coins"));
        Assert.Equal("7", Text("Kills"));
        // The level texts are expected to show the saved Level plus one and plus two: Level 3
        // gives "4" and "5".
        Assert.Equal("4", Text("Level1Text"));
        Assert.Equal("5", Text("Level2Text"));
        Assert.Equal(1, Saved("weapon0"));
        // A saved Sound of 0 is expected to show the second sprite, SoundsImage[1], on the button.
        Assert.Same(Menu.SoundsImage[1], Find("SoundBtn").GetComponent<Image>().sprite);
        Assert.False(Shown("Sound") || Shown("Music"));
        Assert.True(Shown("VideoCoinBtn") && Shown("GamesBtn"));
    }

    [Fact]
    public void TheShopBrowsesTheGunsWrappingAtBothEnds()
    {
        Scenes.Open("Main Menu");
        Menu.Play();
        Assert.True(Shown("WeaponsPanel") && Shown("Gun0"));
        Assert.False(Shown("MainPanel") || Shown("BuyBtn") || Shown("SelectBtn"));
        // Going back from Gun0 wraps to Gun2, and two steps forward then pass Gun0 and reach Gun1,
        // which covers wrapping at both ends.
        Menu.Previousveh();
        Assert.True(Shown("Gun2") && Shown("BuyBtn"));
        Assert.False(Shown("Gun0"));
        Assert.Equal(1f, Menu.Weaponsspecs[1].value);
        Assert.Equal("800", Text("Price"));
        Menu.Nextveh();
        Menu.Nextveh();
        Assert.True(Shown("Gun1"));
        Assert.Equal(2f / 3, Menu.Weaponsspecs[0].value);
    }

    [Fact]
    public void BuyingPaysForTheGunAndTooFewCoinsOfferACoinVideo()
    {
        PlayerPrefs.SetInt("Coins", 299);
        Scenes.Open("Main Menu");
        Menu.Play();
        Menu.Nextveh();
        // With 299 coins the first buy cannot pay, and after one frame the coins read 799, so the
        // test expects 500 coins to be granted. The second buy brings them to 499, which implies a
        // price of 300 for Gun1.
        Menu.Buyweapon();
        Engine.Frame();
        Assert.Equal(799, Saved("Coins"));
        Assert.Equal(0, Saved("weapon1"));
        Menu.Buyweapon();
        Assert.Equal(499, Saved("Coins"));
        Assert.Equal(1, Saved("weapon1"));
        Assert.False(Shown("BuyBtn"));
        Assert.True(Shown("SelectBtn"));
    }

    [Fact]
    public void TooFewCoinsWithVideosOffShowAToast()
    {
        Scenes.Open("Main Menu");
        GlobalValue.VideoAppear = 0;
        Menu.Play();
        Menu.Nextveh();
        // With VideoAppear at 0 no video is offered; the short-of-coins message is expected on
        // console output instead, and the coins stay unchanged.
        Assert.Contains("金币不足", Printed(Menu.Buyweapon));
        Engine.Frame();
        Assert.Equal(0, Saved("Coins"));
        Assert.Equal(0, Saved("weapon1"));
    }

    [Fact]
    public void SelectingAnOwnedGunMakesItTheGunInUse()
    {
        // Gun2 is marked as owned before the scene opens, so its page shows Select instead of Buy.
        PlayerPrefs.SetInt("weapon2", 1);
        Scenes.Open("Main Menu");
        Menu.Play();
        Menu.Previousveh();
        Assert.True(Shown("SelectBtn"));
        Menu.Selectweapon();
        Assert.Equal(2, Saved("weapon"));
        Assert.False(Shown("SelectBtn"));
    }

    [Fact]
    public void SoundAndMusicToggleAndAreSaved()
    {
        Scenes.Open("Main Menu");
        Menu.Sound();
        Assert.Equal(0, Saved("Sound"));
        Assert.Same(Menu.SoundsImage[1], Find("SoundBtn").GetComponent<Image>().sprite);
        Assert.False(Shown("Sound"));
        Menu.Sound();
        Assert.Equal(1, Saved("Sound"));
        Assert.True(Shown("Sound"));
        Menu.Music();
        Assert.Equal(0, Saved("Music"));
        Assert.False(Shown("Music"));
    }

    [Fact]
    public void SettingsOpenOverTheShopAndGoBack()
    {
        Scenes.Open("Main Menu");
        Menu.Play();
        Menu.Setting();
        Assert.True(Shown("SettingsPanel"));
        Assert.False(Shown("Weapons"));
        Menu.Settingback();
        Assert.False(Shown("SettingsPanel"));
        Assert.True(Shown("Weapons"));
    }

    [Fact]
    public void PlayingALevelShowsLoadingThenOpensTheGameAfterASecond()
    {
        Scenes.Open("Main Menu");
        Menu.Playweapon();
        Assert.True(Shown("LevelsPanel"));
        Menu.PlayLevel();
        Assert.True(Shown("LoadingPanel"));
        Assert.False(Shown("LevelsPanel"));
        // The load is expected between 0.9 and 1.1 seconds after PlayLevel: still scene 0 at 0.9
        // s, scene 1 at 1.1 s.
        Engine.Run(0.9f);
        Assert.Equal(0, Application.loadedLevel);
        Engine.Run(0.2f);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void AVideoSkipsALevelAndAFailedOneShowsTheErrorAndPaysNothing()
    {
        Scenes.Open("Main Menu");
        // Rewards chooses what the next video pays: 1 is expected to raise Level from 0 to 1,
        // making Level2Text "3". 0 is tried with a failing video, which must pay no coins.
        Menu.Rewards(1);
        Ad.CallVideo(1);
        Engine.Frame();
        Assert.Equal(1, Saved("Level"));
        Assert.Equal("3", Text("Level2Text"));
        Ad.VideoFails = true;
        Menu.Rewards(0);
        Ad.CallVideo(1);
        Engine.Frame();
        Assert.True(Shown("VideoError"));
        Assert.Equal(0, Saved("Coins"));
    }

    [Fact]
    public void EscapeClosesTheInnermostPanelAndOnTheMainPanelAsksToQuit()
    {
        Scenes.Open("Main Menu");
        Menu.Play();
        Menu.Playweapon();
        // Each press closes only the innermost open panel; once only the main panel is left, the
        // next press opens the exit prompt.
        Escape();
        Assert.True(Shown("WeaponsPanel") && Shown("Weapons"));
        Escape();
        Assert.True(Shown("MainPanel"));
        Assert.False(Shown("Weapons"));
        Escape();
        Assert.True(Shown("ExitPanel"));
        Menu.ExitNo();
        Assert.False(Shown("ExitPanel"));
        Menu.Exityes();
        Assert.True(Engine.QuitCalled);
    }

    static void Escape()
    {
        // The key press is only read during a frame, so the helper runs one right after pressing.
        Engine.Press(KeyCode.Escape);
        Engine.Frame();
    }

    [Fact]
    public void ComingBackFromALevelOpensTheLevelPanel()
    {
        PlayerPrefs.SetInt("Gotolevels", 1);
        Scenes.Open("Main Menu");
        Assert.True(Shown("LevelsPanel"));
        Assert.False(Shown("MainPanel"));
        // The flag is consumed on opening, so the next visit starts on the main panel again.
        Assert.Equal(0, Saved("Gotolevels"));
    }

    [Fact]
    public void AgreeingToThePrivacyPolicyIsSaved()
    {
        Scenes.Open("Main Menu");
        Menu.AgreePrivacypolicy();
        Assert.Equal(1, Saved("privacypolicy"));
    }

    [Fact]
    public void TheGamesButtonOpensIntro()
    {
        Scenes.Open("Main Menu");
        Menu.OpenGames();
        Engine.Frame();
        Assert.Equal(2, Application.loadedLevel);
    }
}
