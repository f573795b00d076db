/*
 * Drives the main menu: the coin and kill counters, sound and music toggles, level labels, weapon
 * browsing and buying, and scene loading. Weapon state sits in PlayerPrefs. The key "weapon" holds
 * the selected gun index, and "weapon" plus an index holds 1 when that gun is owned. Video rewards
 * are asynchronous. Rewards records which reward was asked for, and Update polls the "reward"
 * preference to grant coins or skip a level. Update also answers the Gotolevels flag that
 * GameController sets, which jumps straight to the level panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour {

    public GameObject[] Panels;

    public GameObject[] Guns;

    public GameObject[] Levels;

    public GameObject Weapons;

    public Slider[] Weaponsspecs;

    public GameObject Buybtn;

    public GameObject Selectbtn;

    public GameObject Soundbtn;

    public GameObject Soundobj;

    public GameObject Musicbtn;

    public GameObject Musicobj;

    public GameObject videoerror;

    /// <summary>
    /// Indexed like Guns, so each gun needs a price entry.
    /// </summary>
    public int[] Gunprice;

    public Sprite[] SoundsImage;

    public int Gunindex;

    public Text Coinstext;

    public Text Killstext;

    public Text Gunpricetext;

    public bool Video;

    /// <summary>
    /// 0 grants 500 coins and 1 skips a level once a video reports success.
    /// </summary>
    public int Rewrd;

    public GameObject videoCoinBtn;
    public GameObject GamesBtn;
    public GameObject GamesBtn1;

    public static MenuManager instance;

    // Use this for initialization
    void Start () {
        instance = this;
        Coinstext.text = PlayerPrefs.GetInt("Coins") + "";
        Killstext.text = PlayerPrefs.GetInt("TotalKills") + "";
        Gunindex = PlayerPrefs.GetInt("weapon",0);
        // Marks the first gun as owned whenever it is the selected one, so it can always be
        // selected without buying.
        if (Gunindex == 0) { PlayerPrefs.SetInt("weapon" + Gunindex, 1); }//if uninstalled and reinstall

        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            Soundbtn.GetComponent<Image>().sprite = SoundsImage[0];
            Soundobj.SetActive(true);
        }else if(PlayerPrefs.GetInt("Sound", 1) == 0)
        {
            Soundbtn.GetComponent<Image>().sprite = SoundsImage[1];
            Soundobj.SetActive(false);
        }

        if (PlayerPrefs.GetInt("Music", 1) == 1)
        {
            Musicobj.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Music", 1) == 0)
        {
            Musicobj.SetActive(false);
        }

        // The two level buttons show the next level and the one after it. For example, a saved
        // Level of 3 shows 4 and 5.
        int levelno = PlayerPrefs.GetInt("Level", 0) + 1;
        Levels[0].transform.GetChild(0).gameObject.GetComponent<Text>().text = levelno + "";

        int levelno1 = PlayerPrefs.GetInt("Level", 0) + 2;
        Levels[1].transform.GetChild(0).gameObject.GetComponent<Text>().text = levelno1 + "";

        if(GlobalValue.VideoAppear == 1)
        {
            videoCoinBtn.SetActive(true);
        }
        else
        {
            videoCoinBtn.SetActive(false);
        }

        if (GlobalValue.UITpyeAppear == 1)
        {
            GamesBtn.SetActive(true);
            GamesBtn1.SetActive(true);
        }
        else
        {
            GamesBtn.SetActive(false);
            GamesBtn1.SetActive(false);
        }
    }
	
	// Update is called once per frame
	void Update () {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Back();
        }


        if (Video == true)
        { 

        // Runs only after Rewards has set Video. A result of 1 grants the reward chosen by Rewrd,
        // and a result of 2 shows the video error.
        if(PlayerPrefs.GetInt("reward",0) == 1)
            {
                if(Rewrd == 0)
                {
                    PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 500);
                    Coinstext.text = "" + PlayerPrefs.GetInt("Coins");
                } else if (Rewrd == 1)
                {
                    // Skipping a level raises the saved Level, then refreshes both level labels
                    // from the new value.
                    PlayerPrefs.SetInt("Level", PlayerPrefs.GetInt("Level", 0) + 1);
                    int levelno = PlayerPrefs.GetInt("Level", 0) + 1;
                    Levels[0].transform.GetChild(0).gameObject.GetComponent<Text>().text = levelno + "";

                    int levelno1 = PlayerPrefs.GetInt("Level", 0) + 2;
                    Levels[1].transform.GetChild(0).gameObject.GetComponent<Text>().text = levelno1 + "";
                }
                PlayerPrefs.SetInt("reward",0);
                Video = false;
            }
            else if (PlayerPrefs.GetInt("reward", 0) == 2)
            {
                videoerror.SetActive(true);
                PlayerPrefs.SetInt("reward", 0);
                Video = false;
            }
        }

        // GameController sets this flag on restart or next, so the menu opens on the level panel
        // and clears the flag.
        if (PlayerPrefs.GetInt("Gotolevels", 0) == 1)
        {
            PlayerPrefs.SetInt("Gotolevels", 0);
            Panels[0].SetActive(false);
            Panels[2].SetActive(true);
        }
        // Refreshes every frame so that coin changes made by other code appear without an explicit
        // call.
        Coinstext.text = PlayerPrefs.GetInt("Coins") + "";
        Killstext.text = PlayerPrefs.GetInt("TotalKills") + "";
    }

    public void Play()
    {
        Soundobj.gameObject.GetComponent<AudioSource>().Play();
        Panels[0].SetActive(false);
        Panels[1].SetActive(true);
        Weapons.SetActive(true);
        print("hello");
        // The gun shown is the saved selection. After Gunstatus, the select button is hidden when
        // this gun is already the selected one.
        Guns[Gunindex].SetActive(true);
        Gunstatus();

        if(PlayerPrefs.GetInt("weapon") == Gunindex)
        {
            Selectbtn.SetActive(false);
        }else{
            Selectbtn.SetActive(true);
        }
    }

    public void RateUs()
    {
        Soundobj.gameObject.GetComponent<AudioSource>().Play();
    }

    public void More()
    {
        Soundobj.gameObject.GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// The weapon model is hidden while settings are open over the weapon panel. Settingback shows
    /// it again.
    /// </summary>
    public void Setting()
    {
        if (Panels[1].activeInHierarchy)
        {
            Weapons.SetActive(false);
        }

        Soundobj.gameObject.GetComponent<AudioSource>().Play();
        Panels[5].SetActive(true);
        if (Panels[1].activeInHierarchy)
        {
            Weapons.SetActive(false);
        }
    }

    /// <summary>
    /// Flips the saved flag between 1 and 0 and swaps the icon. The click sound plays before the
    /// toggle, so turning sound on stays silent for that click.
    /// </summary>
    public void Sound()
    {
        Soundobj.gameObject.GetComponent<AudioSource>().Play();
        if (PlayerPrefs.GetInt("Sound", 1) == 0)
        {
            PlayerPrefs.SetInt("Sound", 1);
            Soundbtn.GetComponent<Image>().sprite = SoundsImage[0];
            Soundobj.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            PlayerPrefs.SetInt("Sound", 0);
            Soundbtn.GetComponent<Image>().sprite = SoundsImage[1];
            Soundobj.SetActive(false);
        }
    }

    public void Music()
    {
        Soundobj.GetComponent<AudioSource>().Play();
        if (PlayerPrefs.GetInt("Music", 1) == 0)
        {
            PlayerPrefs.SetInt("Music", 1);
            Musicobj.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Music", 1) == 1)
        {
            PlayerPrefs.SetInt("Music", 0);
            Musicobj.SetActive(false);
        }
    }

    public void Settingback()
    {
        Soundobj.gameObject.GetComponent<AudioSource>().Play();
        Panels[5].SetActive(false);

        if (Panels[1].activeInHierarchy)
        {
            Weapons.SetActive(true);
        }
    }

    public void Playweapon()
    {
        Soundobj.gameObject.GetComponent<AudioSource>().Play();
        Panels[1].SetActive(false);
        Panels[2].SetActive(true);
        Weapons.SetActive(false);
    }

    public void Nextveh()
    {
        Soundobj.gameObject.GetComponent<AudioSource>().Play();
        Guns[Gunindex].SetActive(false);
        // Wraps around. With 3 guns, index 2 goes to 0, and Previousveh takes 0 back to 2.
        if (Gunindex < Guns.Length - 1)
        {
            Gunindex++;
        }
        else
        {
            Gunindex = 0;
        }
        Guns[Gunindex].SetActive(true);
        Gunstatus();

        if (PlayerPrefs.GetInt("weapon") == Gunindex)
        {
            Selectbtn.SetActive(false);
        }
        else
        {
            Selectbtn.SetActive(true);
        }
    }

    public void Previousveh()
    {
        Soundobj.gameObject.GetComponent<AudioSource>().Play();
        Guns[Gunindex].SetActive(false);
        if (Gunindex > 0)
        {
            Gunindex--;
        }
        else
        {
            Gunindex = Guns.Length - 1;
        }
        Guns[Gunindex].SetActive(true);
        Gunstatus();

        if (PlayerPrefs.GetInt("weapon") == Gunindex)
        {
            Selectbtn.SetActive(false);
        }
        else
        {
            Selectbtn.SetActive(true);
        }
    }

    public void Selectweapon()
    {
        Soundobj.gameObject.GetComponent<AudioSource>().Play();
        PlayerPrefs.SetInt("weapon", Gunindex);
        Selectbtn.SetActive(false);
    }

    public void Buyweapon()
    {
        Soundobj.gameObject.GetComponent<AudioSource>().Play();
        // Coins are deducted only when there are enough. The gun is then marked owned, and
        // Gunstatus swaps Buy for Select.
        if (PlayerPrefs.GetInt("Coins") >= Gunprice[Gunindex])
        {
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - Gunprice[Gunindex]);
            PlayerPrefs.SetInt("weapon"+Gunindex, 1);
            Coinstext.text = PlayerPrefs.GetInt("Coins") + "";
            Gunstatus();
        }else // for insufficient coins
        {
            // With too few coins, the menu offers a rewarded video when videos are enabled, and
            // otherwise shows a toast.
            if(Camera.main.GetComponent<Service>() != null)
            {
                if(GlobalValue.VideoAppear == 1)
                {
                    Camera.main.GetComponent<Service>().CallVideo(2);
                }else
                {
                    Camera.main.GetComponent<Service>().CallShowToast("金币不足");
                }
            }
        }
    }

    void Gunstatus()
    {    //check the value
        // A float index avoids integer division. The second gun of 4 gives (1 + 1) / 4 = 0.5 on
        // every spec slider.
        float index = Gunindex + 1;
        float value = index / Guns.Length;
        print("index : " + Gunindex + " guns " + Guns.Length + " valu " + value);
        for (int i = 0; i < Weaponsspecs.Length; i++)
        {
            Weaponsspecs[i].value = value;
        }
        // Owned guns show Select and unowned guns show Buy plus the price. Callers may still hide
        // Select when the gun is already chosen.
        if (PlayerPrefs.GetInt("weapon"+Gunindex) == 1)
        {
            Buybtn.SetActive(false);
            Selectbtn.SetActive(true);
        }
        else
        {
            Buybtn.SetActive(true);
            Selectbtn.SetActive(false);
        }
        Gunpricetext.text = "" + Gunprice[Gunindex];
    }

    /// <summary>
    /// Shows the loading panel for one second before loading the gameplay scene. GameController
    /// reads the level from the saved preference.
    /// </summary>
    public void PlayLevel()
    {
        Soundobj.gameObject.GetComponent<AudioSource>().Play();
        Panels[4].SetActive(true);
        Panels[2].SetActive(false);
        Invoke("Loadscene", 1f);
    }

    void Loadscene()
    {
        SceneManager.LoadScene("Game Play");
    }

    public void SelectLevel(int Levelno)
    {
        Soundobj.gameObject.GetComponent<AudioSource>().Play();
        Panels[4].SetActive(true);
        Panels[2].SetActive(false);
        Invoke("Loadscene", 1f);
    }

    public void ShowPrivacypolicy()
    {
    }

    public void AgreePrivacypolicy()
    {
        PlayerPrefs.SetInt("privacypolicy", 1);
    }

    public void DisAgreePrivacypolicy()
    { }


    /// <summary>
    /// Records the requested reward, and Update grants it once the video result lands in the
    /// "reward" preference.
    /// </summary>
    public void Rewards(int rew)
    {
        Rewrd = rew;
        Video = true;
    }

    public void Exit()
    {
        Panels[3].SetActive(true);
    }

    public void Exityes()
    {
        Application.Quit();
    }
    public void ExitNo()
    {
        Panels[3].SetActive(false);
    }
    /// <summary>
    /// Escape closes panels in priority order: exit dialog, then the home screen opens the exit
    /// dialog, weapons go back to home, and levels go back to weapons.
    /// </summary>
    public void Back()
    {
        if (Panels[3].activeInHierarchy)
        {
            ExitNo();
        }
        else if (Panels[0].activeInHierarchy)
        {
            Exit();
        }
        else if (Panels[1].activeInHierarchy)
        {
            Panels[1].SetActive(false);
            Panels[0].SetActive(true);
            Weapons.SetActive(false);
        }
        else if (Panels[2].activeInHierarchy)
        {
            Panels[2].SetActive(false);
            Panels[1].SetActive(true);
            Weapons.SetActive(true);
        }
    }

    public void OpenGames()
    {
        SceneManager.LoadScene("Intro");
    }
}
