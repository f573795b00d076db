/*
 * Runs one gameplay scene: it picks a random environment, scales enemy spawns from the saved
 * level, and turns on the chosen weapon's player. It also drives the panel flow through a loading
 * screen, play, pause, second-chance, fail and complete. Start sets the static _instance, which
 * enemies use to report kills. Update polls the kill count, a fail flag set by UpdateHealth, and a
 * "reward" preference after a video request. State that must outlive a scene reload is passed
 * through PlayerPrefs: the level, the coins, the total kills and the kills carried over after a
 * rewarded revive.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour {

    public GameObject[] Panels;

    public GameObject[] playerpos;

    public GameObject[] Players;

    public int[] PlayerHealths;

    public RadarSystem Map;

    public int ThisPlayerHealth;

    public GameObject[] Environments;

    public GameObject[] EnvironmentEffect;

    public Material[] EnvironmentSkybox;

    public Color[] EnvironmentFog;

    public GameObject[] Enemyspawner;

    public GameObject videoerror;
    public GameObject Startbtn;

    public Slider PlayerHealth;

    public Image Reloadslider;

    public AudioSource HitSound;

    public Text Enemytextfield;

    public Text ObjectiveText;

    public Text[] GameOverText;

    public int Enemieskilled;

    public int PlayerSelected;

    public int levelselected;

    public static GameController _instance;

    /// <summary>
    /// compbool latches level completion and failaut latches the second-chance prompt, so each
    /// happens at most once per scene even though Update checks every frame.
    /// </summary>
    private bool compbool;
    private bool failaut;
    public bool failbool;
    public GameObject videoRewardBtn;
    public AudioSource SwitchWeaponAudio;

    int EnvironmentNo;
    GameObject plyr;
    int randomno;

    /// <summary>
    /// Set by WatchVideo so that Update starts polling the "reward" preference.
    /// </summary>
    private bool videobool;
	// Use this for initialization


    void Start()
    {
        
        _instance = this;

        randomno = 0;

        EnvironmentNo = Random.Range(0, Environments.Length);

        // Rerolls until the pick differs from the last run's environment, so the same one is not
        // chosen twice in a row.
        if (EnvironmentNo == PlayerPrefs.GetInt("PreviousEnvironment", 0))
        {
            while (EnvironmentNo == PlayerPrefs.GetInt("PreviousEnvironment", 0))
            {
                EnvironmentNo = Random.Range(0, Environments.Length);
            }
        }

        Environments[EnvironmentNo].SetActive(true);
        EnvironmentEffect[EnvironmentNo].SetActive(true);
        RenderSettings.fog = false;
        RenderSettings.skybox = EnvironmentSkybox[EnvironmentNo];
        RenderSettings.fogColor = EnvironmentFog[EnvironmentNo];


        PlayerPrefs.SetInt("PreviousEnvironment", EnvironmentNo);

        levelselected = PlayerPrefs.GetInt("Level");

        // Integer division gives steps of two. Level 0 gives (1/5)*2 = 0, which is raised to 1,
        // and level 9 gives (10/5)*2 = 4. The kill target is levelselected + 1.
        int EnemyAmount = ((levelselected + 1) / 5) * 2;

        if(EnemyAmount < 1 )
        {
            EnemyAmount = 1;
        }
        for (int i = 0; i < Enemyspawner.Length-1; i++)
        {
            for (int j = 0; j < Enemyspawner[i].transform.childCount-1; j++)
            {
                Enemyspawner[i].transform.GetChild(j).gameObject.GetComponent<Spawner>().MaxSpwawn = EnemyAmount;
                
            }
        }


        PlayerSelected = PlayerPrefs.GetInt("weapon");

        // Panels[9] is shown only when weapon 0 is in use.
        if(PlayerSelected == 0)
        {
            Panels[9].SetActive(true);
        }
        else
        {
            Panels[9].SetActive(false);
        }

        // PlayerHealths, Players and the weapon chosen in the menu share one index, so each weapon
        // needs an entry in both arrays.
        ThisPlayerHealth = PlayerHealths[PlayerSelected];

        Players[PlayerSelected].SetActive(true);

        plyr = GameObject.FindGameObjectWithTag("Player");

        int enemytextvalue = levelselected + 1;

        // Invoke counts scaled time. Once timezero freezes time, the first spawn waits until
        // StartGame sets timeScale back to 1.
        Invoke("Spawnenemy", 5f);

        // A nonzero saved count means the scene was reloaded after a rewarded video. Play then
        // resumes straight away with the earlier kills and skips the loading wait.
        Enemieskilled =  PlayerPrefs.GetInt("Enemykilled",0);
        if (PlayerPrefs.GetInt("Enemykilled",0)>0)
        {
            StartGame();
        }else
        {
            loadingwait();
        }

        // The carried-over count is cleared, so the next normal load starts from zero.
        PlayerPrefs.SetInt("Enemykilled", 0);

        _instance.Enemytextfield.text = " " + Enemieskilled + " / " + enemytextvalue;

        if(GlobalValue.VideoAppear == 1)
        {
            videoRewardBtn.SetActive(true);
        }else
        {
            videoRewardBtn.SetActive(false);

        }

        Camera.main.GetComponent<Service>().CallUIType();
    }

    /// <summary>
    /// Shows the loading panel, then after 2 seconds freezes time and shows the start button that
    /// leads to StartGame.
    /// </summary>
    void loadingwait()
    {
        Panels[7].SetActive(false);
        Panels[0].SetActive(true);
        Panels[6].SetActive(false);
        Invoke("timezero", 2f);
    }

    void timezero()
    {
        Time.timeScale = 0;
        Startbtn.SetActive(true);
    }

    public void StartGame()
    {
        Time.timeScale = 1;
        Panels[0].SetActive(false);
        Panels[1].SetActive(true);
        Panels[7].SetActive(true);
        Map.enabled = true;
    }

    void Update()
    {
        // The count may pass the target when two enemies die in one frame; compbool makes the
        // completion run once even though Update keeps seeing the count.
        if (Enemieskilled >= levelselected + 1 && compbool == false)
        {
            Invoke("Complete", 3f);
            compbool = true;
        }

        if(failbool == true && failaut == false)
        {
            failaut = true;
            Invoke("SaveLife",3f);
            failbool = false;
        }
        

        // In the "reward" preference, 1 means the video paid out and 2 means it failed. Each path
        // resets it to 0 so the result is handled once.
        if (videobool == true)
        {
            if (PlayerPrefs.GetInt("reward", 0) == 1)
            {
                // Saves the kills so the reloaded scene picks them up in Start and gives the
                // player a fresh life.
                Application.LoadLevel(Application.loadedLevel);
                PlayerPrefs.SetInt("Enemykilled", Enemieskilled);
                PlayerPrefs.SetInt("reward", 0);
                videobool = false;
            }
            else if (PlayerPrefs.GetInt("reward", 0) == 2)
            {
                videoerror.SetActive(true);
                PlayerPrefs.SetInt("reward", 0);
                videobool = false;
            }
        }
    }

    /// <summary>
    /// randomno stays 0, so only the first spawner group is enabled.
    /// </summary>
    void Spawnenemy()
    {
        Enemyspawner[randomno].SetActive(true);
    }

    /// <summary>
    /// A health bar value below 0.1 counts as death. Update then offers the second chance after 3
    /// seconds.
    /// </summary>
    public void UpdateHealth(float Healthvalue)
    {
        print("value "+ Healthvalue);
        PlayerHealth.value = Healthvalue;

        if(PlayerHealth.value < 0.1f)
        {
            failbool = true;
        }
    }

    public void Pause()
    {
        print("Done");
        Time.timeScale = 0;
        Map.enabled = false;
        Panels[2].SetActive(true);
        Panels[1].SetActive(false);
    }

    void pausedelay()
    {
        Panels[1].SetActive(false);
    }

    public void Resume()
    {
        Panels[2].SetActive(false);
        Panels[1].SetActive(true);
        Time.timeScale = 1;
        Map.enabled = true;
    }

    /// <summary>
    /// Gotolevels tells the main menu to open its level panel when it loads.
    /// </summary>
    public void Restart()
    {
        PlayerPrefs.SetInt("Gotolevels", 1);
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevel);
    }
    public void MainMenu()
    {
        Time.timeScale = 1;
        Application.LoadLevel("Main Menu");
    }

    public void Next()
    {
        PlayerPrefs.SetInt("Gotolevels", 1);
        Time.timeScale = 1;
        Application.LoadLevel("Main Menu");
    }


    public void WatchVideo()
    {
        Camera.main.GetComponent<Service>().CallVideo(1);
        videobool = true;

    }

    /// <summary>
    /// Restores time so that the 3-second Invoke of Fail can actually elapse.
    /// </summary>
    public void SkipVideo()
    {
        Time.timeScale = 1;
        Panels[5].SetActive(false);
        Invoke("Fail", 3f); 
    }

    /// <summary>
    /// Freezes play and shows the second-chance panel, where the player can watch a video or skip
    /// it.
    /// </summary>
    public void SaveLife()
    {
        Time.timeScale = 0;
        Panels[1].SetActive(false);
        Panels[5].SetActive(true);
        Panels[7].SetActive(false);
    }

    public void Fail()
    {
        Time.timeScale = 0;
        Panels[1].SetActive(false);
        Panels[7].SetActive(false);
        Panels[3].SetActive(true);
        Map.enabled = false;
        // Pays 50 coins per kill. For example, 4 kills add 200 coins, and the total kills are
        // added to the lifetime count.
        int value = (Enemieskilled * 50);
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + value);
        PlayerPrefs.SetInt("TotalKills", PlayerPrefs.GetInt("TotalKills") + Enemieskilled);
        GameOverText[1].text = "消灭恐龙 : "+ Enemieskilled+" \n奖励金币 : "+value+" \n消灭恐龙总数 : " + PlayerPrefs.GetInt("TotalKills",0)+" \n金币总数 : "+ PlayerPrefs.GetInt("Coins",0);
        Camera.main.GetComponent<Service>().CallShowAds();
    }

    public void Complete()
    {
        Time.timeScale = 0;
        Panels[1].SetActive(false);
        Panels[7].SetActive(false);
        Panels[4].SetActive(true);
        Map.enabled = false;
        // Advancing the saved level makes the next scene need one more kill and can raise spawner
        // limits.
        PlayerPrefs.SetInt("Level", PlayerPrefs.GetInt("Level") + 1);
        int value = (Enemieskilled * 50);
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + value);
        PlayerPrefs.SetInt("TotalKills", PlayerPrefs.GetInt("TotalKills") + Enemieskilled);
        GameOverText[0].text = "消灭恐龙 : " + Enemieskilled + "           奖励金币 : " + value;
        Camera.main.GetComponent<Service>().CallShowAds();
    }

    public void VideoReward()
    {
        Camera.main.GetComponent<Service>().CallVideo(3);
    }

    /// <summary>
    /// Complete has already paid value once, so adding value * 2 brings the total to the value * 3
    /// shown. For example, 2 kills give 100 + 200 = 300 coins.
    /// </summary>
    public void TripledReward()
    {
        int value = (Enemieskilled * 50);
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + value * 2);
        GameOverText[0].text = "消灭恐龙 : " + Enemieskilled + "           奖励金币 : " + value*3;
        videoRewardBtn.SetActive(false);
    }
}
