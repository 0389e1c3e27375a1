// Plain stand-in for the AdMob plugin: the AdmobAd singleton records each interstitial shown;
// AdmobAdAgent is the scene component that holds the interstitial ad unit id.
using UnityEngine;

public class AdmobAd
{
    static AdmobAd instance;

    /// <summary>Host side: how many interstitials were shown.</summary>
    public int interstitialsShown { get; private set; }

    public static AdmobAd Instance() => instance ??= new AdmobAd();

    public void ShowInterstitialAd() => interstitialsShown++;

    internal static void Reset() => instance = null;
}

public class AdmobAdAgent : MonoBehaviour
{
    public string interstitialAdUnitIdAndroid;
}
