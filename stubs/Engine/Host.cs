// The host side that the Unity player would be: the frame loop, scene loading with the build
// list, input, screen, data path, layers, a reset for tests and the helper that sets serialized
// fields by name. Not Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Host
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> sleeping = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at, int frame)> invokes = new List<(MonoBehaviour, string, float, int)>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static int pendingScene = -1;
        static bool loading;
        static int frame;

        internal static Scene activeScene = new Scene { name = "", buildIndex = -1 };
        internal static string dataPath;
        internal static readonly Dictionary<string, int> layers = new Dictionary<string, int>();

        /// <summary>Every error logged and every exception a message threw, in order.</summary>
        public static readonly List<string> Errors = new List<string>();
        public static readonly List<string> Logs = new List<string>();

        public static string Identifier { get; set; } = "com.standin.game";
        /// <summary>Whether the player is a development build (Debug.isDebugBuild).</summary>
        public static bool DebugBuild { get; set; } = true;
        public static int ScreenWidth { get; set; } = 1920;
        public static int ScreenHeight { get; set; } = 1080;

        public static string PersistentDataPath
        {
            get
            {
                // Unless a path is set, each process gets a new random folder under the temp path,
                // whereas Unity's persistentDataPath stays the same across runs of the app.
                dataPath ??= Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set => dataPath = value;
        }

        public static void SetLayer(string name, int index) => layers[name] = index;

        // ---- the build list ----

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        internal static void RequestLoad(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            else pendingScene = index;
        }

        internal static void RequestLoad(int index)
        {
            if (index < 0 || index >= scenes.Count) Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings");
            else pendingScene = index;
        }

        static void LoadPending()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject go in objects.Where(o => !o.asset && !o.persistent && o.transform.parent == null).ToList()) DestroyNow(go);
            activeScene = new Scene { name = scenes[index].name, buildIndex = index };
            Compose(scenes[index].build);
            foreach (MonoBehaviour mb in behaviours.ToList())
            {
                if (mb && mb.gameObject.activeInHierarchy) Call(mb, "OnLevelWasLoaded", index);
            }
        }

        /// <summary>
        /// Runs a builder as a scene load does: Awake and OnEnable of what it made come after it
        /// returns, so the fields it set are in place first.
        /// </summary>
        public static void Compose(Action build)
        {
            bool outer = loading;
            loading = true;
            try { build(); }
            finally { loading = outer; }
            if (!outer) WakeSleeping();
        }

        static void WakeSleeping()
        {
            var woken = sleeping.ToList();
            sleeping.Clear();
            foreach (MonoBehaviour mb in woken)
            {
                if (mb && mb.gameObject.activeInHierarchy) Wake(mb);
            }
        }

        /// <summary>A prefab: a GameObject outside the scene, only copied by Instantiate.</summary>
        public static GameObject Prefab(string name, params Type[] types)
        {
            var go = new GameObject(name);
            MarkAsset(go);
            foreach (Type t in types) go.AddComponent(t);
            return go;
        }

        internal static void MarkAsset(GameObject go)
        {
            go.asset = true;
            foreach (Transform c in go.transform.children) MarkAsset(c.gameObject);
        }

        // ---- serialized fields, as a scene file gives them ----

        public static T Set<T>(T target, string field, object value)
        {
            FieldInfo f = FieldOf(target.GetType(), field);
            if (f == null)
            {
                PropertyInfo p = target.GetType().GetProperty(field) ?? throw new MissingFieldException(target.GetType().Name, field);
                p.SetValue(target, value);
                return target;
            }
            bool convert = value is IConvertible && f.FieldType.IsPrimitive && value.GetType() != f.FieldType;
            f.SetValue(target, convert ? Convert.ChangeType(value, f.FieldType) : value);
            return target;
        }

        /// <summary>Reads a field by name, private ones too: what the host inspects.</summary>
        public static object Get(object target, string field) =>
            (FieldOf(target.GetType(), field) ?? throw new MissingFieldException(target.GetType().Name, field)).GetValue(target);

        /// <summary>Adds T to an object and sets its fields from name, value pairs.</summary>
        public static T Add<T>(GameObject go, params object[] fields) where T : Component
        {
            T c = go.AddComponent<T>();
            for (int i = 0; i < fields.Length; i += 2) Set(c, (string)fields[i], fields[i + 1]);
            return c;
        }

        internal static FieldInfo FieldOf(Type type, string field)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, All);
                if (f != null) return f;
            }
            return null;
        }

        // ---- frames ----

        public static void Step(float deltaTime = 1f / 60f)
        {
            frame++;
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += deltaTime;
            Time.frameCount = frame;
            if (pendingScene >= 0) LoadPending();

            var current = behaviours.ToList();
            foreach (MonoBehaviour mb in current)
            {
                if (Runs(mb) && !mb.started)
                {
                    mb.started = true;
                    Call(mb, "Start", null);
                }
            }
            // Only Start and Update are called each frame; FixedUpdate and LateUpdate never run
            // here, unlike in Unity's player loop.
            foreach (MonoBehaviour mb in current)
            {
                if (Runs(mb) && mb.started) Call(mb, "Update", null);
            }
            foreach (AudioSource source in objects.SelectMany(o => o.components.OfType<AudioSource>()).ToList()) source.Tick(deltaTime);

            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || c.frame == frame || Time.time < c.resumeAt) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                Advance(c);
            }
            coroutines.RemoveAll(c => c.done);

            foreach (var call in invokes.ToList())
            {
                // A call cancelled by an earlier one this frame is no longer in the list.
                if (call.frame == frame || Time.time < call.at || !invokes.Remove(call)) continue;
                // Call silently skips a method name that the owner lacks, while Unity logs an
                // error for an Invoke it cannot call.
                if (call.owner) Call(call.owner, call.method, null);
            }

            while (toDestroy.Count > 0)
            {
                var batch = toDestroy.ToList();
                toDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            Input.EndFrame();
        }

        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-5f; t += deltaTime) Step(deltaTime);
        }

        static bool Runs(MonoBehaviour mb) => mb && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;

        // ---- lifecycle ----

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (c.gameObject.asset) return;
            if (loading) sleeping.Add(mb);
            else if (c.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null);
            }
            if (mb && mb.enabled && !mb.onEnableCalled && mb.gameObject.activeInHierarchy)
            {
                mb.onEnableCalled = true;
                Call(mb, "OnEnable", null);
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Call(mb, "OnDisable", null);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (go.asset) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (loading && !mb.awoken) continue;
                if (active) Wake(mb);
                else
                {
                    Sleep(mb);
                    StopCoroutines(mb, null);
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, active);
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.awoken || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) Wake(mb);
            else Sleep(mb);
        }

        internal static void MarkDestroy(Object obj)
        {
            if (obj && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            // A Transform passed here falls through to the last branch and is only marked
            // destroyed, while its GameObject stays; Unity refuses to destroy a Transform and logs
            // an error.
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList()) DestroyComponent(c);
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
                go.isDestroyed = true;
            }
            else if (obj is Component c && !(c is Transform))
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.isDestroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Sleep(mb);
                if (mb.awoken) Call(mb, "OnDestroy", null);
                StopCoroutines(mb, null);
                invokes.RemoveAll(i => i.owner == (object)mb);
                behaviours.Remove(mb);
            }
            c.isDestroyed = true;
        }

        internal static IEnumerable<T> Find<T>()
        {
            foreach (GameObject go in objects.ToList())
            {
                if (go.asset || !go || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is T t && c) yield return t;
                }
            }
        }

        /// <summary>Calls a message by name on a behaviour, private ones and inherited ones too.</summary>
        internal static void Call(MonoBehaviour mb, string name, object arg)
        {
            Type type = mb.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethods(All).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                }
                methods[(type, name)] = m;
            }
            if (m == null) return;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // The coroutine starts even when the owner's GameObject is inactive and runs up to its
            // first yield before the Step loop drops it; Unity refuses to start it and logs an
            // error in that case.
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            c.frame = frame;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogException(e);
                return;
            }
            if (!more || c.done) { c.done = true; return; }
            // Only WaitForSeconds delays a coroutine; any other yielded value, including a nested
            // Coroutine, WaitUntil or WaitForEndOfFrame, resumes on the next frame, whereas Unity
            // waits for the nested coroutine to finish or for the condition to hold.
            c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == (object)owner && (routine == null || c.routine == routine)) c.done = true;
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, Time.time + delay, frame));

        internal static void CancelInvoke(MonoBehaviour owner, string method) => invokes.RemoveAll(i => i.owner == (object)owner && i.method == method);

        // ---- Instantiate ----

        internal static GameObject Clone(GameObject source)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            bool outer = loading;
            loading = true;
            try
            {
                copy = CloneTree(source, null, map);
                foreach (var pair in map.ToList())
                {
                    if (pair.Key is Component from && !(from is Transform)) Serialization.CopySerialized(from, (Component)pair.Value, map);
                }
            }
            finally { loading = outer; }
            copy.name = source.name + "(Clone)";
            if (!outer) WakeSleeping();
            return copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            // Of a RectTransform only sizeDelta and pivot are carried over, besides the local
            // position, rotation and scale set below; Unity's Instantiate copies the whole
            // component, anchors included.
            if (source.transform is RectTransform rt)
            {
                var crt = copy.AddComponent<RectTransform>();
                crt.sizeDelta = rt.sizeDelta;
                crt.pivot = rt.pivot;
            }
            map[source.transform] = copy.transform;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Skip(1))
            {
                map[c] = copy.GetComponent(c.GetType()) is Component existing && !map.Values.Contains(existing) ? existing : copy.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        // ---- reset ----

        /// <summary>Clears objects, build list, time, PlayerPrefs, input and the SDK stand-ins.</summary>
        public static void Reset()
        {
            toDestroy.Clear();
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            sleeping.Clear();
            coroutines.Clear();
            invokes.Clear();
            toDestroy.Clear();
            scenes.Clear();
            layers.Clear();
            Errors.Clear();
            Logs.Clear();
            pendingScene = -1;
            loading = false;
            frame = 0;
            activeScene = new Scene { name = "", buildIndex = -1 };
            dataPath = null;
            Identifier = "com.standin.game";
            DebugBuild = true;
            ScreenWidth = 1920;
            ScreenHeight = 1080;
            Time.Reset();
            PlayerPrefs.DeleteAll();
            Input.Reset();
            AudioListener.volume = 1;
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            UnityEngine.Advertisements.Advertisement.Reset();
            AdmobAd.Reset();
            GetSocialSdk.Core.GetSocial.Reset();
            Calnoro.Net.WebComms.Reset();
            Calnoro.SkillArcade.EventManagerBase.Reset();
        }
    }

}
