/*
 * Counts down timeDelay seconds, shows a countdown label for the final three, then shows an AdMob
 * interstitial and restarts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowAdd : MonoBehaviour {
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
            // The cast truncates, so 2.7 seconds left displays "2 sec" and the last stretch shows
            // "0 sec".
            text.text = "Advertising will start in... " + (int)timer + " sec";
        }
        if (timer <= 0)
        {
            AdmobAd.Instance().ShowInterstitialAd();
            timer = timeDelay;
            text.gameObject.SetActive(false);
        }
    }
}
