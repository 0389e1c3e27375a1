/*
 * Keeps one persistent object that initializes Unity Ads with gameId, and offers static helpers
 * that show the "video" or "rewardedVideo" placement only once it reports ready.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class unityAds : MonoBehaviour
{
    /// <summary>
    /// AdsInit may replace this in its Awake, which precedes this Start for objects in the same
    /// scene.
    /// </summary>
    public string gameId = "YOUR_UNITY_ADS_GAME_ID";
    void Start()
    {
        // Survives scene loads so the initialized ad object is kept.
        DontDestroyOnLoad(gameObject);
        if (Advertisement.isSupported)
        {
            // Test mode only in development builds.
            Advertisement.Initialize(gameId, Debug.isDebugBuild);
        }
    }

    public static void showVideo()
    {
        if (Advertisement.IsReady("video"))
        {
            Advertisement.Show("video");
        }
    }
    public static bool isRewardVideoReady()
    {
        return Advertisement.IsReady("rewardedVideo");
    }

    public static void showRewardedVideo()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private static void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }
}
