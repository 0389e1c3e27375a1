// The start: composes the scenes the scripts assume, as their scene files would hold them (no
// art), and plays them as the Unity player would: boot, main menu, task select, the Dirt1 level.
using System;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Registers four scene builders with Host in build order, so Boot is index 0, then drives frames
// with Host.Run and clicks the Start and Dirt1 buttons through their onClick events, printing the
// active scene after each stage. Each builder makes plain GameObjects and fills serialized fields
// by name through Host.Add. Host.Compose holds back Awake and OnEnable until a builder returns, so
// later lines such as Host.Set can still wire references into components that were already added.
Host.Identifier = "com.example.excavator";

GameObject Go(string name) => new GameObject(name);
T Ui<T>(string name) where T : Component => Go(name).AddComponent<T>();
// The CanvasGroup is created together with the object, before TweenAlpha is added; the tween's
// duration of 0.5 and its range from 1 to 0 are set by name.
TweenAlpha Fade(string name) => Host.Add<TweenAlpha>(new GameObject(name, typeof(CanvasGroup)), "duration", 0.5f, "from", 1f, "to", 0f);

void Changer()
{
    var changer = Host.Add<SceneChanger>(Go("SceneChanger"), "fade", Fade("Fade"));
    // With the fade parented under the changer, destroying the changer's root object also destroys
    // the fade, because Host destroys children along with their parent.
    changer.fade.transform.SetParent(changer.transform);
}

Button Level(string id)
{
    // The button's GameObject takes id as its name, which is how the Dirt1 button is found and
    // clicked further down.
    var button = new GameObject(id, typeof(Button), typeof(Image)).GetComponent<Button>();
    var task = Host.Add<TaskSelect>(button.gameObject, "levelIdentifier", id, "sceneName", id, "levelNumber", Ui<Text>("Number"),
        "stars", new[] { Ui<Image>("Star"), Ui<Image>("Star"), Ui<Image>("Star") }, "lockImage", Ui<Image>("Lock"));
    button.onClick.AddListener(task.LoadLevel);
    return button;
}

GameObject Cube(string name, string tag)
{
    // Host marks a prefab as an asset, so it never wakes and serves only as an Instantiate source;
    // each clone copies its tag, layer 9 and uniform scale of 0.3048.
    var cube = Host.Prefab(name, typeof(BoxCollider), typeof(MeshRenderer));
    (cube.tag, cube.layer, cube.transform.localScale) = (tag, 9, Vector3.one * 0.3048f);
    return cube;
}

JoyStickController Stick(string name, Side side)
{
    var stick = Host.Add<JoyStickController>(new GameObject(name, typeof(Image)), "currentSide", side);
    Ui<Image>("Knob").transform.SetParent(stick.transform);
    return stick;
}

// Boot is the first scene added, so it is build index 0, the index that LoadScene(0) below asks
// for.
Host.AddScene("Boot", () =>
{
    Host.Add<DelayLoadScene>(Go("Boot"), "Delay", 1f);
    Host.Add<DataController>(Go("DataController"));
    // The AudioManager's object also carries DontDestroy; each sound gets a clip with its own
    // name, a volume of 1 and a pitch of 1.
    Host.Add<AudioManager>(new GameObject("AudioManager", typeof(DontDestroy)), "sounds", new[] { "Button Press", "Stick", "Dig Dirt", "Drop Dirt", "Damage Metal", "Task Complete", "Bark1" }
        .Select(n => new Sound { name = n, clip = new AudioClip { name = n }, volume = 1, pitch = 1 }).ToArray());
});
Host.AddScene("MainMenu", () =>
{
    Changer();
    var start = Ui<Button>("Start");
    var menu = Host.Add<MainMenuController>(Go("Menu"), "optionsPanel", Ui<TweenPosition>("Options"), "audioIcon", Ui<Image>("Sound"),
        "startButton", start, "startButtonText", Ui<Text>("StartText"));
    Host.Add<ControlSelect>(Go("Controls"), "simpleButton", Go("Simple"), "realButton", Go("Realistic"));
    start.onClick.AddListener(() => menu.GoToScene("TaskSelect"));
});
Host.AddScene("TaskSelect", () =>
{
    Changer();
    Level("Dirt1");
    Level("Tutorial1");
    Host.Add<ReputationController>(Go("Reputation"), "repNumber", Ui<Text>("Rep"));
    Host.Add<TaskSelectController>(Go("TaskSelectController"), "getPaid", Go("GetPaid"), "getPaidBackground", Go("GetPaidBackground"));
});
Host.AddScene("Dirt1", () =>
{
    Changer();
    var voxel = Cube("Voxel", "Dirt");
    voxel.AddComponent<DirtVoxel>();
    Host.Add<DirtCubesObjectPool>(Go("DirtCubes"), "dirtPrefabs", new[] { voxel, voxel, voxel }, "pooledAmount", 12);
    Host.Add<DirtPileObjectPool>(Go("DirtPiles"), "pooledObject", Cube("Pile", "Pile"), "pooledAmount", 20);
    var clip = new AnimationValues { maxSpeed = 0.5f, startTime = 0.5f };
    var arm = Host.Add<ExcavatorAnimatorController>(Go("Excavator"), "leftJoyStickController", Stick("LeftStick", Side.Left),
        "rightJoyStickController", Stick("RightStick", Side.Right), "stickAndBucket", clip, "stick", clip, "bucket", clip, "boom", clip,
        "rotate", clip, "fill", clip, "left", Ui<BoundsCollider>("LeftBounds"), "right", Ui<BoundsCollider>("RightBounds"), "back", Ui<BoundsCollider>("BackBounds"));
    var bucket = Host.Add<BucketDigAndDropController>(Go("Bucket"), "maxFill", 5, "animatorController", arm, "rayCenter", Go("Ray").transform,
        "rayLeft", Go("RayLeft").transform, "rayRight", Go("RayRight").transform);
    bucket.transform.SetParent(arm.transform);
    // The grid is 4 × 3 × 3, which gives the 36 set as totalNumberOfCubes.
    var grid = Host.Add<GenerateDirtGrid>(Go("Trench"), "xCount", 4, "yCount", 3, "zCount", 3, "start", Go("Start").transform,
        "bucketDigandDropController", bucket, "dirtParticles", Ui<ParticleSystem>("DirtParticles"), "shouldGenerateGrid", true, "totalNumberOfCubes", 36);
    // The bucket and the grid refer to each other, so the grid gets the bucket when it is added
    // and the bucket's generateDirtGrid is set afterwards; both happen before either one wakes,
    // because this runs inside the scene builder.
    Host.Set(bucket, "generateDirtGrid", grid);
    Host.Add<ScoreManager>(Go("ScoreManager"), "levelIdentifier", "Dirt1", "nextLevelIdentifier", "Dirt2", "timer", Ui<Timer>("Timer"));
    Host.Add<LevelCompleteAnimator>(Go("Complete"), "background", Ui<TweenAlpha>("Background"), "text", Host.Add<TweenAlpha>(new GameObject("Text", typeof(Text))),
        "left", Ui<TweenPosition>("Left"), "right", Ui<TweenPosition>("Right"));
    Host.Add<KendraButtonController>(Go("Kendra"), "instructionTween", Ui<TweenPosition>("Instruction"), "instructionText", Ui<Text>("InstructionText"),
        "exclamationTween", Ui<TweenPosition>("Exclamation"), "exclamationText", Ui<Text>("ExclamationText"), "notificationIcon", Ui<Image>("Icon"),
        "instruction", "Dig the trench.NEWLINEPut the dirt in the truck.", "characterBubble", Ui<TweenScaleController>("Bubble"),
        "notificationBubble", Ui<TweenScaleController>("Notification"));
});

void Show(string step) => Console.WriteLine($"[{step}] active scene: {SceneManager.GetActiveScene().name}");

// Host loads a requested scene at the start of a Step, so Boot is built during the first frame of
// the Run that follows.
SceneManager.LoadScene(0);
Host.Run(0.5f);
Show("boot");
// Together with the first Run this makes 1.5 s, past the Delay of 1 s given to DelayLoadScene in
// Boot.
Host.Run(1f);
Show("after the boot delay");
Host.Run(0.6f);
Object.FindObjectsOfType<Button>().Single(b => b.name == "Start").onClick.Invoke();
Host.Run(0.6f);
Show("after clicking Start");
Object.FindObjectsOfType<Button>().Single(b => b.name == "Dirt1").onClick.Invoke();
Host.Run(0.6f);
Show("after clicking Dirt1");
Host.Run(3f);
Console.WriteLine($"Trench voxels: {Object.FindObjectOfType<GenerateDirtGrid>().dirtList.Count}, timer: {Object.FindObjectOfType<Timer>().GetComponent<Text>().text}, "
    + $"Kendra says: {Object.FindObjectsOfType<Text>().Single(t => t.name == "InstructionText").text.Replace("\n", " / ")}");
string data = Path.Combine(Application.persistentDataPath, "data.json");
Console.WriteLine($"Progress file: {data} ({(File.Exists(data) ? "present" : "missing")})");
Show("after a few seconds of play");
