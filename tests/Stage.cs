/*
 * Base fixture for every test. The constructor resets the shared host and seeds Random, and
 * Dispose deletes the persistent data directory. Helpers make components from name/value field
 * pairs through Host.Add and wrap construction in Host.Compose. They drive frames with Step and
 * simulated seconds with Run. Builders assemble the object graphs the level scripts expect.
 * Failing reads ScoreManager.instance, so it needs Scoring to run first.
 */
using System;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in engine is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Composes objects as a scene file would and drives the frames, for every test.</summary>
public abstract class Stage : IDisposable
{
    /// <summary>
    /// Plays finds a sound by exact name with First, so a name missing here throws instead of
    /// counting 0.
    /// </summary>
    static readonly string[] soundNames =
    {
        "Basketball Scoop", "Break Stake", "Button Press", "CrushingRock", "Damage Metal", "Dig Dirt", "Drone_Explode",
        "Drop Dirt", "Drop Rocks Ground", "Drop Rocks Truck", "GolfWin", "HoeRam", "Pause Slide", "Scoop Rocks", "Stick",
        "Swing1", "Swing2", "Task Complete", "Task Fail", "TreeHit", "VehicleCrash", "WaterSpray", "WorkerHit",
        "Bark1", "Bark2", "Bark3", "Basketball Score", "Basketball Score 01", "Basketball Score 02", "Boo1", "Boo2", "Boo3",
        "FeedbackBad1", "FeedbackBad2", "FeedbackBad3", "FeedbackGood1", "FeedbackGood2", "FeedbackGood3",
        "RoccerScore1", "RoccerScore2", "RoccerScore3",
    };

    protected Stage()
    {
        Host.Reset();
        // The seed is set after the reset, so every test sees the same random sequence.
        UnityEngine.Random.InitState(7);
    }

    public virtual void Dispose()
    {
        // The path is read before the reset and deleted after it, so data.json from one test never
        // reaches the next. Directory.Delete throws if the directory does not exist.
        string path = Host.PersistentDataPath;
        Host.Reset();
        Directory.Delete(path, true);
    }

    /// <summary>A new object holding T, its fields set from name, value pairs.</summary>
    protected static T New<T>(params object[] fields) where T : Component => Add<T>(new GameObject(typeof(T).Name), fields);

    protected static T Add<T>(GameObject go, params object[] fields) where T : Component => Host.Add<T>(go, fields);

    protected static T Child<T>(Component parent, params object[] fields) where T : Component
    {
        T c = New<T>(fields);
        // The parent is set after the component is made, so the child keeps its own GameObject.
        c.transform.SetParent(parent.transform);
        return c;
    }

    /// <summary>Reads a field by name, private ones too, for what a test inspects.</summary>
    protected static object Field(object target, string name) => Host.Get(target, name);

    protected static T Compose<T>(Func<T> build)
    {
        // Host.Compose takes an Action, so the built value is carried out through this local.
        T result = default;
        Host.Compose(() => result = build());
        return result;
    }

    protected static void Compose(Action build) => Host.Compose(build);

    protected static void Run(float seconds) => Host.Run(seconds);

    protected static void Step(int frames = 1)
    {
        // Zero or fewer frames runs nothing.
        for (int i = 0; i < frames; i++) Host.Step();
    }

    /// <summary>The persistent AudioManager with every sound the scripts play, each a 0.1 s clip.</summary>
    protected static AudioManager Audio() => Compose(() => New<AudioManager>("sounds", soundNames
        .Select(n => new Sound { name = n, clip = new AudioClip { name = n, length = 0.1f }, volume = 1, pitch = 1 }).ToArray()));

    protected static int Plays(string sound) => AudioManager.instance.sounds.First(s => s.name == sound).source.plays;

    /// <summary>
    /// Sums over sound variants such as FeedbackBad1 to 3, where only the total is fixed.
    /// </summary>
    protected static int Plays(params string[] sounds) => sounds.Sum(s => Plays(s));

    /// <summary>What physics would send: a trigger message from another collider.</summary>
    protected static void Enter(Component target, Collider other, string message = "OnTriggerEnter") => target.SendMessage(message, other);

    protected static Collider Body(string tag, int layer = 0)
    {
        // Both the tag and the layer are set, so the scripts can filter the collider by either.
        var go = new GameObject(tag, typeof(BoxCollider)) { tag = tag, layer = layer };
        return go.GetComponent<Collider>();
    }

    protected static Text Label() => New<Text>();

    protected static Image Picture() => New<Image>();

    protected static T Tween<T>(float duration = 0.5f) where T : Tweener => New<T>("duration", duration);

    /// <summary>A SceneChanger whose fade child covers the screen (alpha 1) and fades out forward.</summary>
    protected static SceneChanger Changer(float duration = 0.5f)
    {
        // The fade child starts at alpha 1 and runs to 0, with a CanvasGroup beside it. Host.Set
        // stores it in the changer's fade field and returns the changer.
        var changer = New<SceneChanger>();
        var fade = Child<TweenAlpha>(changer, "duration", duration, "from", 1f, "to", 0f);
        fade.gameObject.AddComponent<CanvasGroup>();
        return Host.Set(changer, "fade", fade);
    }

    protected static string ActiveScene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    protected static Sprite Art(string name) => new Sprite { name = name };
    /// <summary>
    /// start defaults to 0.5. The fill clip in Arm starts at 0.
    /// </summary>
    protected static AnimationValues Clip(string name, int layer, float start = 0.5f) =>
        new AnimationValues { clipName = name, layer = layer, maxSpeed = 1, startTime = start };

    protected static BoundsCollider Bounds() => New<BoundsCollider>();

    /// <summary>
    /// Joysticks, clips for layers 0 to 4 and three bounds come first; the caller's pairs are added
    /// after them.
    /// </summary>
    protected static T Arm<T>(JoyStickController left, JoyStickController right, params object[] more) where T : ExcavatorAnimatorController => Compose(() =>
        New<T>(new object[] { "leftJoyStickController", left, "rightJoyStickController", right,
            "stickAndBucket", Clip("StickBucket", 0), "stick", Clip("Stick", 0), "bucket", Clip("Bucket", 1), "boom", Clip("Boom", 2),
            "rotate", Clip("Rotate", 3), "fill", Clip("Fill", 4, 0), "left", Bounds(), "right", Bounds(), "back", Bounds() }.Concat(more).ToArray()));

    /// <summary>
    /// The layer numbers match Clip: 0 stick and bucket, 1 bucket, 2 boom, 3 rotate, 4 fill.
    /// </summary>
    protected static float Pose(Component arm, int layer) => arm.GetComponent<Animator>().GetCurrentAnimatorStateInfo(layer).normalizedTime;

    /// <summary>A level's scoring: started DataController, ScoreManager with its Timer, the complete panel and a SceneChanger.</summary>
    protected static ScoreManager Scoring(params object[] fields)
    {
        // The DataController is started by a Step before the ScoreManager is composed. Dirt1 and a
        // new Timer come before the caller's pairs, and the final Step starts the ScoreManager.
        Audio();
        Compose(() => New<DataController>());
        Step();
        var score = Compose(() =>
        {
            Changer();
            New<LevelCompleteAnimator>("background", Tween<TweenAlpha>(), "text", Add<TweenAlpha>(Label().gameObject), "left", Tween<TweenPosition>(), "right", Tween<TweenPosition>());
            return New<ScoreManager>(new object[] { "levelIdentifier", "Dirt1", "timer", New<Timer>() }.Concat(fields).ToArray());
        });
        Step();
        return score;
    }
    protected static KendraButtonController Kendra(bool tutorial) => Compose(() =>
    {
        // Each bubble is a TweenScaleController on an object that already holds a TweenScale.
        TweenScaleController Bubble() => Add<TweenScaleController>(Add<TweenScale>(new GameObject("bubble"), "duration", 0.5f).gameObject);
        return New<KendraButtonController>("isTutorial", tutorial, "instructionTween", Tween<TweenPosition>(), "instructionText", Label(),
            "exclamationTween", Tween<TweenPosition>(), "exclamationText", Label(), "questionIcon", Art("?"), "exclamationIcon", Art("!"),
            "notificationIcon", Picture(), "instruction", "Dig the trench.NEWLINEMind the pipe.", "characterBubble", Bubble(), "notificationBubble", Bubble());
    });

    /// <summary>The level's FailManager on the ScoreManager's timer, with the fail panel.</summary>
    protected static FailManager Failing() => Compose(() =>
    {
        New<LevelFailAnimator>("background", Tween<TweenAlpha>(), "text", Tween<TweenAlpha>(), "left", Tween<TweenPosition>(), "right", Tween<TweenPosition>());
        // Using the ScoreManager's own timer means a fail stops the same stopwatch, which J28
        // checks.
        return New<FailManager>("timer", ScoreManager.instance.timer, "damageParticles", New<ParticleSystem>());
    });
}
