using UnityEngine;
using Xunit;

public class GameTests : SceneTest {

    [Fact]
    public void StartingALevelAsksForLevelPlusOneKillsWithTheChosenGun()
    {
        PlayerPrefs.SetInt("Level", 4);
        PlayerPrefs.SetInt("weapon", 2);
        Scenes.Open("Game Play");
        Assert.Equal(" 0 / 5", Text("Enemies"));
        GameController game = GameController._instance;
        Assert.Equal(2, game.Enemyspawner[0].transform.GetChild(0).GetComponent<Spawner>().MaxSpwawn);
        Assert.Equal(1, game.Enemyspawner[0].transform.GetChild(1).GetComponent<Spawner>().MaxSpwawn);
        Assert.Equal(1, game.Enemyspawner[1].transform.GetChild(0).GetComponent<Spawner>().MaxSpwawn);
        Assert.True(Shown("Player2"));
        Assert.Equal(200, game.ThisPlayerHealth);
    }
}
