/*
 * Scores a finished level once: it decides the damage, time and correctness stars, saves the
 * result and unlocks the next level. It then plays the completion animation and loads the next
 * scene by build index two seconds later. Each star is a separate flag; normal levels earn one
 * star per flag, bonus levels at most one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class ScoreManager : MonoBehaviour
{
    const int ZERO_STARS = 0;
    const int ONE_STAR = 1;

    public static ScoreManager instance;

    public string levelIdentifier;
    public string nextLevelIdentifier;

    public bool DamageStar { get; set; }
    public int maxDamagePoints = 2;

    public bool TimeStar { get; set; }
    public float maxNumberOfSeconds = 300;

    public bool CorrectStar { get; set; }

    public bool isBonusLevel;
    public bool isTutorialLevel;

    public float damagePoints;

    public Timer timer;

    public DoneRight doneRight;

    bool scoreCalculated;

    void Awake()
    {
        // Every new instance replaces the shared reference.
        instance = this;
    }

    internal void CalculateScore(bool isCorrect)
    {
        //This function was being run more than once by pills controller,
        //so now only lets it run once
        if (scoreCalculated)
            return;

        CalculateDamageStar();
        CalculateTimeStar();
        CalculateCorrectStar(isCorrect);
        // Saving reads all three star flags, so it must come after the three calculations.
        SaveLevelInformation(isBonusLevel);

        LevelCompleteAnimator levelCompleteAnimator = FindObjectOfType<LevelCompleteAnimator>();
        levelCompleteAnimator.Complete();

        Invoke("GoToNextScene", 2f);

        Debug.Log("Correct: " + CorrectStar);
        Debug.Log("Time: " + TimeStar);
        Debug.Log("Damage: " + DamageStar);
        scoreCalculated = true;
    }

    private void CalculateCorrectStar(bool isCorrect)
    {
        // With a DoneRight assigned, correctness is handed to it and the isCorrect argument is
        // ignored here; CorrectStar is not set in this method on that path.
        if (doneRight == null)
        {
            CorrectStar = isCorrect;
        }

        else
        {
            doneRight.CheckCorrectness();
        }
    }

    void GoToNextScene()
    {
        // Moves to the next scene in build order, so level order depends on the build settings.
        SceneChanger.instance.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void CalculateDamageStar()
    {
        // Damage at the limit still earns the star: with the default of 2, 2 points pass and 2.5
        // do not.
        if (damagePoints > maxDamagePoints)
        {
            DamageStar = false;
        }

        else
        {
            DamageStar = true;
        }
    }

    public void CalculateTimeStar()
    {
        // Stops the clock first so the elapsed time being judged and saved no longer changes.
        if (timer.stopWatch.IsRunning)
        {
            timer.StopTimer();
        }

        // With the default of 300 seconds, a level finished in 301 seconds loses the star.
        if (timer.stopWatch.Elapsed.TotalSeconds > maxNumberOfSeconds)
        {
            TimeStar = false;
        }

        else
        {
            TimeStar = true;
        }
    }

    void SaveLevelInformation(bool isBonusLevel)
    {
        LevelDoneData.levelIdentifier = levelIdentifier;
        LevelDoneData.correctStar = CorrectStar;
        LevelDoneData.damageStar = DamageStar;
        LevelDoneData.timeStar = TimeStar;
        // Minutes and Seconds are components of the elapsed time, so 125 seconds is saved as 2 and
        // 5.
        LevelDoneData.minutes = timer.stopWatch.Elapsed.Minutes;
        LevelDoneData.seconds = timer.stopWatch.Elapsed.Seconds;
        LevelDoneData.isFail = false;
        LevelData levelData = new LevelData();
        levelData.levelName = levelIdentifier;
        levelData.numberOfStars = isBonusLevel ? GetBonusStars() : GetStars();
        levelData.playedOnce = true;

        DataController.instance.UpdateCurrentLevelData(levelData);

        if (!string.IsNullOrEmpty(nextLevelIdentifier))
        {
            DataController.instance.UnlockLevel(nextLevelIdentifier);
        }

        DataController.instance.SaveGameData();

    }

    private int GetBonusStars()
    {
        // Tutorial bonus levels always give one star; other bonus levels give one only when all
        // three flags are set.
        if (isTutorialLevel)
            return ONE_STAR;

        if (CorrectStar && DamageStar && TimeStar)
            return ONE_STAR;

        return ZERO_STARS;
    }

    private int GetStars()
    {
        int stars = 0;

        if (CorrectStar)
            stars++;

        if (DamageStar)
            stars++;

        if (TimeStar)
            stars++;

        return stars;
    }
}
