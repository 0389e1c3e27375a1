/*
 * Shows an AdMob interstitial each time Unity reports a new level loaded.
 */
using UnityEngine;

public class OnLoadSceneAds : MonoBehaviour {

    void OnLevelWasLoaded(int level)
    {
        Debug.Log("Load");
        AdmobAd.Instance().ShowInterstitialAd();
    }
}
