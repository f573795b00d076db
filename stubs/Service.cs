// Stand-in for the ad service, the component on the main camera: it shows no ads or videos, and
// reports each video through the "reward" key as the game's scripts read it (1 finished, 2 failed).
using UnityEngine;

public class Service : MonoBehaviour {

    public int VideoAppear = 1;

    public int UIType = 1;

    public bool VideoFails;

    void Awake () {
        CallUIType();
    }

    public void CallUIType()
    {
        GlobalValue.VideoAppear = VideoAppear;
        GlobalValue.UITpyeAppear = UIType;
    }

    /// <summary>
    /// Type 1 is a revive or a level skip, 2 the coins asked from the shop, 3 the tripled level reward.
    /// </summary>
    public void CallVideo(int type)
    {
        print("video played: " + type);
        if (VideoFails)
        {
            PlayerPrefs.SetInt("reward", 2);
            return;
        }
        if (type == 2)
        {
            MenuManager.instance.Rewards(0);
        }
        if (type == 3)
        {
            GameController._instance.TripledReward();
        }
        else
        {
            PlayerPrefs.SetInt("reward", 1);
        }
    }

    public void CallShowAds()
    {
        print("ad shown");
    }

    public void CallShowToast(string text)
    {
        print(text);
    }
}
