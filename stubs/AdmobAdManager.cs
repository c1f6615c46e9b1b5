// Stand-in for the AdMob ad manager (the ad service is not rebuilt): it loads and shows
// interstitials by printing, and never pays or rewards anything.
using UnityEngine;

public class AdmobAdManager : MonoBehaviour {

    public static AdmobAdManager Instance;
    bool interstitialLoaded = false;

    void Awake()
    {
        Instance = this;
    }

    public void LoadNewInterstitial()
    {
        interstitialLoaded = true;
        Debug.Log("Interstitial loaded");
    }

    public void ShowInterstitial()
    {
        if (interstitialLoaded)
        {
            interstitialLoaded = false;
            Debug.Log("Showing the loaded interstitial");
        }
        else
        {
            Debug.Log("No interstitial loaded");
        }
    }
}
