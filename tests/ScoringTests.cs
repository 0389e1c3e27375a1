/*
 * Tests that drive a level's scoring, fail, feedback and pause screens through the Stage helpers.
 * They check the static LevelDoneData hand-off, saved level progress, played sounds, reported
 * badges and scene changes. Each fact composes only the objects it needs, steps one frame so they
 * start, then advances simulated time with Run to find the moment each timed step happens. Done
 * writes LevelDoneData directly so the feedback facts need no played level, and Progress seeds a
 * DataController with a chosen star total before a feedback controller starts.
 */
using System.Linq;
using Calnoro.Net;
using Calnoro.SkillArcade;
using StandIn;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Stage resets the host in its constructor and deletes the persistent data directory on dispose,
/// so each fact starts without saved progress.
/// </summary>
public class ScoringTests : Stage
{
    /// <summary>Dirt1 at build index 0, its feedback scene next.</summary>
    static void Levels()
    {
        // Both scene builders are empty: these scenes exist only to be loaded and named. The Step
        // lets the load of Dirt1 take effect, so later checks can tell that Dirt1 stays active
        // until the feedback scene replaces it.
        Host.AddScene("Dirt1", () => { });
        Host.AddScene("Feedback", () => { });
        SceneManager.LoadScene("Dirt1");
        Step();
    }

    /// <summary>
    /// Reads the DataController's in-memory record; the fact below reads data.json separately to
    /// check what reached the disk.
    /// </summary>
    static LevelData Saved(string level) => DataController.instance.GetLevel(level);

    [Fact]
    public void J27_LevelScore()
    {
        Levels();
        // Scoring puts levelIdentifier Dirt1 before these pairs, so only nextLevelIdentifier is
        // added here: it names the level that a pass should unlock.
        var score = Scoring("nextLevelIdentifier", "Dirt2");
        score.damagePoints = 2;
        Run(1f);
        Assert.Equal("00:00", score.timer.GetComponent<Text>().text);
        // With damagePoints 2 and a one-second run, all three stars are expected, while 2.25 in
        // the next fact loses the damage star.
        score.CalculateScore(true);
        Assert.True(LevelDoneData.correctStar && LevelDoneData.damageStar && LevelDoneData.timeStar && !LevelDoneData.isFail);
        Assert.Equal(("Dirt1", 0), (LevelDoneData.levelIdentifier, LevelDoneData.minutes));
        Assert.False(score.timer.stopWatch.IsRunning);
        Assert.Equal((3, true), (Saved("Dirt1").numberOfStars, Saved("Dirt1").playedOnce));
        Assert.False(Saved("Dirt2").isLocked);
        // Reads data.json from the persistent data path, so the unlock of Dirt2 is proven to be
        // written to disk as well as held in memory.
        var file = JsonUtility.FromJson<global::Levels>(System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "data.json")));
        Assert.False(file.levels.Single(l => l.levelName == "Dirt2").isLocked);
        // A second call with false leaves correctStar true and Task Complete played once, so a
        // level is scored only once.
        score.CalculateScore(false);
        Assert.True(LevelDoneData.correctStar);
        Assert.Equal(1, Plays("Task Complete"));
        // The scene is still Dirt1 at 1.9 s and Feedback by 2.6 s. That window includes the 0.5 s
        // fade of the default Changer.
        Run(1.9f);
        Assert.Equal("Dirt1", SceneManager.GetActiveScene().name);
        Run(0.7f);
        Assert.Equal("Feedback", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void DamageAndTimeStarsHoldAtTheLimitAndGoPastIt()
    {
        // No scene is loaded here; the saved record is still written under Dirt1, the default
        // identifier from Scoring.
        var score = Scoring();
        score.damagePoints = 2.25f;
        score.CalculateDamageStar();
        Assert.False(score.DamageStar);
        // A limit of 0 seconds loses the time star and 1000 keeps it; each call recomputes from
        // the current field.
        score.maxNumberOfSeconds = 0;
        score.CalculateTimeStar();
        Assert.False(score.TimeStar);
        score.maxNumberOfSeconds = 1000;
        score.CalculateTimeStar();
        Assert.True(score.TimeStar);
        score.maxNumberOfSeconds = 0;
        // The limit is back at 0 and damage is still 2.25, so only the correct star is left and 1
        // star is saved.
        score.CalculateScore(true);
        Assert.Equal(1, Saved("Dirt1").numberOfStars);
        Assert.False(LevelDoneData.damageStar || LevelDoneData.timeStar);
    }

    [Fact]
    public void BonusLevelsGiveOneStar()
    {
        // A correct bonus run saves 1 star. With maxNumberOfSeconds at -1 the same run saves 0.
        // Host.Reset between runs drops the saved record, so each result stands alone.
        Scoring("isBonusLevel", true, "levelIdentifier", "DirtBonus").CalculateScore(true);
        Assert.Equal(1, Saved("DirtBonus").numberOfStars);
        Host.Reset();
        Scoring("isBonusLevel", true, "levelIdentifier", "DirtBonus", "maxNumberOfSeconds", -1f).CalculateScore(true);
        Assert.Equal(0, Saved("DirtBonus").numberOfStars);
        Host.Reset();
        // A tutorial bonus level still saves 1 star, though it is scored with false and a negative
        // time limit.
        Scoring("isBonusLevel", true, "isTutorialLevel", true, "levelIdentifier", "Tutorial2", "maxNumberOfSeconds", -1f).CalculateScore(false);
        Assert.Equal(1, Saved("Tutorial2").numberOfStars);
    }

    [Fact]
    public void J28_LevelFail()
    {
        Levels();
        var score = Scoring();
        var fail = Failing();
        // unityAds is composed so the fail path can show its "video" ad, and the Step starts it.
        Compose(() => New<unityAds>());
        Step();
        // The fail has to start the damage particles and stop the shared stopwatch. It also marks
        // LevelDoneData as a car fail without the correct star.
        fail.DoFailActions();
        Assert.True(((ParticleSystem)Field(fail, "damageParticles")).isPlaying);
        Assert.False(score.timer.stopWatch.IsRunning);
        Assert.True(LevelDoneData.isFail && !LevelDoneData.isWaterFailState && !LevelDoneData.correctStar);
        Assert.Equal("Dirt1", LevelDoneData.levelIdentifier);
        Assert.Equal(1, Plays("Task Fail"));
        // The ad is shown between 1.9 s and 2.1 s after the fail, and the feedback scene is active
        // by 2.7 s.
        Run(1.9f);
        Assert.Empty(Advertisement.shown);
        Run(0.2f);
        Assert.Equal(new[] { "video" }, Advertisement.shown);
        Run(0.6f);
        Assert.Equal("Feedback", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void WaterFailSavesFirstAndWaitsASecond()
    {
        Levels();
        Scoring();
        var fail = Failing();
        Step();
        // The fail flags are set at once, but Task Fail only plays between 0.9 s and 1.1 s, and
        // the feedback scene is reached by 4.2 s in total.
        fail.DoWaterFailActions();
        Assert.True(LevelDoneData.isFail && LevelDoneData.isWaterFailState);
        Run(0.9f);
        Assert.Equal(0, Plays("Task Fail"));
        Run(0.2f);
        Assert.Equal(1, Plays("Task Fail"));
        Run(3.1f);
        Assert.Equal("Feedback", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// negativeDamage holds the NEWLINE marker, which J29 expects to appear in the shown text as
    /// "Damage.\n\nBe careful.".
    /// </summary>
    static FeedbackSceneStaticData Texts()
    {
        var data = ScriptableObject.CreateInstance<FeedbackSceneStaticData>();
        (data.negativeDamage, data.negativeTime, data.negativeCorrect) = ("Damage.NEWLINEBe careful.", "Too slow.", "Wrong spot.");
        (data.positive, data.failCar, data.failWater) = ("Great!", "You hit a car.", "You broke the pipe.");
        return data;
    }

    /// <summary>
    /// Writes the fields that scoring fills in, with a fixed time of 2 min 5 s that the feedback
    /// shows as "Time - 02:05".
    /// </summary>
    static void Done(bool correct, bool damage, bool time, bool fail = false, bool water = false)
    {
        (LevelDoneData.levelIdentifier, LevelDoneData.correctStar, LevelDoneData.damageStar, LevelDoneData.timeStar) = ("Dirt1", correct, damage, time);
        (LevelDoneData.isFail, LevelDoneData.isWaterFailState, LevelDoneData.minutes, LevelDoneData.seconds) = (fail, water, 2, 5);
    }

    /// <summary>
    /// Adds (stars + 2) / 3 levels, each with min(3, stars left). Example: 16 gives 6 levels, five
    /// with 3 and Park1 with 1, for a total of 16. 26 fills eight levels with 3 and DirtBonus with
    /// 2. This relies on GetAllStars counting the levels just added.
    /// </summary>
    static DataController Progress(int stars)
    {
        Audio();
        var data = Compose(() => New<DataController>());
        // The UI manager and a SceneChanger are composed together, so the feedback controllers can
        // find both when they start.
        Compose(() => { New<SkillArcadeUIManager>(); Changer(); });
        Step();
        foreach (var level in new[] { "Dirt1", "Dirt2", "City1", "City2", "City3", "Park1", "Park2", "Park3", "DirtBonus" }.Take((stars + 2) / 3))
        {
            data.UpdateCurrentLevelData(new LevelData { levelName = level, numberOfStars = System.Math.Min(3, stars - data.GetAllStars()), playedOnce = true });
        }
        return data;
    }

    /// <summary>
    /// Wires every field the controller reads. The inspector's Animator records the trigger it
    /// receives, such as ShowBad.
    /// </summary>
    static FeedbackController Feedback(FeedbackSceneStaticData texts) => Compose(() =>
    {
        var feedback = New<FeedbackController>("feedbackData", texts, "emptyStar", Art("empty"), "filledStar", Art("filled"),
            "correctStarImage", Picture(), "damageStarImage", Picture(), "timeStarImage", Picture(), "timeText", Label(), "feedbackText", Label(),
            "panel", Picture(), "leftLine", Picture(), "titleText", Label(), "rightLine", Picture(), "doneRightText", Label(), "damageText", Label(),
            "timeBonusText", Label(), "sideButtons", new[] { Picture() }, "yesSceneName", "BonusYes", "noSceneName", "BonusNo");
        Add<FemaleInspectorFeedback>(new GameObject("inspector", typeof(Animator)), "feedback", feedback);
        return feedback;
    });

    [Fact]
    public void J29_Feedback()
    {
        // The BonusNo scene builds its own SceneChanger when loaded.
        Host.AddScene("BonusNo", () => Changer());
        var texts = Texts();
        // Signed in, badges are sent as an event. Unsigned runs in the later facts set
        // offlineBronzeBadgeShown instead.
        WebComms.SignIn("p1");
        Progress(16);
        // The damage star is missing, so a bad reaction is expected: the ShowBad trigger, one of
        // the three bad sounds, and the damage message.
        Done(true, false, true);
        var feedback = Feedback(texts);
        Step();
        Assert.False(feedback.panel.enabled || feedback.timeText.enabled || feedback.sideButtons[0].enabled);
        Assert.Equal(new[] { "ShowBad" }, Object.FindObjectOfType<FemaleInspectorFeedback>().GetComponent<Animator>().triggers);
        Assert.Equal((1, 0), (Plays("FeedbackBad1", "FeedbackBad2", "FeedbackBad3"), Plays("FeedbackGood1", "FeedbackGood2", "FeedbackGood3")));
        Assert.Equal("Damage.\n\nBe careful.", feedback.feedbackText.text);
        Assert.Equal(("filled", "empty", "Time - 02:05"), (feedback.correctStarImage.sprite.name, feedback.damageStarImage.sprite.name, feedback.timeText.text));
        // Timed reveal: panel and message by 1.1 s, time text by 3.3 s, and side buttons between
        // 3.3 s and 4.3 s.
        Run(1.1f);
        Assert.True(feedback.panel.enabled && feedback.feedbackText.enabled);
        Assert.False(feedback.doneRightText.enabled);
        Run(2.2f);
        Assert.True(feedback.timeText.enabled);
        Assert.False(feedback.sideButtons[0].enabled);
        Run(1f);
        Assert.True(feedback.sideButtons[0].enabled);

        // 16 stars earn Bronze and Silver in a single badge event. Five stars earn none, 6 earn
        // Bronze and 26 earn Gold, which places the thresholds.
        Assert.Equal(new[] { "Bronze", "Silver" }, EventManagerBase.badges);
        Assert.Equal(1, EventManagerBase.badgeEvents);
        var events = EventManagerBase.dataEvents.Select(e => e.name + ":" + string.Join(",", e.data.Select(p => p.First + "=" + p.Second)));
        // The level update reports 2 stars for this run, yet the star total stays 16, the total
        // that Progress saved.
        Assert.Equal(new[] { "levelUpdate:levelName=\"Dirt1\",numberOfStars=2,usedSimpleControls=True", "starUpdate:totalNumberOfStars=16" }, events);

        // With 16 stars and a threshold of 20, the no-scene BonusNo is loaded.
        feedback.GoToBonusLevel(20);
        Run(0.6f);
        Assert.Equal("BonusNo", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// The controller and its inspector are destroyed after each frame, so the next call's
    /// FindObjectOfType finds only its own inspector.
    /// </summary>
    static string Message(FeedbackSceneStaticData texts)
    {
        var feedback = Feedback(texts);
        Step();
        Object.Destroy(feedback.gameObject);
        Object.Destroy(Object.FindObjectOfType<FemaleInspectorFeedback>().gameObject);
        Step();
        return feedback.feedbackText.text;
    }

    [Fact]
    public void FeedbackMessagesFollowThePriorityAndTheFail()
    {
        var texts = Texts();
        Progress(6);
        // Missing time gives the time message, but a missing correct star takes priority over it,
        // and all stars give the positive text.
        foreach (var (stars, expected) in new[] { ((true, true, false), "Too slow."), ((false, true, false), "Wrong spot."), ((true, true, true), "Great!") })
        {
            Done(stars.Item1, stars.Item2, stars.Item3);
            Assert.Equal(expected, Message(texts));
        }
        // A fail replaces the star messages: the car text without the water flag, the pipe text
        // with it.
        Done(true, true, true, true, false);
        Assert.Equal("You hit a car.", Message(texts));
        Done(false, true, true, true, true);
        Assert.Equal("You broke the pipe.", Message(texts));
        // Each of the five runs, at 6 stars and not signed in, records Bronze and sets the offline
        // flag without sending a badge event.
        Assert.Equal(new[] { "Bronze", "Bronze", "Bronze", "Bronze", "Bronze" }, EventManagerBase.badges);
        Assert.True(SkillArcadeUIManager.instance.offlineBronzeBadgeShown);
        Assert.Equal(0, EventManagerBase.badgeEvents);
    }

    [Fact]
    public void BadgesFollowTheStarThresholds()
    {
        // Five stars stay below every badge, so nothing is recorded and the offline flag stays
        // false.
        Progress(5);
        Done(true, true, true);
        Feedback(Texts());
        Step();
        Assert.Empty(EventManagerBase.badges);
        Assert.False(SkillArcadeUIManager.instance.offlineBronzeBadgeShown);
        Host.Reset();
        WebComms.SignIn("p1");
        Progress(26);
        Done(true, true, true);
        Feedback(Texts());
        Step();
        Assert.Equal(new[] { "Bronze", "Silver", "Gold" }, EventManagerBase.badges);
        Assert.False(SkillArcadeUIManager.instance.offlineBronzeBadgeShown);
    }

    /// <summary>
    /// The same wiring with fewer fields. isTutorialFeedback selects the tutorial behaviour checked
    /// in J30.
    /// </summary>
    static SimpleFeedbackController Simple(bool tutorial) => Compose(() =>
    {
        var feedback = New<SimpleFeedbackController>("isTutorialFeedback", tutorial, "feedbackData", Texts(), "feedbackText", Label(),
            "panel", Picture(), "sideButtons", new[] { Picture() });
        Add<BonusInspectorFeedback>(new GameObject("inspector", typeof(Animator)), "feedback", feedback);
        return feedback;
    });

    [Fact]
    public void J30_SimpleFeedback()
    {
        WebComms.SignIn("p1");
        Progress(6);
        Done(true, true, true);
        var bonus = Simple(false);
        Step();
        Assert.Equal(new[] { "Show" }, Object.FindObjectOfType<BonusInspectorFeedback>().GetComponent<Animator>().triggers);
        Assert.Equal(1, Plays("FeedbackGood1", "FeedbackGood2", "FeedbackGood3"));
        Assert.Equal("Great!", bonus.feedbackText.text);
        // Takes the second data pair of the first event: simple feedback saves 1 star, though all
        // three stars are set.
        Assert.Equal("levelUpdate:numberOfStars=1", EventManagerBase.dataEvents.Select(e => e.name + ":" + e.data[1].First + "=" + e.data[1].Second).First());
        Assert.Equal(new[] { "Bronze" }, EventManagerBase.badges);

        Host.Reset();
        Host.AddScene("TaskSelect", () => { });
        Progress(6);
        Done(false, false, false);
        // The tutorial variant sets no trigger and plays no bad sound. It shows the positive text
        // despite all-false stars.
        var tutorial = Simple(true);
        Step();
        Assert.Empty(Object.FindObjectOfType<BonusInspectorFeedback>().GetComponent<Animator>().triggers);
        Assert.Equal(0, Plays("FeedbackBad1", "FeedbackBad2", "FeedbackBad3"));
        Assert.Equal("Great!", tutorial.feedbackText.text);
        Assert.False(tutorial.panel.enabled);
        // Reveal: panel by 0.15 s, text by 0.65 s, and buttons between 0.65 s and 1.65 s.
        Run(0.15f);
        Assert.True(tutorial.panel.enabled && !tutorial.feedbackText.enabled);
        Run(0.5f);
        Assert.True(tutorial.feedbackText.enabled && !tutorial.sideButtons[0].enabled);
        Run(1f);
        Assert.True(tutorial.sideButtons[0].enabled);
        Assert.True(SkillArcadeUIManager.instance.offlineBronzeBadgeShown);
        tutorial.GoToScene("TaskSelect");
        Run(0.6f);
        Assert.Equal("TaskSelect", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void J33_Pause()
    {
        // Dirt1 builds its own SceneChanger, so a reload replaces the current one; that is how the
        // fact below detects it.
        Host.AddScene("Dirt1", () => Changer());
        Host.AddScene("TaskSelect", () => { });
        SceneManager.LoadScene("Dirt1");
        Step();
        Audio();
        Sprite on = Art("on"), off = Art("off");
        var timer = Compose(() => { New<unityAds>(); return New<Timer>(); });
        // The pause panel carries a TweenPosition that moves it to Vector3.up over 0.5 s.
        var pause = Compose(() => Add<PausePanelController>(Add<TweenPosition>(new GameObject("pause"), "to", Vector3.up, "duration", 0.5f).gameObject,
            "audioIcon", Picture(), "soundOff", off, "soundOn", on));
        Step();
        pause.Pause();
        Assert.Equal(new[] { "video" }, Advertisement.shown);
        // Pausing shows the ad, sets timeScale to 0, stops the stopwatch and plays Pause Slide.
        // The panel still reaches Vector3.up while time is stopped.
        Assert.Equal((0f, false, 1), (UnityEngine.Time.timeScale, timer.stopWatch.IsRunning, Plays("Pause Slide")));
        Run(1f);
        Assert.Equal(Vector3.up, pause.transform.localPosition);
        pause.Continue();
        Run(1f);
        Assert.Equal((1f, true, Vector3.zero), (UnityEngine.Time.timeScale, timer.stopWatch.IsRunning, pause.transform.localPosition));
        // Muting stores Muted=1 in PlayerPrefs, sets the listener volume to 0 and shows the off
        // icon.
        pause.PauseMusic();
        Assert.Equal((1, 0f), (PlayerPrefs.GetInt("Muted"), AudioListener.volume));
        Assert.Same(off, ((Image)Field(pause, "audioIcon")).sprite);
        pause.Pause();
        // Retry puts timeScale back to 1 before the reload, so the fade and the next scene are not
        // stuck at 0.
        pause.Retry();
        Assert.Equal(1f, UnityEngine.Time.timeScale);
        var changer = SceneChanger.instance;
        Run(0.6f);
        Assert.Equal("Dirt1", SceneManager.GetActiveScene().name);
        // Unity's overloaded == reports a destroyed object as null, so this proves the old changer
        // went away with the reloaded scene.
        Assert.True(changer == null, "Dirt1 was loaded again");
        // A fresh panel reads the stored Muted value and starts with the off icon.
        var again = Compose(() => Add<PausePanelController>(new GameObject("pause", typeof(TweenPosition)), "audioIcon", Picture(), "soundOff", off, "soundOn", on));
        Step();
        Assert.Same(off, ((Image)Field(again, "audioIcon")).sprite);
        again.GoToScene("TaskSelect");
        Run(0.6f);
        Assert.Equal("TaskSelect", SceneManager.GetActiveScene().name);
    }
}
