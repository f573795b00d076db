/*
 * Open installs the three builders as Engine.Scenes, has the engine build the named scene, and
 * runs its first frame. MainMenu and GamePlay build their scenes with Add, Many and Label, and
 * store the objects they create in the fields of one MenuManager or GameController. Objects join
 * Engine.Objects in the order they are created, and that order is the scene order in which
 * behaviours get Awake, Start and Update. Arrays such as Panels are filled by position, and later
 * lines hang children under them by index, so the names given to Many and the indices used below
 * must stay in step.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes as the engine would load them, with every object that the scripts'
/// fields name. The build's scene list is "Main Menu", "Game Play" and "Intro" (empty).
/// </summary>
public static class Scenes {

    /// <summary>
    /// Loads the scene and runs the frame that starts its scripts.
    /// </summary>
    public static void Open(string scene)
    {
        // The position in this array is the build index: 0 is Main Menu, 1 is Game Play and 2 is
        // Intro. Application.loadedLevel and LoadLevel(int) use these numbers, and the tests
        // expect 1 after Game Play reloads.
        Engine.Scenes = new (string, System.Action)[] { ("Main Menu", MainMenu), ("Game Play", GamePlay), ("Intro", () => { }) };
        Engine.Open(scene);
        // Engine.Open builds the scene without running a frame, so this frame is the first to call
        // Awake, then Start, then Update on each active behaviour.
        Engine.Frame();
    }

    public static void MainMenu()
    {
        MainCamera();
        GameObject canvas = Add("Canvas");
        MenuManager menu = Add("MenuManager").AddComponent<MenuManager>();
        // The six panels start inactive, and their index follows this list: 0 is MainPanel, 1 is
        // WeaponsPanel, 2 is LevelsPanel and 5 is SettingsPanel. The lines below use these
        // indices, so reordering the names moves buttons to other panels.
        menu.Panels = Many(canvas, false, "MainPanel", "WeaponsPanel", "LevelsPanel", "ExitPanel", "LoadingPanel", "SettingsPanel");
        menu.Panels[0].SetActive(true);
        menu.Coinstext = Label("Coins", canvas);
        menu.Killstext = Label("Kills", canvas);
        menu.videoerror = Add("VideoError", canvas, false);
        menu.videoCoinBtn = Add("VideoCoinBtn", menu.Panels[0]);
        menu.GamesBtn = Add("GamesBtn", menu.Panels[0]);
        menu.Buybtn = Add("BuyBtn", menu.Panels[1]);
        menu.Selectbtn = Add("SelectBtn", menu.Panels[1]);
        menu.Gunpricetext = Label("Price", menu.Panels[1]);
        // Each spec is an active child of the weapons panel with a Slider; the array keeps the
        // order Power, Range.
        menu.Weaponsspecs = Many(menu.Panels[1], true, "Power", "Range").Select(o => o.AddComponent<Slider>()).ToArray();
        menu.Levels = Many(menu.Panels[2], true, "Level1", "Level2");
        // Each level gets a child label named after it, for example "Level1Text" under Level1.
        foreach (GameObject level in menu.Levels) { Label(level.name + "Text", level); }
        menu.GamesBtn1 = Add("GamesBtn1", menu.Panels[2]);
        menu.Soundbtn = Add("SoundBtn", menu.Panels[5]);
        menu.Soundbtn.AddComponent<Image>();
        menu.Musicbtn = Add("MusicBtn", menu.Panels[5]);
        menu.SoundsImage = new[] { new Sprite { name = "SoundOn" }, new Sprite { name = "SoundOff" } };
        menu.Soundobj = Add("Sound");
        menu.Soundobj.AddComponent<AudioSource>();
        menu.Musicobj = Add("Music");
        menu.Musicobj.AddComponent<AudioSource>();
        // Weapons is an inactive root, so none of the guns under it is active in the hierarchy,
        // whatever its own flag says.
        menu.Weapons = Add("Weapons", null, false);
        menu.Guns = Many(menu.Weapons, false, "Gun0", "Gun1", "Gun2");
        // Prices follow the gun index: Gun0 costs 0, Gun1 300 and Gun2 800.
        menu.Gunprice = new[] { 0, 300, 800 };
    }

    public static void GamePlay()
    {
        MainCamera();
        GameObject canvas = Add("Canvas");
        GameController game = Add("GameController").AddComponent<GameController>();
        // There are ten panels, all inactive, indexed 0 to 9 in this order; the lines below hang
        // the HUD items under 1, the objective under 8, and the end texts under 3 and 4.
        game.Panels = Many(canvas, false, "StartPanel", "HUD", "PausePanel", "FailPanel", "CompletePanel", "RevivePanel", "LoadingPanel", "Controls", "ObjectivePanel", "Weapon0Panel");
        // StartBtn starts hidden; the tests expect it shown about two seconds into the level.
        game.Startbtn = Add("StartBtn", game.Panels[0], false);
        game.Map = Add("Radar", game.Panels[1]).AddComponent<RadarSystem>();
        game.PlayerHealth = Add("Health", game.Panels[1]).AddComponent<Slider>();
        game.PlayerHealth.value = 1;
        game.Reloadslider = Add("Reload", game.Panels[1]).AddComponent<Image>();
        game.Enemytextfield = Label("Enemies", game.Panels[1]);
        game.ObjectiveText = Label("Objective", game.Panels[8]);
        // Index 0 is the complete text and index 1 the fail text, which is the reverse of the
        // order of their panels.
        game.GameOverText = new[] { Label("CompleteText", game.Panels[4]), Label("FailText", game.Panels[3]) };
        game.videoRewardBtn = Add("VideoRewardBtn", game.Panels[4]);
        game.videoerror = Add("VideoError", canvas, false);
        game.HitSound = Add("HitSound").AddComponent<AudioSource>();
        game.SwitchWeaponAudio = Add("SwitchWeaponSound").AddComponent<AudioSource>();
        // The spawn points, players and health values line up by index; for example weapon 2 gives
        // Player2 and 200 health in the tests.
        game.playerpos = Many(null, true, "PlayerPos0", "PlayerPos1", "PlayerPos2");
        game.Players = Many(null, false, "Player0", "Player1", "Player2");
        // The tag lets FindGameObjectWithTag("Player") find whichever player is active.
        foreach (GameObject player in game.Players) { player.tag = "Player"; }
        game.PlayerHealths = new[] { 100, 150, 200 };
        game.Environments = Many(null, false, "Environment0", "Environment1");
        game.EnvironmentEffect = Many(null, false, "Effect0", "Effect1");
        game.EnvironmentSkybox = new[] { new Material { name = "Skybox0" }, new Material { name = "Skybox1" } };
        game.EnvironmentFog = new[] { Color.blue, new Color(0.5f, 0.5f, 0.5f) };

        // About half a minute of walking at speed 2.
        GIzmosPath path = Add("Path").AddComponent<GIzmosPath>();
        // The three legs are 20 units each, 60 in all, so at speed 2 a walk takes 30 seconds.
        Vector3[] waypoints = { new Vector3(0, 0, 0), new Vector3(20, 0, 0), new Vector3(20, 0, 20), new Vector3(40, 0, 20) };
        // Each waypoint is parented to Path in index order, so Path's children list the route in
        // walking order.
        for (int i = 0; i < waypoints.Length; i++) { Add("Waypoint" + i, path.gameObject).transform.position = waypoints[i]; }

        // The prefabs sit under an inactive holder, so only their copies run.
        GameObject prefabs = Add("Prefabs", null, false);
        GameObject enemy = Add("Enemy", prefabs);
        MovementScript movement = enemy.AddComponent<MovementScript>();
        movement.Pathtofollow = path;
        movement.speed = 2;
        Ai_Damaged health = enemy.AddComponent<Ai_Damaged>();
        health.My_Health = 100;
        // With 100 health and 50 damage, the tests expect 50 left after one hit and death on the
        // second.
        health.Damage = 50;
        // The body is a sibling of Enemy under the inactive holder, not one of its children, so
        // copies of Enemy don't carry it.
        health.Dead_Dear = Add("DeadBody", prefabs);

        // Both groups start inactive, while their Spawner children are active; a group's spawners
        // run only once the group itself is switched on.
        game.Enemyspawner = Many(null, false, "Spawners0", "Spawners1");
        foreach (GameObject group in game.Enemyspawner)
        {
            foreach (GameObject place in Many(group, true, "Spawner0", "Spawner1"))
            {
                Spawner spawner = place.AddComponent<Spawner>();
                spawner.Enemy = enemy;
                // This is only the starting value; the level start overwrites it.
                spawner.MaxSpwawn = 1;
            }
        }
    }

    static void MainCamera()
    {
        GameObject camera = Add("Main Camera");
        // The tag is what Camera.main searches for.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // Service.Awake copies its settings into GlobalValue on the first frame, ahead of the
        // later behaviours' Start.
        camera.AddComponent<Service>();
    }

    /// <summary>
    /// A null parent gives a root object. The object already sits in Engine.Objects when its
    /// constructor returns, so creation order decides scene order.
    /// </summary>
    static GameObject Add(string name, GameObject parent = null, bool active = true)
    {
        GameObject obj = new GameObject(name);
        obj.transform.parent = parent?.transform;
        obj.SetActive(active);
        return obj;
    }

    /// <summary>
    /// All the objects share the parent and the active flag, and the array keeps the order of the
    /// names.
    /// </summary>
    static GameObject[] Many(GameObject parent, bool active, params string[] names) => names.Select(name => Add(name, parent, active)).ToArray();

    /// <summary>
    /// The label is active, and its Text is returned so that the fields above can hold it directly.
    /// </summary>
    static Text Label(string name, GameObject parent) => Add(name, parent).AddComponent<Text>();
}
