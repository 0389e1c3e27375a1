/*
 * Same repeating countdown as the AdMob timer, but ends each cycle by showing a Unity Ads video
 * through unityAds.showVideo.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowAddUnityAds : MonoBehaviour {
    [SerializeField] 
    private float timeDelay=180;

    public Text text;
    private float timer = 180;

    // Use this for initialization
    void Start ()
    {
        text.gameObject.SetActive(false);
        timer = timeDelay;
    }

    private void Update()
    {
        timer -= Time.deltaTime;

        if (timer <= 3f)
        {
            text.gameObject.SetActive(true);
            text.text = "Advertising will start in... " + (int)timer + " sec";
        }
        if (timer <= 0)
        {
            // If the video placement is not ready, the ad is skipped silently and the timer still
            // restarts.
            unityAds.showVideo();
            timer = timeDelay;
            text.gameObject.SetActive(false);
        }
    }
}
