/*
 * Runs the end-of-level feedback screen from the results left in LevelDoneData. Start swaps text
 * placeholders, hides every element, plays a good or bad voice line and asks the inspector
 * character to react. The inspector then starts ShowFeedBack, which fills in the stars, time and
 * message and reveals them one by one. Start also awards badges by total star count and, when
 * logged in, sends badge, level and star events. The buttons lead to a named scene or, for the
 * bonus level, to one of two scenes by total stars.
 */
using System.Collections;
using System.Collections.Generic;
using Calnoro.Net;
using Calnoro.SkillArcade;
using UnityEngine;
using UnityEngine.UI;

public class FeedbackController : MonoBehaviour
{
    public FeedbackSceneStaticData feedbackData;

    public Sprite emptyStar;
    public Sprite filledStar;

    public Image correctStarImage;
    public Image damageStarImage;
    public Image timeStarImage;

    public Text timeText;
    public Text feedbackText;

    public Image panel;
    public Image leftLine;
    public Text titleText;
    public Image rightLine;

    public Text doneRightText;
    public Text damageText;
    public Text timeBonusText;

    public Image[] sideButtons;

    public string yesSceneName;
    public string noSceneName;

    void Start ()
    {
        // Each NEWLINE marker becomes a blank line; once replaced, no markers are left, so
        // repeating this changes nothing.
        feedbackData.positive = feedbackData.positive.Replace("NEWLINE", "\n\n");
        feedbackData.negativeDamage = feedbackData.negativeDamage.Replace("NEWLINE", "\n\n");
        feedbackData.negativeTime = feedbackData.negativeTime.Replace("NEWLINE", "\n\n");
        feedbackData.negativeCorrect = feedbackData.negativeCorrect.Replace("NEWLINE", "\n\n");
        
        panel.enabled           = false;
        feedbackText.enabled    = false;
        leftLine.enabled        = false;
        titleText.enabled       = false;
        rightLine.enabled       = false;

        doneRightText.enabled   = false;
        correctStarImage.enabled= false;
        damageText.enabled      = false;
        damageStarImage.enabled = false;
        timeBonusText.enabled   = false;
        timeStarImage.enabled   = false;
        timeText.enabled        = false;

        DisplayButtons(false);
        
        FemaleInspectorFeedback inspector = FindObjectOfType<FemaleInspectorFeedback>();

        // Good only when all three stars were earned; FailManager records a failed level with no
        // stars, so a failure is always bad.
        bool isGood = LevelDoneData.correctStar && LevelDoneData.damageStar && LevelDoneData.timeStar;

        PlayFeedbackAudio(isGood);

        // This triggers the inspector's animation and starts ShowFeedBack, which reveals the
        // elements hidden above.
        inspector.ShowFeedback(isGood);

        SetBadges();
    }

    private void SetBadges()
    {
        if (WebComms.LoggedIn())
        {
            // The thresholds are cumulative: with 20 stars both bronze and silver are given before
            // the one badge event is sent. Offline, only bronze is given, and it is shown through
            // the arcade UI.
            if (DataController.instance.GetAllStars() >= 6)
            {
                EventManagerBase.GiveBronzeBadge();
            }
            if (DataController.instance.GetAllStars() >= 16)
            {
                EventManagerBase.GiveSilverBadge();
            }
            if (DataController.instance.GetAllStars() >= 26)
            {
                EventManagerBase.GiveGoldBadge();
            }
            EventManagerBase.SendBadgeEvent();
            SendGameData();
        }
        else
        {
            if (DataController.instance.GetAllStars() >= 6)
            {
                EventManagerBase.GiveBronzeBadge();
                SkillArcadeUIManager.instance.ShowOfflineBronzeBadge();
            }
        }
    }

    private void SendGameData()
    {
        SendLevelScores();
        SendTotalStars();
    }
    
    void SendTotalStars()
    {
        const string eventKey = "starUpdate";

        List<Pair<string, string>> dataPairs = new List<Pair<string, string>>();

        dataPairs.Add(new Pair<string, string>("totalNumberOfStars", DataController.instance.GetAllStars().ToString()));

        EventManagerBase.SendDataEvent(eventKey, dataPairs);
    }

    private void SendLevelScores()
    {
        string levelName = LevelDoneData.levelIdentifier;
        int numberOfStars = CalculateStars();
        // Compares the saved scheme with Controls.Simple; ToString on the bool sends True or
        // False.
        bool usedSimpleControls = (PlayerPrefs.GetInt("Controls") == (int)Controls.Simple);

        const string eventKey = "levelUpdate";
        
        List<Pair<string, string>> dataPairs = new List<Pair<string, string>>();

        // Only the level name is wrapped in quotes; the star count and the bool are sent bare.
        dataPairs.Add(new Pair<string, string>("levelName", "\"" + levelName + "\""));
        dataPairs.Add(new Pair<string, string>("numberOfStars", numberOfStars.ToString()));
        dataPairs.Add(new Pair<string, string>("usedSimpleControls", usedSimpleControls.ToString()));

        EventManagerBase.SendDataEvent(eventKey, dataPairs);
    }
    
    /// <summary>
    /// Counts the earned stars, from 0 to 3.
    /// </summary>
    private int CalculateStars()
    {
        int stars = 0;
        
        if (LevelDoneData.correctStar)  { stars++; }
        if (LevelDoneData.damageStar)   { stars++; }
        if (LevelDoneData.timeStar)     { stars++; }
        
        return stars;
    }

    private static void PlayFeedbackAudio(bool isGood)
    {
        string[] good = { "FeedbackGood1", "FeedbackGood2", "FeedbackGood3" };
        string[] bad = { "FeedbackBad1", "FeedbackBad2", "FeedbackBad3" };

        if (isGood)
        {
            // With integers, Random.Range excludes the upper bound, so the index runs from 0 to 2.
            int index = Random.Range(0, good.Length);
            AudioManager.instance.Play(good[index]);
        }
        else
        {
            int index = Random.Range(0, bad.Length);
            AudioManager.instance.Play(bad[index]);
        }
    }

    private void SetUpFeedback()
    {
        correctStarImage.sprite = !LevelDoneData.correctStar ? emptyStar : filledStar;
        damageStarImage.sprite = !LevelDoneData.damageStar ? emptyStar : filledStar;
        timeStarImage.sprite = !LevelDoneData.timeStar ? emptyStar : filledStar;
        // D2 pads each part to two digits, so 3 minutes 7 seconds reads Time - 03:07.
        timeText.text = "Time - " + LevelDoneData.minutes.ToString("D2") + ":" + LevelDoneData.seconds.ToString("D2");
        // The first missing star decides the message, checked in the order damage, correct, time;
        // with all three earned it is positive. Example: damage earned and correct missing give
        // negativeCorrect even if time is also missing.
        feedbackText.text = !LevelDoneData.damageStar ? feedbackData.negativeDamage : !LevelDoneData.correctStar ? feedbackData.negativeCorrect : !LevelDoneData.timeStar ? feedbackData.negativeTime : feedbackData.positive;

        // A failure replaces that message with the water or car text.
        if (LevelDoneData.isFail)
        {
            if (LevelDoneData.isWaterFailState)
            {
                feedbackText.text = feedbackData.failWater;
            }
            else
            {
                feedbackText.text = feedbackData.failCar;
            }
        }
    }

    public IEnumerator ShowFeedBack()
    {
        SetUpFeedback();
        // The reveal takes 4.1 seconds before the buttons appear: one second, seven steps of 0.3,
        // then one more second.
        yield return new WaitForSeconds(1);
        panel.enabled = true;
        feedbackText.enabled = true;
        leftLine.enabled = true;
        titleText.enabled = true;
        rightLine.enabled = true;

        yield return new WaitForSeconds(.3f);

        doneRightText.enabled = true;

        yield return new WaitForSeconds(.3f);

        correctStarImage.enabled = true;

        yield return new WaitForSeconds(.3f);

        damageText.enabled = true;
        
        yield return new WaitForSeconds(.3f);

        damageStarImage.enabled = true;

        yield return new WaitForSeconds(.3f);

        timeBonusText.enabled = true;

        yield return new WaitForSeconds(.3f);

        timeStarImage.enabled = true;

        yield return new WaitForSeconds(.3f);

        timeText.enabled = true;

        yield return new WaitForSeconds(1f);

        DisplayButtons(true);
    }

    void DisplayButtons(bool isActive)
    {
        foreach (Image child in sideButtons)
        {
            child.enabled = isActive;
        }
    }

    public void GoToScene(string sceneName)
    {
        AudioManager.instance.Play("Button Press");
        SceneChanger.instance.LoadScene(sceneName);
    }
    
    public void GoToBonusLevel(int reputation)
    {
        int total = DataController.instance.GetAllStars();

        // Reputation is compared with the total stars; if the chosen branch's scene name is empty,
        // nothing loads.
        if (total >= reputation)
        {
            if (!string.IsNullOrEmpty(yesSceneName)) { SceneChanger.instance.LoadScene(yesSceneName); }
        }
        else
        {
            if (!string.IsNullOrEmpty(noSceneName)) { SceneChanger.instance.LoadScene(noSceneName); }
        }
    }
}
