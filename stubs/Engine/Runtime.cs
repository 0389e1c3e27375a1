// Plain stand-in for the rest of the Unity API the scripts call: time, input, screen,
// application, PlayerPrefs, logging, attributes, scenes, animator, particles, audio, camera and
// renderers. Each holds its state and does the plain thing its name says; nothing renders,
// animates or sounds.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1;

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0;
            frameCount = 0;
            timeScale = 1;
        }
    }

    /// <summary>
    /// Only these keys exist, and they count up from None at 0; Unity's KeyCode uses other numbers
    /// (Space is 32), so code that casts keys to or from int gets different values.
    /// </summary>
    public enum KeyCode { None, Space, A, D, O, S, W, UpArrow, DownArrow, RightArrow, LeftArrow }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Input state that the host sets between frames; "down" and "up" last one frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<int> mouseHeld = new HashSet<int>(), mouseDown = new HashSet<int>(), mouseUp = new HashSet<int>();
        static Touch[] currentTouches = new Touch[0];

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => mouseHeld.Contains(button);
        public static bool GetMouseButtonDown(int button) => mouseDown.Contains(button);
        public static bool GetMouseButtonUp(int button) => mouseUp.Contains(button);
        public static int touchCount => currentTouches.Length;
        public static Touch[] touches => currentTouches.ToArray();
        public static Touch GetTouch(int index) => currentTouches[index];
        /// <summary>Host side sets it: the mouse's screen position.</summary>
        public static Vector3 mousePosition { get; set; }

        /// <summary>Host side: a key goes down (pressed this frame) or up (released this frame).</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            if (!pressed && held.Remove(key)) up.Add(key);
        }

        public static void SetMouseButton(int button, bool pressed)
        {
            if (pressed && mouseHeld.Add(button)) mouseDown.Add(button);
            if (!pressed && mouseHeld.Remove(button)) mouseUp.Add(button);
        }

        /// <summary>Host side: the touches of the coming frames, until set again.</summary>
        public static void SetTouches(params Touch[] list) => currentTouches = list;

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            mouseDown.Clear();
            mouseUp.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            held.Clear();
            mouseHeld.Clear();
            mousePosition = Vector3.zero;
            currentTouches = new Touch[0];
        }
    }

    public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Screen
    {
        public static int width => Host.ScreenWidth;
        public static int height => Host.ScreenHeight;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    }

    public static class Application
    {
        public static string persistentDataPath => Host.PersistentDataPath;
        public static string identifier => Host.Identifier;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values stay in this dictionary only while the process runs, and only ints can be stored;
        /// Unity's PlayerPrefs write to disk and also hold floats and strings.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        public static bool isDebugBuild => Host.DebugBuild;

        public static void Log(object message)
        {
            Host.Logs.Add(message?.ToString());
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Host.Errors.Add(message?.ToString());
            Console.Error.WriteLine(message);
        }

        public static void LogException(Exception exception) => LogError(exception);

        /// <summary>
        /// Draws nothing; Unity draws the line in the Scene view for one frame.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }

        public bool IsName(string name) => state == name;
    }

    /// <summary>Per layer, the state last played and its time; triggers and bools as set.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<int, AnimatorStateInfo> layers = new Dictionary<int, AnimatorStateInfo>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>Host side: every trigger set, in order.</summary>
        public readonly List<string> triggers = new List<string>();

        public float speed { get; set; } = 1;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void Play(string stateName, int layer, float normalizedTime) =>
            layers[layer] = new AnimatorStateInfo { state = stateName, normalizedTime = normalizedTime };

        /// <summary>
        /// This uses layer 0 and time 0, while Unity's one-argument Play defaults to layer -1 and a
        /// time of negative infinity.
        /// </summary>
        public void Play(string stateName) => Play(stateName, 0, 0);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            layers.TryGetValue(layerIndex, out AnimatorStateInfo info) ? info : new AnimatorStateInfo { state = "" };

        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }

    public class ParticleSystem : Component
    {
        float length = 1;

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public float duration { get => system.length; set => system.length = value; }
        }

        public MainModule main => new MainModule(this);
        public bool isPlaying { get; private set; }

        /// <summary>Host side: how many times Play was called.</summary>
        public int plays { get; private set; }

        public void Play()
        {
            isPlaying = true;
            plays++;
        }

        public void Stop() => isPlaying = false;
    }

    public class AudioClip : Object
    {
        /// <summary>Host side: seconds a source plays it before stopping, unless it loops.</summary>
        public float length { get; set; } = 1;
    }

    public class AudioSource : Behaviour
    {
        float played;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>Host side: how many times it started playing.</summary>
        public int plays { get; private set; }

        public void Play()
        {
            if (clip == null) return;
            isPlaying = true;
            played = 0;
            plays++;
        }

        public void Stop() => isPlaying = false;

        internal void Tick(float seconds)
        {
            if (!isPlaying || loop) return;
            played += seconds;
            if (played >= clip.length) isPlaying = false;
        }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    /// <summary>A plain perspective camera: vertical field of view, screen centre on its forward axis.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000;

        public static Camera main => Host.Find<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        Vector3 Local(float sx, float sy)
        {
            float half = (float)Math.Tan(fieldOfView * Math.PI / 360);
            float h = Screen.height / 2f;
            return new Vector3((sx - Screen.width / 2f) / h * half, (sy - h) / h * half, 1);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation * (Local(position.x, position.y) * position.z);

        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.rotation * Local(position.x, position.y));
    }

    public class Material : Object { }

    public class Texture2D : Object { }

    public class Sprite : Object
    {
        /// <summary>Host side: the size SetNativeSize gives an Image.</summary>
        public Vector2 size { get; set; } = new Vector2(100, 100);
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class Projector : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.RequestLoad(sceneName);
        public static void LoadScene(int sceneBuildIndex) => Host.RequestLoad(sceneBuildIndex);
        public static Scene GetActiveScene() => Host.activeScene;
    }
}
