/*
 * Pushes the current game's ad IDs from the shared clone data into the AdMob and Unity Ads objects
 * found in the scene.
 */
using System;
using UnityEngine;
using Random = System.Random;

namespace EX.Tools
{
    public class AdsInit : CloneBehaviour
    {
        AdmobAdAgent admobAdAgent;
        unityAds unityAds;
        protected override void Awake()
        {
            base.Awake();
            admobAdAgent = FindObjectOfType<AdmobAdAgent>();
            unityAds = FindObjectOfType<unityAds>();
            cloneGames.GetAdsSettings(ref admobAdAgent, ref unityAds);
        }
    }
}
