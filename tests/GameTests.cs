/*
 * The tests build a scene with Scenes.Open, move time on with Engine.Run and Engine.Frame, and
 * then check what shows, the saved values and the texts. Engine.Run steps in frames of 1/30
 * second, so Run(2.1f) is about 63 frames, and game time stands still while timeScale is 0. Begin,
 * Kill and Die chain the usual moves: start a level, kill the first enemy, and drop the player to
 * the health that brings the revive offer.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : SceneTest {

    static GameController Game => GameController._instance;

    /// <summary>
    /// This is the first active enemy in scene order. The prefab sits under an inactive holder, so
    /// only spawned copies count, and the value is null before the first spawn.
    /// </summary>
    static Ai_Damaged Enemy => Engine.Behaviours.OfType<Ai_Damaged>().FirstOrDefault();

    // A fresh level at the saved Level, started with its Start button once time has stopped.
    static void Begin(int level = 0)
    {
        PlayerPrefs.SetInt("Level", level);
        Scenes.Open("Game Play");
        // By about two seconds the Start button shows and time is stopped, as the second test
        // checks; StartGame then sets timeScale back to 1.
        Engine.Run(2.1f);
        Game.StartGame();
    }

    // The first enemy, 3 s after the start, shot twice.
    static void Kill()
    {
        // The first enemy appears between 2.8 and 3.1 seconds after StartGame, which is about five
        // seconds after the scene opened, since Begin adds 2.1 seconds. Two hits of 50 take its
        // 100 health, and the extra frame lets the destroy queue empty.
        Engine.Run(3.1f);
        Enemy.Get_Damage();
        Enemy.Get_Damage();
        Engine.Frame();
    }

    static void Die()
    {
        // Health at 0.05 brings the revive panel about three seconds later, while 0.5 does not.
        Game.UpdateHealth(0.05f);
        Engine.Run(3.1f);
    }

    [Fact]
    public void StartingALevelAsksForLevelPlusOneKillsWithTheChosenGun()
    {
        PlayerPrefs.SetInt("Level", 4);
        PlayerPrefs.SetInt("weapon", 2);
        Scenes.Open("Game Play");
        // At level 4 the target is level plus one, 5 kills, and the spawn caps 2, 1 and 1 are
        // expected across the spawners.
        Assert.Equal(" 0 / 5", Text("Enemies"));
        Assert.Equal(2, Game.Enemyspawner[0].transform.GetChild(0).GetComponent<Spawner>().MaxSpwawn);
        Assert.Equal(1, Game.Enemyspawner[0].transform.GetChild(1).GetComponent<Spawner>().MaxSpwawn);
        Assert.Equal(1, Game.Enemyspawner[1].transform.GetChild(0).GetComponent<Spawner>().MaxSpwawn);
        Assert.True(Shown("Player2"));
        Assert.False(Shown("Weapon0Panel"));
        Assert.Equal(200, Game.ThisPlayerHealth);
    }

    [Fact]
    public void AFreshLevelWaitsOnTheStartButtonWithTimeStopped()
    {
        Scenes.Open("Game Play");
        Assert.True(Shown("StartPanel") && Shown("Weapon0Panel"));
        Assert.False(Shown("HUD") || Shown("StartBtn"));
        Assert.Equal(1, Game.Enemyspawner[0].transform.GetChild(0).GetComponent<Spawner>().MaxSpwawn);
        Engine.Run(2.1f);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("StartBtn"));
        // Five seconds of frames with time stopped still bring no enemy.
        Engine.Run(5);
        Assert.Null(Enemy);
        Game.StartGame();
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown("HUD") && Shown("Controls") && Game.Map.enabled);
        Assert.False(Shown("StartPanel"));
    }

    [Fact]
    public void ARevivedLevelStartsAtOnceWithTheKillsCarriedOver()
    {
        // A saved kill count marks a revived level: it starts with no Start button, shows the
        // carried kills and clears the key.
        PlayerPrefs.SetInt("Enemykilled", 2);
        PlayerPrefs.SetInt("Level", 4);
        Scenes.Open("Game Play");
        Assert.True(Shown("HUD"));
        Engine.Run(2.1f);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(" 2 / 5", Text("Enemies"));
        Assert.Equal(0, Saved("Enemykilled"));
    }

    [Fact]
    public void EachLevelPicksOtherSceneryThanTheLastOne()
    {
        for (int i = 0; i < 10; i++)
        {
            // For example, i = 3 saves 1 as the previous scenery and expects scenery 0.
            int other = 1 - i % 2;
            PlayerPrefs.SetInt("PreviousEnvironment", i % 2);
            Scenes.Open("Game Play");
            Assert.True(Shown("Environment" + other) && Shown("Effect" + other));
            Assert.Same(Game.EnvironmentSkybox[other], RenderSettings.skybox);
            Assert.Equal(other, Saved("PreviousEnvironment"));
        }
    }

    [Fact]
    public void EnemiesSpawnFiveSecondsInAndAreReplacedWhenKilled()
    {
        Begin();
        Engine.Run(2.8f);
        Assert.Null(Enemy);
        Engine.Run(0.3f);
        Assert.True(Shown("Spawners0"));
        Assert.False(Shown("Spawners1"));
        Engine.Frame();
        // At level 0 each of the two spawners in Spawners0 keeps one enemy alive, which makes two.
        Assert.Equal(2, Engine.Behaviours.OfType<Ai_Damaged>().Count());
        Enemy.Get_Damage();
        Enemy.Get_Damage();
        Engine.Run(1);
        Assert.Single(Engine.Behaviours.OfType<Ai_Damaged>());
        Engine.Run(2.5f);
        // The dead enemy's spawner last spawned at about 3.1 seconds and waits 3 seconds. After 1
        // second and then 2.5 more, about 6.7 seconds have passed, later than the 6.1 it waits
        // for, so a replacement has appeared.
        Assert.Equal(2, Engine.Behaviours.OfType<Ai_Damaged>().Count());
    }

    [Fact]
    public void EnemiesWalkTheDrawnPathAndVanishAfterTheLastWaypoint()
    {
        Begin();
        Engine.Run(3.1f);
        Assert.Equal(4, Find("Path").GetComponent<GIzmosPath>().path_objs.Count);
        // Four waypoints give three lines between neighbours.
        Assert.Equal(3, Gizmos.Lines.Count);
        Ai_Damaged enemy = Enemy;
        Engine.Run(1);
        // At speed 2, one second covers about 2 units along the first leg.
        Assert.InRange(enemy.transform.position.x, 1.5f, 2.5f);
        Engine.Run(20);
        // After 21 seconds the enemy has walked about 42 units, past the corner at (20, 0, 20).
        Assert.InRange(enemy.transform.position.z, 1f, 20f);
        Engine.Run(10);
        // After 31 seconds it has walked about 62 units, more than the route's 60, so it is gone.
        Assert.True(enemy == null);
    }

    [Fact]
    public void ShootingAnEnemyKillsItOnceAndLeavesABody()
    {
        Begin(1);
        Engine.Run(3.1f);
        Ai_Damaged enemy = Enemy;
        enemy.Get_Damage();
        Assert.Equal(50, enemy.My_Health);
        enemy.Get_Damage();
        // The third hit lands on a dead enemy, and the kill still counts only once.
        enemy.Get_Damage();
        Engine.Frame();
        Assert.Equal(1, Game.Enemieskilled);
        Assert.Equal("1 / 2", Text("Enemies"));
        Assert.True(enemy == null);
        Assert.True(Shown("DeadBody(Clone)"));
    }

    [Fact]
    public void CompletingALevelPaysFiftyCoinsAKillAndAdvancesTheLevel()
    {
        PlayerPrefs.SetInt("Coins", 10);
        PlayerPrefs.SetInt("TotalKills", 3);
        Begin();
        Kill();
        Engine.Run(2.8f);
        Assert.False(Shown("CompletePanel"));
        string printed = Printed(() => Engine.Run(0.3f));
        Assert.True(Shown("CompletePanel") && Shown("VideoRewardBtn"));
        Assert.False(Shown("HUD"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Saved("Level"));
        // The 10 saved coins plus 50 for one kill make 60. The total kills go from 3 to 4, and the
        // level from 0 to 1.
        Assert.Equal(60, Saved("Coins"));
        Assert.Equal(4, Saved("TotalKills"));
        Assert.Contains("奖励金币 : 50", Text("CompleteText"));
        Assert.Contains("ad shown", printed);
    }

    [Fact]
    public void TheReviveIsOfferedThreeSecondsAfterDyingAndOncePerScene()
    {
        Begin();
        Game.UpdateHealth(0.5f);
        Engine.Run(4);
        Assert.False(Shown("RevivePanel"));
        Game.UpdateHealth(0.05f);
        Assert.Equal(0.05f, Game.PlayerHealth.value);
        Engine.Run(2.8f);
        Assert.False(Shown("RevivePanel"));
        Engine.Run(0.3f);
        Assert.True(Shown("RevivePanel"));
        Assert.Equal(0, Time.timeScale);
        Game.UpdateHealth(0);
        Engine.Frame();
        // The revive panel is skipped here; the last assertion shows that dying again in this
        // scene does not offer it a second time.
        Game.SkipVideo();
        Engine.Run(3.1f);
        Assert.False(Shown("RevivePanel"));
    }

    [Fact]
    public void ReviveByVideoReloadsTheLevelWithItsKillsUnlessTheVideoFails()
    {
        Begin(1);
        Kill();
        Die();
        // A failed video makes the service save reward 2, and the next frame shows VideoError.
        Ad.VideoFails = true;
        Game.WatchVideo();
        Engine.Frame();
        Assert.True(Shown("VideoError"));
        Ad.VideoFails = false;
        Game.WatchVideo();
        LoadFrames();
        Assert.False(Shown("VideoError") || Shown("RevivePanel"));
        Assert.True(Shown("HUD"));
        Assert.Equal(1, Application.loadedLevel);
        // Watching the video reloads build index 1 and carries over the one kill made before
        // death.
        Assert.Equal(" 1 / 2", Text("Enemies"));
    }

    [Fact]
    public void SkippingTheReviveFailsTheLevelAfterThreeSeconds()
    {
        PlayerPrefs.SetInt("Coins", 10);
        Begin(1);
        Kill();
        Die();
        Game.SkipVideo();
        Assert.False(Shown("RevivePanel"));
        Engine.Run(2.8f);
        Assert.False(Shown("FailPanel"));
        string printed = Printed(() => Engine.Run(0.3f));
        Assert.True(Shown("FailPanel"));
        // Failing still pays for the kill: 10 plus 50 makes 60, and the level stays at 1.
        Assert.Equal(60, Saved("Coins"));
        Assert.Equal(1, Saved("TotalKills"));
        Assert.Equal(1, Saved("Level"));
        Assert.Contains("奖励金币 : 50", Text("FailText"));
        Assert.Contains("ad shown", printed);
    }

    [Fact]
    public void PauseStopsTheGameAndResumeGoesOn()
    {
        Begin();
        Game.Pause();
        Assert.True(Shown("PausePanel"));
        // Pausing hides the HUD and switches the radar off.
        Assert.False(Shown("HUD") || Game.Map.enabled);
        Engine.Run(5);
        Assert.Null(Enemy);
        Game.Resume();
        Assert.False(Shown("PausePanel"));
        Assert.True(Shown("HUD") && Game.Map.enabled);
        // Once time runs again, 3.1 seconds bring an enemy, as after Begin.
        Engine.Run(3.1f);
        Assert.NotNull(Enemy);
    }

    [Fact]
    public void RestartReloadsTheLevelAndMainMenuAndNextGoBackToTheMenu()
    {
        Begin();
        Game.MainMenu();
        LoadFrames();
        Assert.True(Shown("MainPanel"));
        Scenes.Open("Game Play");
        Game.Pause();
        Game.Restart();
        LoadFrames();
        Assert.Equal(1, Application.loadedLevel);
        // The pause stopped time, and the test expects timeScale back at 1 after the reload.
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown("StartPanel"));
        Game.Next();
        LoadFrames();
        Assert.True(Shown("LevelsPanel"));
        Assert.False(Shown("MainPanel"));
    }

    [Fact]
    public void TheTripledRewardAddsTwiceMoreAndShowsThreeTimes()
    {
        Begin();
        Kill();
        Engine.Run(3.1f);
        Game.VideoReward();
        // The video gives type 3 to the tripled reward: the 50 already paid plus twice more makes
        // 150, which assumes that no coins were saved before this test.
        Assert.Equal(150, Saved("Coins"));
        Assert.Contains("奖励金币 : 150", Text("CompleteText"));
        Assert.False(Shown("VideoRewardBtn"));
    }
}
