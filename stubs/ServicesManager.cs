// Stand-in for the ad networks (Unity Ads and AdMob): each call is logged; no ad is shown, and a
// rewarded video never completes, so it grants nothing.
using UnityEngine;

public class ServicesManager : MonoBehaviour
{
    public static ServicesManager instance { get; set; }

    void Awake()
    {
        instance = this;
    }

    public void InitializeUnityAds()
    {
        Log("InitializeUnityAds");
    }

    public void InitializeAdmob()
    {
        Log("InitializeAdmob");
    }

    public void ShowInterstitialUnityAds()
    {
        Log("ShowInterstitialUnityAds");
    }

    public void ShowInterstitialAdmob()
    {
        Log("ShowInterstitialAdmob");
    }

    public void ShowRewardedVideoUnityAds()
    {
        Log("ShowRewardedVideoUnityAds");
    }

    public void ShowRewardedVideoAdAdmob()
    {
        Log("ShowRewardedVideoAdAdmob");
    }

    void Log(string call)
    {
        Debug.Log("ads stand-in: " + call + " (no ad network here, nothing shown)");
    }
}
