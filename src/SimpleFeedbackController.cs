/*
 * Ends a level by picking feedback text, playing a random good or bad jingle, handing out badges
 * and, when logged in, reporting the level result and star total. Start runs the whole flow once.
 * Outside the tutorial, the all-three-stars result goes to a BonusInspectorFeedback component. In
 * the tutorial, the ShowFeedBack coroutine reveals the panel, then the text, then the side
 * buttons. Badges and data events are sent on either path after that branch.
 */
using System.Collections;
using System.Collections.Generic;
using Calnoro.Net;
using Calnoro.SkillArcade;
using UnityEngine;
using UnityEngine.UI;

public class SimpleFeedbackController : MonoBehaviour
{
    public bool isTutorialFeedback;
    public FeedbackSceneStaticData feedbackData;
    public Text feedbackText;

    public Image panel;

    public Image[] sideButtons;

    private void Start()
    {
        // The feedback strings use the marker "NEWLINE", which becomes a blank line (two line
        // breaks) so the Text component shows paragraph gaps.
        feedbackData.positive = feedbackData.positive.Replace("NEWLINE", "\n\n");
        feedbackData.negativeDamage = feedbackData.negativeDamage.Replace("NEWLINE", "\n\n");
        feedbackData.negativeTime = feedbackData.negativeTime.Replace("NEWLINE", "\n\n");
        feedbackData.negativeCorrect = feedbackData.negativeCorrect.Replace("NEWLINE", "\n\n");

        // The panel, text and buttons start hidden because ShowFeedBack reveals them one at a
        // time.
        panel.enabled = false;
        feedbackText.enabled = false;
        DisplayButtons(false);

        if (!isTutorialFeedback)
        {
            BonusInspectorFeedback inspector = FindObjectOfType<BonusInspectorFeedback>();
            // All three star flags must be set for the good result; with any one missing the bad
            // jingle plays and the inspector gets false.
            bool isGoodAll = LevelDoneData.correctStar && LevelDoneData.damageStar && LevelDoneData.timeStar;
            PlayFeedbackAudio(isGoodAll);
            inspector.ShowFeedback(isGoodAll);
        }
        else
        {
            StartCoroutine(ShowFeedBack());
        }

        SetBadges();
    }

    private void SetBadges()
    {
        // Each threshold is checked separately, so the badges add up: with 20 stars both bronze
        // and silver are given, and with 26 or more all three are. Offline, only the bronze badge
        // is possible, and it is also shown in the UI.
        if (WebComms.LoggedIn())
        {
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

    private void SendTotalStars()
    {
        string eventName = "starUpdate";

        List<Pair<string, string>> dataList = new List<Pair<string, string>>();
        dataList.Add(new Pair<string, string>("totalNumberOfStars", DataController.instance.GetAllStars().ToString()));

        EventManagerBase.SendDataEvent(eventName, dataList);
    }

    private void SendLevelScores()
    {
        string levelName = LevelDoneData.levelIdentifier;
        // CalculateStars gives 1 when all three flags are set and 0 otherwise.
        int numberOfStars = CalculateStars();
        // A missing key reads as 0, which is Simple.
        bool usedSimpleControls = PlayerPrefs.GetInt("Controls") == (int)Controls.Simple;

        string eventName = "levelUpdate";

        List<Pair<string, string>> dataList = new List<Pair<string, string>>();
        // The level name is sent wrapped in literal quote characters, while the other values go
        // unquoted.
        dataList.Add(new Pair<string, string>("levelName", "\"" + levelName + "\""));
        dataList.Add(new Pair<string, string>("numberOfStars", numberOfStars.ToString()));
        // bool.ToString() gives "True" or "False".
        dataList.Add(new Pair<string, string>("usedSimpleControls", usedSimpleControls.ToString()));

        EventManagerBase.SendDataEvent(eventName, dataList);
    }

    private int CalculateStars()
    {
        int count = 0;

        if (LevelDoneData.correctStar && LevelDoneData.damageStar && LevelDoneData.timeStar)
        {
            count++;
        }

        return count;
    }

    private static void PlayFeedbackAudio(bool isGood)
    {
        string[] goodNames =
        {
            "FeedbackGood1",
            "FeedbackGood2",
            "FeedbackGood3"
        };
        string[] badNames =
        {
            "FeedbackBad1",
            "FeedbackBad2",
            "FeedbackBad3"
        };

        if (isGood)
        {
            // Random.Range with int bounds leaves out the upper bound, so the index is 0, 1 or 2
            // for the three clip names.
            int randomIndex = Random.Range(0, goodNames.Length);
            AudioManager.instance.Play(goodNames[randomIndex]);
        }
        else
        {
            int randomIndex = Random.Range(0, badNames.Length);
            AudioManager.instance.Play(badNames[randomIndex]);
        }
    }

    private void DisplayButtons(bool isActive)
    {
        foreach (Image i in sideButtons)
        {
            i.enabled = isActive;
        }
    }

    private void SetUpFeedback()
    {
        // The first missing star picks the message, in the order damage, then correct, then time.
        // For example, with damageStar set and correctStar and timeStar both false,
        // negativeCorrect is shown. Only when all three are set does the positive text appear.
        feedbackText.text = !LevelDoneData.damageStar
            ? feedbackData.negativeDamage
            : !LevelDoneData.correctStar
                ? feedbackData.negativeCorrect
                : !LevelDoneData.timeStar
                    ? feedbackData.negativeTime
                    : feedbackData.positive;

        // The tutorial always shows the positive text, whatever the star flags are.
        if (isTutorialFeedback) feedbackText.text = feedbackData.positive;
    }

    public IEnumerator ShowFeedBack()
    {
        SetUpFeedback();
        // The reveal is staggered: the panel appears after 0.1 s, the text 0.5 s later and the
        // buttons 1 s after that, 1.6 s in all.
        yield return new WaitForSeconds(.1f);
        panel.enabled = true;
        yield return new WaitForSeconds(.5f);
        feedbackText.enabled = true;
        yield return new WaitForSeconds(1f);

        DisplayButtons(true);
    }

    public void GoToScene(string sceneName)
    {
        AudioManager.instance.Play("Button Press");
        SceneChanger.instance.LoadScene(sceneName);
    }
}
