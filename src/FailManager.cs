/*
 * Ends a level in failure: it stops the level timer, records a zero-star failed result in the
 * static LevelDoneData, plays the fail animation and, after a delay, shows a video ad and loads
 * the next scene in build order. The water failure runs through a coroutine, waits one second
 * before the animation, skips the damage particles and uses a longer delay.
 */
using UnityEngine;

public class FailManager : MonoBehaviour {
    public static FailManager instance;

    [SerializeField]
    private Timer timer;

    [SerializeField]
    private ParticleSystem damageParticles;

    private void Awake()
    {
        instance = this;
    }

    internal void DoFailActions()
    {
        if (damageParticles != null) { damageParticles.Play(); }

        if (timer.stopWatch.IsRunning) { timer.StopTimer(); }

        SaveLevelInfomationForFeedback(false);

        LevelFailAnimator fail = FindObjectOfType<LevelFailAnimator>();
        fail.Fail();

        // The method is invoked by name, so renaming GoToNextScene requires updating these
        // strings.
        Invoke("GoToNextScene", 2);
    }

    public void DoWaterFailActions()
    {
        StartCoroutine(WaterFailRoutine());
    }

    private System.Collections.IEnumerator WaterFailRoutine()
    {
        if (timer.stopWatch.IsRunning) { timer.StopTimer(); }

        SaveLevelInfomationForFeedback(true);

        yield return new WaitForSeconds(1);

        LevelFailAnimator fail = FindObjectOfType<LevelFailAnimator>();
        fail.Fail();

        Invoke("GoToNextScene", 2.5f);
    }

    private void SaveLevelInfomationForFeedback(bool isWaterFail)
    {
        ScoreManager scoreManager = FindObjectOfType<ScoreManager>();

        LevelDoneData.levelIdentifier   = scoreManager.levelIdentifier;
        LevelDoneData.correctStar       = false;
        LevelDoneData.damageStar        = false;
        LevelDoneData.timeStar          = false;
        // Minutes and Seconds are components of the elapsed time, so 75 seconds gives 1 and 15,
        // and whole hours are dropped.
        LevelDoneData.minutes           = timer.stopWatch.Elapsed.Minutes;
        LevelDoneData.seconds           = timer.stopWatch.Elapsed.Seconds;
        LevelDoneData.isFail            = true;
        LevelDoneData.isWaterFailState   = isWaterFail;
    }

    private void GoToNextScene()
    {
        unityAds.showVideo ();
        SceneChanger.instance.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex + 1);
    }
}
