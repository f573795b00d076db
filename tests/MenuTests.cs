using UnityEngine;
using Xunit;

public class MenuTests : SceneTest {

    [Fact]
    public void OpeningTheMenuShowsTheSavedCoinsKillsAndLevels()
    {
        PlayerPrefs.SetInt("Coins", 120);
        PlayerPrefs.SetInt("TotalKills", 7);
        PlayerPrefs.SetInt("Level", 3);
        Scenes.Open("Main Menu");
        Assert.Equal("120", Text("Coins"));
        Assert.Equal("7", Text("Kills"));
        Assert.Equal("4", Text("Level1Text"));
        Assert.Equal("5", Text("Level2Text"));
    }
}
