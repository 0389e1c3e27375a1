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
    static DataController StartData()
    {
        var data = Compose(() => New<DataController>());
        Step();
        return data;
    }

    static LevelData Played(string level, int stars) => new LevelData { levelName = level, numberOfStars = stars, playedOnce = true };

    [Fact]
    public void J1_BootAndSceneFlow()
    {
        Host.AddScene("Boot", () =>
        {
            New<DelayLoadScene>("Delay", 1f);
            New<DataController>();
            New<AudioManager>();
            Add<OnLoadSceneAds>(New<DontDestroy>().gameObject);
        });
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
        var cover = SceneChanger.instance.GetComponentInChildren<CanvasGroup>();
        Run(0.5f);
        Assert.Equal(0f, cover.alpha);

        SceneChanger.instance.LoadScene("TaskSelect");
        Run(0.4f);
        Assert.Equal("MainMenu", ActiveScene);
        Run(0.2f);
        Assert.Equal("TaskSelect", ActiveScene);
        Assert.True(cover == null);
        SceneChanger.instance.LoadScene(1);
        Run(0.6f);
        Assert.Equal("MainMenu", ActiveScene);
        Assert.Equal(4, AdmobAd.Instance().interstitialsShown);
    }

    [Fact]
    public void J2_ProgressFile()
    {
        var data = StartData();
        string file = Path.Combine(Application.persistentDataPath, "data.json");
        var saved = JsonUtility.FromJson<Levels>(File.ReadAllText(file));
        Assert.Equal(13, saved.levels.Count);
        Assert.Equal(new[] { "Dirt1", "Tutorial1", "Tutorial2" }, saved.levels.Where(l => !l.isLocked).Select(l => l.levelName));

        data.UpdateCurrentLevelData(Played("Dirt1", 2));
        data.UpdateCurrentLevelData(Played("Dirt2", 3));
        data.UpdateCurrentLevelData(Played("Dirt1", 1));
        data.UnlockLevel("Park1");
        data.SaveGameData();
        Assert.Equal(5, data.GetAllStars());
        Assert.Equal(2, data.GetStarsForALevel("Dirt1"));
        Assert.True(data.ShouldShowGetPaid());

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
        data.UpdateCurrentLevelData(new LevelData { levelName = "Dirt1", numberOfStars = 2, isLocked = true });
        Assert.False(data.GetLevel("Dirt1").isLocked);
        data.UpdateCurrentLevelData(Played("Dirt1", 3));
        Assert.Equal(3, data.GetAllStars());
    }

    [Fact]
    public void GetPaidNeedsBothDirtLevelsPlayedAndFiveStars()
    {
        var data = StartData();
        data.UpdateCurrentLevelData(Played("Dirt1", 2));
        data.UpdateCurrentLevelData(Played("Park1", 3));
        Assert.False(data.ShouldShowGetPaid());
        data.UpdateCurrentLevelData(Played("Dirt2", 1));
        Assert.True(data.ShouldShowGetPaid());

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

        WebComms.SignIn("p1");
        data.HandleLoginEvent();
        Assert.Equal(0, data.GetAllStars());
        var changer = SceneChanger.instance;
        Run(0.6f);
        Assert.True(changer == null, "TaskSelect was reloaded");
        data.UpdateCurrentLevelData(Played("Dirt1", 3));
        data.SaveGameData();
        Assert.True(File.Exists(Path.Combine(dir, "p1data.json")));
        Assert.DoesNotContain("\"numberOfStars\": 3", File.ReadAllText(Path.Combine(dir, "data.json")));

        WebComms.SignIn(null);
        data.HandleLogoutEvent();
        Assert.Equal(0, data.GetAllStars());
        Run(0.6f);
        Assert.Equal("MainMenu", ActiveScene);

        WebComms.SignIn("p1");
        data.HandleLoginEvent();
        Assert.Equal(3, data.GetAllStars());

        File.Delete(Path.Combine(dir, "data.json"));
        WebComms.SignIn(null);
        data.HandleLogoutEvent();
        Assert.Equal(0, data.GetAllStars());
        Assert.True(File.Exists(Path.Combine(dir, "data.json")));
    }

    [Fact]
    public void J4_MainMenu()
    {
        Host.AddScene("MainMenu", () => Changer());
        Host.AddScene("TaskSelect", () => Changer());
        SceneManager.LoadScene("MainMenu");
        Step();
        Sprite on = Art("on"), off = Art("off");
        var panel = Tween<TweenPosition>();
        panel.to = new Vector3(0, 300, 0);
        var menu = Compose(() => New<MainMenuController>("optionsPanel", panel, "audioIcon", Picture(), "soundOff", off, "soundOn", on,
            "startButton", New<Button>("interactable", false), "startButtonText", Label()));
        Step();
        Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
        menu.ShowOptionsPanel();
        Run(0.5f);
        Assert.Equal(panel.to, panel.transform.localPosition);
        menu.HideOptionsPanel();
        Run(0.5f);
        Assert.Equal(Vector3.zero, panel.transform.localPosition);

        var icon = (Image)typeof(MainMenuController).GetField("audioIcon", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(menu);
        Assert.Same(on, icon.sprite);
        menu.PauseMusic();
        Assert.Equal(1, PlayerPrefs.GetInt("Muted"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.Same(off, icon.sprite);
        menu.PauseMusic();
        Assert.Equal((0, 1f), (PlayerPrefs.GetInt("Muted"), AudioListener.volume));
        Assert.Same(on, icon.sprite);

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
        Assert.Equal(0, PlayerPrefs.GetInt("Controls", -1));
        Assert.False(select.realButton.activeSelf);
        select.OnControlsClick(1);
        Assert.Equal(1, PlayerPrefs.GetInt("Controls"));
        Assert.True(select.realButton.activeSelf);
        Assert.False(select.simpleButton.activeSelf);

        var circle = new Sprite { size = new Vector2(120, 120) };
        var ui = Compose(() => New<ChangeControlsUI>("rightJoyStickParent", Picture(), "circle", circle, "capsule", Art("capsule"),
            "rightCapsule", new GameObject("capsule"), "rightCircle", new GameObject("circle")));
        Step();
        Assert.Same(circle, ui.rightJoyStickParent.sprite);
        Assert.Equal(circle.size, ui.rightJoyStickParent.rectTransform.sizeDelta);
        Assert.True(ui.rightCircle.activeSelf);
        Assert.False(ui.rightCapsule.activeSelf);
    }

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
        Assert.Equal(new[] { true, true, false }, dirt1.stars.Select(s => s.sprite == filled));
        Assert.True(dirt1.GetComponent<Button>().interactable);
        Assert.False(dirt1.lockImage.gameObject.activeSelf);
        Assert.False(dirt2.GetComponent<Button>().interactable);
        Assert.Equal(0.5f, dirt2.GetComponent<Image>().color.a);
        Assert.True(dirt2.lockImage.gameObject.activeSelf);
        Assert.False(dirt2.levelNumber.gameObject.activeSelf);
        Assert.All(dirt2.stars, s => Assert.False(s.gameObject.activeSelf));
        Assert.Equal("2", rep.repNumber.text);
        Assert.False(getPaid.activeSelf);

        data.UpdateCurrentLevelData(Played("Dirt2", 3));
        var bonus = Compose(() => Add<BonusLevelUI>(new GameObject("bonus", typeof(Button), typeof(Image)), "levelIdentifier", "DirtBonus",
            "jobLevels", new[] { "Dirt1", "Dirt2" }, "reputationPointsRequired", 5, "repNumber", Label(), "star", Picture(),
            "lockImage", Picture(), "yesSceneIntro", "BonusYes", "noSceneIntro", "BonusNo"));
        Step();
        Assert.True(bonus.GetComponent<Button>().interactable);
        Assert.True(bonus.star.gameObject.activeSelf);
        string saved = File.ReadAllText(Path.Combine(Application.persistentDataPath, "data.json"));
        Assert.False(JsonUtility.FromJson<Levels>(saved).levels.Single(l => l.levelName == "DirtBonus").isLocked);
        bonus.OnBonusLevelClick();
        Run(0.6f);
        Assert.Equal("BonusYes", ActiveScene);
        Level("Dirt1", filled).LoadLevel();
        Run(0.6f);
        Assert.Equal("Dirt1", ActiveScene);
        Assert.Equal(2, Plays("Button Press"));
    }
}
