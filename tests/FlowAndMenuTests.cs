/*
 * Tests for the menus, saved progress, sign-in, level select, camera, swipes, intro, credits,
 * audio, ads and small UI pieces, run on the Stage host with host-driven time and input. Scenes
 * are registered with Host.AddScene as builder lambdas and entered through SceneManager or
 * SceneChanger, and the tests wait out each transition with Run. StartData composes a
 * DataController and steps once so its progress file exists before use, and Played builds a played
 * level entry. Level and Jobs build level buttons and a camera rig, Swipe feeds a two-step touch,
 * and Fader makes a hidden fading canvas group.
 */
using System.IO;
using System.Linq;
using Calnoro.Net;
using Calnoro.SkillArcade;
using EX.Tools;
using GetSocialSdk.Ui;
using StandIn;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class FlowAndMenuTests : Stage
{
    /// <summary>
    /// Builds a DataController and steps once, after which J2 finds data.json on disk with 13
    /// levels.
    /// </summary>
    static DataController StartData()
    {
        var data = Compose(() => New<DataController>());
        Step();
        return data;
    }

    /// <summary>
    /// A played entry with the given stars; isLocked keeps its default of false.
    /// </summary>
    static LevelData Played(string level, int stars) => new LevelData { levelName = level, numberOfStars = stars, playedOnce = true };

    [Fact]
    public void J1_BootAndSceneFlow()
    {
        // Boot waits one second before moving on: at 0.9 s it is still Boot, at 1.1 s MainMenu.
        Host.AddScene("Boot", () =>
        {
            New<DelayLoadScene>("Delay", 1f);
            New<DataController>();
            New<AudioManager>();
            Add<OnLoadSceneAds>(New<DontDestroy>().gameObject);
        });
        // MainMenu builds second copies of the boot objects and two changers, yet one of each must
        // remain.
        Host.AddScene("MainMenu", () => { Changer(); Changer(); New<DataController>(); New<AudioManager>(); New<DontDestroy>(); });
        Host.AddScene("TaskSelect", () => Changer());
        SceneManager.LoadScene(0);
        Run(0.9f);
        Assert.Equal("Boot", ActiveScene);
        Run(0.2f);
        Assert.Equal("MainMenu", ActiveScene);
        Assert.Single(Object.FindObjectsOfType<SceneChanger>());
        Assert.Single(Object.FindObjectsOfType<DataController>());
        Assert.Single(Object.FindObjectsOfType<AudioManager>());
        Assert.Single(Object.FindObjectsOfType<DontDestroy>());
        // The changer's cover fades to alpha 0 within half a second of arriving.
        var cover = SceneChanger.instance.GetComponentInChildren<CanvasGroup>();
        Run(0.5f);
        Assert.Equal(0f, cover.alpha);

        // A scene change takes between 0.4 and 0.6 s, after which the old cover is destroyed and
        // compares equal to null.
        SceneChanger.instance.LoadScene("TaskSelect");
        Run(0.4f);
        Assert.Equal("MainMenu", ActiveScene);
        Run(0.2f);
        Assert.Equal("TaskSelect", ActiveScene);
        Assert.True(cover == null);
        // Build index 1 is MainMenu, the second scene registered.
        SceneChanger.instance.LoadScene(1);
        Run(0.6f);
        Assert.Equal("MainMenu", ActiveScene);
        // Four interstitials, one for each of the four scene loads since Boot.
        Assert.Equal(4, AdmobAd.Instance().interstitialsShown);
    }

    [Fact]
    public void J2_ProgressFile()
    {
        var data = StartData();
        // Progress is saved as JSON; a fresh start unlocks only Dirt1, Tutorial1 and Tutorial2.
        string file = Path.Combine(Application.persistentDataPath, "data.json");
        var saved = JsonUtility.FromJson<Levels>(File.ReadAllText(file));
        Assert.Equal(13, saved.levels.Count);
        Assert.Equal(new[] { "Dirt1", "Tutorial1", "Tutorial2" }, saved.levels.Where(l => !l.isLocked).Select(l => l.levelName));

        // Dirt1 keeps 2 stars because the later 1-star entry has fewer, so the total is 2 + 3 = 5.
        data.UpdateCurrentLevelData(Played("Dirt1", 2));
        data.UpdateCurrentLevelData(Played("Dirt2", 3));
        data.UpdateCurrentLevelData(Played("Dirt1", 1));
        data.UnlockLevel("Park1");
        data.SaveGameData();
        Assert.Equal(5, data.GetAllStars());
        Assert.Equal(2, data.GetStarsForALevel("Dirt1"));
        Assert.True(data.ShouldShowGetPaid());

        // A new controller, made after the old one is destroyed, reads the same file back.
        Object.Destroy(data.gameObject);
        Step();
        var later = StartData();
        Assert.Equal(5, later.GetAllStars());
        Assert.False(later.GetLevel("Park1").isLocked);
    }

    [Fact]
    public void UpdateCurrentLevelDataKeepsTheEntryUnlessTheNewOneHasMoreStars()
    {
        var data = StartData();
        data.UpdateCurrentLevelData(Played("Dirt1", 2));
        // An entry with equal stars doesn't replace the stored one, so its locked flag is dropped;
        // 3 stars does replace it.
        data.UpdateCurrentLevelData(new LevelData { levelName = "Dirt1", numberOfStars = 2, isLocked = true });
        Assert.False(data.GetLevel("Dirt1").isLocked);
        data.UpdateCurrentLevelData(Played("Dirt1", 3));
        Assert.Equal(3, data.GetAllStars());
    }

    [Fact]
    public void GetPaidNeedsBothDirtLevelsPlayedAndFiveStars()
    {
        var data = StartData();
        // 2 + 3 = 5 stars is not enough while Dirt2 is unplayed; Dirt2 with 1 star makes it 6 with
        // both dirt levels played.
        data.UpdateCurrentLevelData(Played("Dirt1", 2));
        data.UpdateCurrentLevelData(Played("Park1", 3));
        Assert.False(data.ShouldShowGetPaid());
        data.UpdateCurrentLevelData(Played("Dirt2", 1));
        Assert.True(data.ShouldShowGetPaid());

        // After the reset, both dirt levels are played but 2 + 2 = 4 stars is too few.
        data.InitializeJSON();
        data.UpdateCurrentLevelData(Played("Dirt1", 2));
        data.UpdateCurrentLevelData(Played("Dirt2", 2));
        Assert.False(data.ShouldShowGetPaid());
    }

    [Fact]
    public void J3_SignInSwitch()
    {
        Host.AddScene("MainMenu", () => Changer());
        Host.AddScene("TaskSelect", () => Changer());
        var data = StartData();
        SceneManager.LoadScene("TaskSelect");
        Step();
        string dir = Application.persistentDataPath;

        // Signing in switches to a per-player file: the new player starts at 0 stars and the open
        // TaskSelect scene is reloaded.
        WebComms.SignIn("p1");
        data.HandleLoginEvent();
        Assert.Equal(0, data.GetAllStars());
        var changer = SceneChanger.instance;
        Run(0.6f);
        Assert.True(changer == null, "TaskSelect was reloaded");
        data.UpdateCurrentLevelData(Played("Dirt1", 3));
        // Saving then writes p1data.json and leaves the 3 stars out of data.json.
        data.SaveGameData();
        Assert.True(File.Exists(Path.Combine(dir, "p1data.json")));
        Assert.DoesNotContain("\"numberOfStars\": 3", File.ReadAllText(Path.Combine(dir, "data.json")));

        // Signing out goes back to the shared progress at 0 stars and to MainMenu.
        WebComms.SignIn(null);
        data.HandleLogoutEvent();
        Assert.Equal(0, data.GetAllStars());
        Run(0.6f);
        Assert.Equal("MainMenu", ActiveScene);

        // Signing in again reloads p1's 3 stars.
        WebComms.SignIn("p1");
        data.HandleLoginEvent();
        Assert.Equal(3, data.GetAllStars());

        // With data.json deleted, sign-out recreates it; with it deleted again, a new player's
        // file is created with the default unlocks.
        File.Delete(Path.Combine(dir, "data.json"));
        WebComms.SignIn(null);
        data.HandleLogoutEvent();
        Assert.Equal(0, data.GetAllStars());
        Assert.True(File.Exists(Path.Combine(dir, "data.json")));

        File.Delete(Path.Combine(dir, "data.json"));
        WebComms.SignIn("p2");
        data.HandleLoginEvent();
        Assert.True(File.Exists(Path.Combine(dir, "p2data.json")));
        Assert.False(data.GetLevel("Dirt1").isLocked);
    }

    [Fact]
    public void J4_MainMenu()
    {
        Host.AddScene("MainMenu", () => Changer());
        Host.AddScene("TaskSelect", () => Changer());
        SceneManager.LoadScene("MainMenu");
        Step();
        Sprite on = Art("on"), off = Art("off");
        // The options panel tweens between its start at zero and to, here 300 up.
        var panel = Tween<TweenPosition>();
        panel.to = new Vector3(0, 300, 0);
        var menu = Compose(() => New<MainMenuController>("optionsPanel", panel, "audioIcon", Picture(), "soundOff", off, "soundOn", on,
            "startButton", New<Button>("interactable", false), "startButtonText", Label()));
        Step();
        // Starting the menu sets the screen to auto rotation.
        Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
        menu.ShowOptionsPanel();
        Run(0.5f);
        Assert.Equal(panel.to, panel.transform.localPosition);
        menu.HideOptionsPanel();
        Run(0.5f);
        Assert.Equal(Vector3.zero, panel.transform.localPosition);

        var icon = (Image)Field(menu, "audioIcon");
        Assert.Same(on, icon.sprite);
        // PauseMusic toggles: the first press mutes, stores Muted 1 and shows the off icon, and
        // the second undoes all three.
        menu.PauseMusic();
        Assert.Equal(1, PlayerPrefs.GetInt("Muted"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.Same(off, icon.sprite);
        menu.PauseMusic();
        Assert.Equal((0, 1f), (PlayerPrefs.GetInt("Muted"), AudioListener.volume));
        Assert.Same(on, icon.sprite);

        // The start button is created non-interactable, and EnableStartButton turns it on.
        menu.EnableStartButton();
        Assert.True(Object.FindObjectOfType<Button>().interactable);
        menu.GoToScene("TaskSelect");
        Run(0.6f);
        Assert.Equal("TaskSelect", ActiveScene);
    }

    [Fact]
    public void J5_ControlsChoice()
    {
        var select = Compose(() => New<ControlSelect>("simpleButton", new GameObject("simple"), "realButton", new GameObject("real")));
        Step();
        // A default of -1 reads back 0, so the controller stored the simple choice on start.
        Assert.Equal(0, PlayerPrefs.GetInt("Controls", -1));
        Assert.False(select.realButton.activeSelf);
        select.OnControlsClick(1);
        Assert.Equal(1, PlayerPrefs.GetInt("Controls"));
        Assert.True(select.realButton.activeSelf);
        Assert.False(select.simpleButton.activeSelf);

        // With Controls still 1 from the click above, the joystick uses the circle sprite at its
        // 120 x 120 size and shows the circle object.
        var circle = new Sprite { size = new Vector2(120, 120) };
        var ui = Compose(() => New<ChangeControlsUI>("rightJoyStickParent", Picture(), "circle", circle, "capsule", Art("capsule"),
            "rightCapsule", new GameObject("capsule"), "rightCircle", new GameObject("circle")));
        Step();
        Assert.Same(circle, ui.rightJoyStickParent.sprite);
        Assert.Equal(circle.size, ui.rightJoyStickParent.rectTransform.sizeDelta);
        Assert.True(ui.rightCircle.activeSelf);
        Assert.False(ui.rightCapsule.activeSelf);
    }

    /// <summary>
    /// Builds a level button whose scene name equals its id, with three star images and a lock
    /// image.
    /// </summary>
    static TaskSelect Level(string id, Sprite filled) => Compose(() =>
    {
        var go = new GameObject(id, typeof(Button), typeof(Image));
        return Add<TaskSelect>(go, "levelIdentifier", id, "filledStar", filled, "levelNumber", Label(), "sceneName", id,
            "stars", new[] { Picture(), Picture(), Picture() }, "lockImage", Picture());
    });

    [Fact]
    public void J6_TaskSelect()
    {
        Host.AddScene("Dirt1", () => { });
        Host.AddScene("BonusYes", () => Changer());
        Audio();
        var data = StartData();
        data.UpdateCurrentLevelData(Played("Dirt1", 2));
        Compose(() => Changer());
        var filled = Art("filled");
        var dirt1 = Level("Dirt1", filled);
        var dirt2 = Level("Dirt2", filled);
        var rep = Compose(() => New<ReputationController>("repNumber", Label()));
        var getPaid = new GameObject("getPaid");
        Compose(() => New<TaskSelectController>("getPaid", getPaid, "getPaidBackground", new GameObject("bg")));
        Step();
        // Dirt1's 2 stars fill the first two of the three star images.
        Assert.Equal(new[] { true, true, false }, dirt1.stars.Select(s => s.sprite == filled));
        Assert.True(dirt1.GetComponent<Button>().interactable);
        Assert.False(dirt1.lockImage.gameObject.activeSelf);
        // Unplayed Dirt2 is locked: no clicks, half alpha, lock shown, number and stars hidden.
        Assert.False(dirt2.GetComponent<Button>().interactable);
        Assert.Equal(0.5f, dirt2.GetComponent<Image>().color.a);
        Assert.True(dirt2.lockImage.gameObject.activeSelf);
        Assert.False(dirt2.levelNumber.gameObject.activeSelf);
        Assert.All(dirt2.stars, s => Assert.False(s.gameObject.activeSelf));
        // Reputation shows the 2 stars earned so far, and Get Paid stays hidden.
        Assert.Equal("2", rep.repNumber.text);
        Assert.False(getPaid.activeSelf);

        data.UpdateCurrentLevelData(Played("Dirt2", 3));
        // Once Dirt2 has 3 stars, reputation is 2 + 3 = 5, the bonus requirement, and both job
        // levels are played, so the bonus unlocks and the unlock is saved.
        var bonus = Compose(() => Add<BonusLevelUI>(new GameObject("bonus", typeof(Button), typeof(Image)), "levelIdentifier", "DirtBonus",
            "jobLevels", new[] { "Dirt1", "Dirt2" }, "reputationPointsRequired", 5, "repNumber", Label(), "star", Picture(),
            "lockImage", Picture(), "yesSceneIntro", "BonusYes", "noSceneIntro", "BonusNo"));
        Step();
        Assert.True(bonus.GetComponent<Button>().interactable);
        Assert.True(bonus.star.gameObject.activeSelf);
        string saved = File.ReadAllText(Path.Combine(Application.persistentDataPath, "data.json"));
        Assert.False(JsonUtility.FromJson<Levels>(saved).levels.Single(l => l.levelName == "DirtBonus").isLocked);
        // An unlocked bonus leads to its yes intro.
        bonus.OnBonusLevelClick();
        Run(0.6f);
        Assert.Equal("BonusYes", ActiveScene);
        Level("Dirt1", filled).LoadLevel();
        Run(0.6f);
        Assert.Equal("Dirt1", ActiveScene);
        // Both clicks play the button sound.
        Assert.Equal(2, Plays("Button Press"));
    }

    [Fact]
    public void BonusLevelStaysLockedUntilEveryJobLevelWasPlayed()
    {
        Audio();
        var data = StartData();
        // Only one of the two job levels is played, so the bonus stays locked and a click leads to
        // the no intro, registered before the first step.
        data.UpdateCurrentLevelData(Played("Dirt1", 3));
        Compose(() => Changer());
        var bonus = Compose(() => Add<BonusLevelUI>(new GameObject("bonus", typeof(Button), typeof(Image)), "levelIdentifier", "DirtBonus",
            "jobLevels", new[] { "Dirt1", "Dirt2" }, "reputationPointsRequired", 5, "repNumber", Label(), "star", Picture(),
            "lockImage", Picture(), "yesSceneIntro", "BonusYes", "noSceneIntro", "BonusNo"));
        Host.AddScene("BonusNo", () => { });
        Step();
        Assert.True(data.GetLevel("DirtBonus").isLocked);
        Assert.False(bonus.GetComponent<Button>().interactable);
        Assert.True(bonus.lockImage.gameObject.activeSelf);
        bonus.OnBonusLevelClick();
        Run(0.6f);
        Assert.Equal("BonusNo", ActiveScene);
    }

    /// <summary>
    /// Builds a camera with a half-second position tween, three job spots ten units apart at height
    /// 5, arrow buttons and one raised-button tween per spot.
    /// </summary>
    static (CameraMovementController jobs, Transform[] spots, GameObject left, GameObject right) Jobs()
    {
        return Compose(() =>
        {
            var camera = Add<Camera>(new GameObject("Main Camera") { tag = "MainCamera" });
            camera.gameObject.AddComponent<TweenPosition>().duration = 0.5f;
            var spots = Enumerable.Range(0, 3).Select(i => new GameObject("job" + i).transform).ToArray();
            for (int i = 0; i < 3; i++) spots[i].position = new Vector3(10 * i, 5, 0);
            GameObject left = new GameObject("left"), right = new GameObject("right");
            var jobs = New<CameraMovementController>("cameraPositions", spots, "leftButton", left, "rightButton", right,
                "jobButtons", spots.Select(s => Add<TweenPosition>(new GameObject("buttons"), "to", Vector3.up, "duration", 0.5f)).ToArray());
            return (jobs, spots, left, right);
        });
    }

    /// <summary>
    /// Touches down, lifts on the next step after a 10-pixel rise, then clears the touches so later
    /// steps see none.
    /// </summary>
    static void Swipe(float fromX, float toX)
    {
        Input.SetTouches(new Touch { position = new Vector2(fromX, 500), phase = TouchPhase.Began });
        Step();
        Input.SetTouches(new Touch { position = new Vector2(toX, 510), phase = TouchPhase.Ended });
        Step();
        Input.SetTouches();
    }

    [Fact]
    public void J7_JobBrowsing()
    {
        // The saved job 1 places the camera on spot 1 at start, and after a second only that job's
        // buttons have risen.
        PlayerPrefs.SetInt("Job", 1);
        var (jobs, spots, left, right) = Jobs();
        Compose(() => New<SwipeDetector>());
        Step();
        Assert.Equal(spots[1].position, Camera.main.transform.position);
        var buttons = (TweenPosition[])Field(jobs, "jobButtons");
        Run(1f);
        Assert.Equal(Vector3.up, buttons[1].transform.localPosition);
        Assert.Equal(Vector3.zero, buttons[0].transform.localPosition);

        // Dragging 300 pixels left moves to the next job, saves it and hides the right arrow at
        // the last spot.
        Swipe(600, 300);
        Run(0.6f);
        Assert.Equal(spots[2].position, Camera.main.transform.position);
        Assert.Equal(2, PlayerPrefs.GetInt("Job"));
        Assert.False(right.activeSelf);
        Assert.Equal(Vector3.up, buttons[2].transform.localPosition);
        Assert.Equal(Vector3.zero, buttons[1].transform.localPosition);

        // Two GoLeft calls go from job 2 to 0, hiding the left arrow and showing the right one.
        jobs.GoLeft();
        jobs.GoLeft();
        Run(0.6f);
        Assert.Equal(spots[0].position, Camera.main.transform.position);
        Assert.False(left.activeSelf);
        Assert.True(right.activeSelf);
    }

    [Fact]
    public void CameraDoesNotMovePastEitherEnd()
    {
        var (jobs, spots, left, _) = Jobs();
        Step();
        // GoLeft at job 0, and four GoRight calls from there, stop at the first and last spots.
        jobs.GoLeft();
        Run(0.6f);
        Assert.Equal(0, PlayerPrefs.GetInt("Job"));
        Assert.Equal(spots[0].position, Camera.main.transform.position);
        Assert.False(left.activeSelf);
        for (int i = 0; i < 4; i++) jobs.GoRight();
        Run(0.6f);
        Assert.Equal(2, PlayerPrefs.GetInt("Job"));
        Assert.Equal(spots[2].position, Camera.main.transform.position);
    }

    [Fact]
    public void SwipeTakesTheLargerAxisAndNeedsTheMinimumDistance()
    {
        var seen = new System.Collections.Generic.List<SwipeDirection>();
        System.Action<SwipeData> record = d => seen.Add(d.Direction);
        SwipeDetector.OnSwipe += record;
        try
        {
            // With a 50-pixel minimum, 30 right is ignored, 200 right and 200 left count, and 20
            // across with 400 down counts as Down because the vertical part is larger.
            Compose(() => New<SwipeDetector>("minDistanceForSwipe", 50f));
            Swipe(500, 530);
            Swipe(500, 700);
            Swipe(500, 300);
            Input.SetTouches(new Touch { position = new Vector2(500, 500), phase = TouchPhase.Began });
            Step();
            Input.SetTouches(new Touch { position = new Vector2(520, 100), phase = TouchPhase.Ended });
            Step();
            Assert.Equal(new[] { SwipeDirection.Right, SwipeDirection.Left, SwipeDirection.Down }, seen);
        }
        finally { SwipeDetector.OnSwipe -= record; }
    }

    /// <summary>
    /// A fader starts invisible at alpha 0 and tweens over half a second.
    /// </summary>
    static TweenAlpha Fader()
    {
        var fader = Add<TweenAlpha>(new GameObject("fader", typeof(CanvasGroup)), "duration", 0.5f);
        fader.GetComponent<CanvasGroup>().alpha = 0;
        return fader;
    }

    [Fact]
    public void J8_Intro()
    {
        Audio();
        Host.AddScene("Dirt1", () => { });
        var data = ScriptableObject.CreateInstance<IntroSceneStaticData>();
        // Each NEWLINE in the intro text becomes a blank line, as the expected text shows.
        data.introString = "Hello.NEWLINEDig here.";
        var intro = Compose(() =>
        {
            New<Calnoro.SkillArcade.SkillArcadeUIManager>();
            Changer();
            return New<IntroController>("animator", New<Animator>(), "introSceneStaticData", data, "introText", Label(),
                "panel", Fader(), "bodyText", Fader(), "tapText", Fader(), "screenButton", New<Button>());
        });
        Step();
        // Starting the intro hides the arcade main button, fires the Greet trigger and keeps the
        // screen button hidden.
        Assert.True(Calnoro.SkillArcade.SkillArcadeUIManager.instance.mainButtonHidden);
        Assert.Equal(new[] { "Greet" }, intro.animator.triggers);
        Assert.False(intro.screenButton.gameObject.activeSelf);
        // By 0.7 s the text is set and the panel shown; the screen button appears by 2.2 s and the
        // tap hint is fully visible by 2.7 s.
        Run(0.7f);
        Assert.Equal("Hello.\n\nDig here.", intro.introText.text);
        Assert.Equal((1f, 0f), (intro.panel.GetComponent<CanvasGroup>().alpha, intro.tapText.GetComponent<CanvasGroup>().alpha));
        Run(1.5f);
        Assert.True(intro.screenButton.gameObject.activeSelf);
        Run(0.5f);
        Assert.Equal(1f, intro.tapText.GetComponent<CanvasGroup>().alpha);
        intro.GoToScene("Dirt1");
        Run(0.6f);
        Assert.Equal("Dirt1", ActiveScene);
    }

    [Fact]
    public void J9_CreditsAndLearnMore()
    {
        var credits = Compose(() =>
        {
            var panel = Add<TweenAlpha>(new GameObject("credits", typeof(CanvasGroup)), "duration", 0.5f);
            var scroll = Add<AutoScroll>(new GameObject("scroll", typeof(RectTransform)), "scrollSpeed", 100f);
            scroll.transform.SetParent(panel.transform);
            return New<Credits>("creditPanel", panel);
        });
        Step();
        // The credits panel starts inactive.
        Assert.False(credits.creditPanel.gameObject.activeSelf);
        credits.TurnOnCredits();
        // Scrolling at 100 units a second for one second moves the content about 100 up.
        Run(1f);
        var scroller = credits.creditPanel.GetComponentInChildren<AutoScroll>().GetComponent<RectTransform>();
        Assert.InRange(scroller.anchoredPosition.y, 99f, 101f);
        // ShowCredits puts the scroll back at 0 and fades the panel in; HideCredits fades it out,
        // and only TurnOffCredits deactivates it.
        credits.ShowCredits();
        Assert.Equal(0f, scroller.anchoredPosition.y);
        Run(0.5f);
        Assert.Equal(1f, credits.creditPanel.GetComponent<CanvasGroup>().alpha);
        credits.HideCredits();
        Run(0.5f);
        Assert.Equal(0f, credits.creditPanel.GetComponent<CanvasGroup>().alpha);
        credits.TurnOffCredits();
        Assert.False(credits.creditPanel.gameObject.activeSelf);

        // The learn-more panel tweens to 200 up and back to zero.
        var learn = Compose(() => Add<LearnMoreController>(Add<TweenPosition>(new GameObject("learn"), "to", new Vector3(0, 200, 0), "duration", 0.5f).gameObject));
        learn.ShowPanel();
        Run(0.5f);
        Assert.Equal(new Vector3(0, 200, 0), learn.transform.localPosition);
        learn.HidePanel();
        Run(0.5f);
        Assert.Equal(Vector3.zero, learn.transform.localPosition);
    }

    [Fact]
    public void J13_CameraViews()
    {
        var views = Compose(() =>
        {
            Add<Camera>(new GameObject("Main Camera") { tag = "MainCamera" });
            return New<CameraControls>("sideView", new GameObject("side").transform, "topView", new GameObject("top").transform,
                "cabView", new GameObject("cab").transform, "overTheShoulderView", new GameObject("shoulder").transform);
        });
        // The cab is placed away from the camera so the move to its position can be checked.
        views.cabView.position = new Vector3(1, 2, 3);
        Camera.main.transform.position = new Vector3(9, 9, 9);
        Step();
        // On start the camera hangs from the side view at 60 degrees; top uses 65, cab and
        // over-the-shoulder 75.
        Assert.Same(views.sideView, Camera.main.transform.parent);
        Assert.Equal(60f, Camera.main.fieldOfView);
        views.SetTopView();
        Assert.Equal((views.topView, 65f), (Camera.main.transform.parent, Camera.main.fieldOfView));
        views.SetCabView();
        Assert.Equal((views.cabView, 75f), (Camera.main.transform.parent, Camera.main.fieldOfView));
        Assert.Equal(views.cabView.position, Camera.main.transform.position);
        views.SetOverTheShoulderView();
        Assert.Equal((views.overTheShoulderView, 75f), (Camera.main.transform.parent, Camera.main.fieldOfView));
    }

    [Fact]
    public void J34_Audio()
    {
        // One AudioSource is added per sound, and the looping music plays on awake.
        var audio = Compose(() => New<AudioManager>("sounds", new[]
        {
            new Sound { name = "Music", clip = new AudioClip(), volume = 0.5f, pitch = 1, loop = true, playOnAwake = true },
            new Sound { name = "Boo1", clip = new AudioClip { length = 0.5f }, volume = 1, pitch = 1.2f },
        }));
        Assert.Equal(2, audio.GetComponents<AudioSource>().Length);
        AudioSource music = audio.sounds[0].source, boo = audio.sounds[1].source;
        Assert.True(music.isPlaying);
        Assert.Equal((0.5f, true, 1.2f), (music.volume, music.loop, boo.pitch));
        // A second Play while the 0.5 s clip is still playing is ignored; after 0.5 s a random
        // pick from one name plays it again.
        audio.Play("Boo1");
        Step();
        audio.Play("Boo1");
        Assert.Equal(1, boo.plays);
        Run(0.5f);
        audio.PlayRandomAudio(new[] { "Boo1" });
        Assert.Equal(2, boo.plays);
        audio.Stop("Boo1");
        Assert.False(boo.isPlaying);
        // An unknown name logs an error.
        audio.Play("Nope");
        Assert.Equal("Sound: Nope not found!", Host.Errors.Single());
    }

    [Fact]
    public void J35_Ads()
    {
        var text = Label();
        // With a 5 s delay the countdown is hidden at 1.9 s and shows at 2.4 s, when 2.6 s remain
        // and the text reads 2; the ad shows by 5.1 s and again by 10.1 s.
        Compose(() => New<ShowAdd>("timeDelay", 5f, "text", text));
        Run(1.9f);
        Assert.False(text.gameObject.activeSelf);
        Run(0.5f);
        Assert.True(text.gameObject.activeSelf);
        Assert.Equal("Advertising will start in... 2 sec", text.text);
        Run(2.7f);
        Assert.Equal(1, AdmobAd.Instance().interstitialsShown);
        Assert.False(text.gameObject.activeSelf);
        Run(5f);
        Assert.Equal(2, AdmobAd.Instance().interstitialsShown);

        // Showing a video before the Unity ads component exists shows nothing.
        unityAds.showVideo();
        Assert.Empty(Advertisement.shown);
        var unityText = Label();
        Compose(() =>
        {
            New<unityAds>("gameId", "1234");
            New<ShowAddUnityAds>("timeDelay", 3f, "text", unityText);
        });
        // Test mode is on while the host is a debug build, and 3 - 1.1 = 1.9 s left reads as 1.
        Run(1.1f);
        Assert.Equal(("1234", true), (Advertisement.gameId, Advertisement.testMode));
        Assert.Equal("Advertising will start in... 1 sec", unityText.text);
        Run(2.1f);
        Assert.Equal(new[] { "video" }, Advertisement.shown);
        unityAds.showRewardedVideo();
        Assert.Equal(new[] { "video", "rewardedVideo" }, Advertisement.shown);
        // With debug off, a new init uses the new id without test mode.
        Host.DebugBuild = false;
        Compose(() => New<unityAds>("gameId", "5678"));
        Step();
        Assert.Equal(("5678", false), (Advertisement.gameId, Advertisement.testMode));
    }

    [Fact]
    public void J36_CloneSettings()
    {
        // The host's package name picks the ads settings and the background.
        Host.Identifier = "com.example.excavator";
        var (admob, ads) = Compose(() =>
        {
            var agent = New<AdmobAdAgent>();
            var unity = New<unityAds>();
            New<AdsInit>();
            return (agent, unity);
        });
        // Straight after composing, both agents hold the placeholder ids.
        Assert.Equal("YOUR_ADMOB_INTERSTITIAL_ID", admob.interstitialAdUnitIdAndroid);
        Assert.Equal("YOUR_UNITY_ADS_GAME_ID", ads.gameId);

        var games = ScriptableObject.CreateInstance<CloneGames>();
        games.gameItems.Add(new CloneGames.GameItem { PackageName = "com.example.excavator", AdmoID = "ca-app 123 / 456", UnityAdsID = " 78 9" });
        // GetAdsSettings removes spaces from the matched entry: ca-app 123 / 456 becomes
        // ca-app123/456 and the Unity id becomes 789.
        games.GetAdsSettings(ref admob, ref ads);
        Assert.Equal(("ca-app123/456", "789"), (admob.interstitialAdUnitIdAndroid, ads.gameId));

        Sprite mine = Art("mine");
        // The background takes the sprite whose package name matches, here the second entry.
        var bg = Compose(() => Add<BGVariats>(new GameObject("bg", typeof(Image)), "bGs", new System.Collections.Generic.List<BG>
        {
            new BG { PackageName = "com.other", sprite = Art("other") }, new BG { PackageName = "com.example.excavator", sprite = mine },
        }));
        Assert.Same(mine, bg.GetComponent<Image>().sprite);
    }

    [Fact]
    public void AdsInitFailsWhenNoGameMatchesThePackage()
    {
        // With no game item for the package, the LINQ lookup throws, an error is logged and the
        // agent keeps its id.
        Host.Identifier = "com.unknown";
        var admob = Compose(() =>
        {
            var agent = New<AdmobAdAgent>("interstitialAdUnitIdAndroid", "kept");
            New<unityAds>();
            New<AdsInit>();
            return agent;
        });
        Assert.Equal("kept", admob.interstitialAdUnitIdAndroid);
        Assert.Contains("Sequence contains no matching element", Host.Errors.Single());
    }

    [Fact]
    public void J37_SmallUI()
    {
        var fps = Compose(() => Add<FPS>(new GameObject("fps", typeof(Text))));
        // Frames of 0.02 s over 5 s give about 50 frames a second.
        Host.Run(5f, 0.02f);
        Assert.InRange(int.Parse(fps.fpsText.text), 50, 51);
        var path = Compose(() => Add<PersistentDataPath>(new GameObject("path", typeof(Text))));
        Step();
        Assert.Equal(Application.persistentDataPath, path.GetComponent<Text>().text);

        // A 2160-wide screen fits in its parent, while a 1920-wide one envelopes it.
        Host.ScreenWidth = 2160;
        var wide = Compose(() => New<AspectRatioFitterExtensions>()).GetComponent<AspectRatioFitter>();
        Host.ScreenWidth = 1920;
        var narrow = Compose(() => New<AspectRatioFitterExtensions>()).GetComponent<AspectRatioFitter>();
        Assert.Equal((AspectRatioFitter.AspectMode.FitInParent, AspectRatioFitter.AspectMode.EnvelopeParent), (wide.aspectMode, narrow.aspectMode));

        var group = Compose(() => Add<DisableWhileInvisible>(new GameObject("group", typeof(CanvasGroup)), "alphaCutoff", 0.5f)).GetComponent<CanvasGroup>();
        // Alpha 0.4 is under the 0.5 cutoff, so the group turns off interaction and raycasts.
        group.alpha = 0.4f;
        var target = New<RectTransform>();
        target.anchoredPosition = new Vector2(100, 40);
        // The follower copies the target scaled by 0.5: (100, 40) becomes (50, 20).
        var follow = Compose(() => Add<ScaledFollow>(new GameObject("follow", typeof(RectTransform)), "scaleAmount", 0.5f, "followTarget", target));
        var bucket = new GameObject("bucket").transform;
        bucket.position = new Vector3(1, 2, 3);
        // The shadow projector targets the bucket and sits 10 units above it.
        var shadow = Compose(() => New<AddDropShadow>("dropShadowTarget", bucket.gameObject));
        Step(2);
        Assert.False(group.interactable || group.blocksRaycasts);
        Assert.Equal(new Vector2(50, 20), follow.GetComponent<RectTransform>().anchoredPosition);
        Assert.Same(bucket, shadow.GetComponent<DynamicShadowProjector.DrawTargetObject>().target);
        Assert.Equal(new Vector3(1, 12, 3), shadow.transform.position);

        // The invite button hides until GetSocial reports it is initialized; a click opens the
        // invite UI titled INVITE FRIENDS.
        var invite = New<Button>();
        Compose(() => New<GetSocialInvitesController>("inviteButton", invite.gameObject));
        Step();
        Assert.False(invite.gameObject.activeSelf);
        GetSocialSdk.Core.GetSocial.IsInitialized = true;
        Step();
        Assert.True(invite.gameObject.activeSelf);
        invite.onClick.Invoke();
        Assert.Equal(new[] { "INVITE FRIENDS" }, GetSocialUi.shownTitles);

        Audio();
        var hud = new GameObject("hud");
        var text = Label();
        // Completing sets the text, hides the HUD, slides left to its target and plays Task
        // Complete; failing fades the text in, hides its HUD and plays Task Fail.
        var complete = Compose(() => New<LevelCompleteAnimator>("turnOff", new[] { hud }, "background", Tween<TweenAlpha>(),
            "text", Add<TweenAlpha>(text.gameObject, "duration", 0.5f), "left", Tween<TweenPosition>(), "right", Tween<TweenPosition>()));
        complete.left.to = new Vector3(5, 0, 0);
        complete.Complete();
        Run(0.5f);
        Assert.Equal("COMPLETE!", text.text);
        Assert.False(hud.activeSelf);
        Assert.Equal(new Vector3(5, 0, 0), complete.left.transform.localPosition);
        Assert.Equal(1, Plays("Task Complete"));
        var fail = Compose(() => New<LevelFailAnimator>("turnOff", new[] { new GameObject("hud2") }, "background", Tween<TweenAlpha>(),
            "text", Fader(), "left", Tween<TweenPosition>(), "right", Tween<TweenPosition>()));
        fail.Fail();
        Run(0.5f);
        Assert.Equal(1f, fail.text.GetComponent<CanvasGroup>().alpha);
        Assert.False(fail.turnOff[0].activeSelf);
        Assert.Equal(1, Plays("Task Fail"));
    }
}
