/*
 * Stand-in for the Unity engine's player loop and services: the life cycle in Unity's order
 * (Awake, OnEnable, Start, Update, coroutines, Invoke, LateUpdate, end of frame, Destroy), scene
 * loading, Time, Input, Application, Debug, PlayerPrefs (in memory, or in a file that Save writes),
 * Screen, JsonUtility and SceneManager. Frames is the one addition: the start and the tests run
 * fixed-step frames, feed the touch and keys, build scenes and keep PlayerPrefs' file through it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class Frames
    {
        public const float step = 1f / 60f;
        // Builds the named scene's objects; SceneManager.LoadScene calls it on the next frame.
        public static Action<string> sceneBuilder;

        public static void Step() { World.Frame(); }
        public static void Run(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / step); i > 0; i--) { World.Frame(); }
        }

        // The touch (mouse button 0): pressed or let go on the next frame.
        public static void Touch(bool down, Vector3 at)
        {
            Input.mousePosition = at;
            if (down) { Input.downFrame = Time.frameCount + 1; } else { Input.upFrame = Time.frameCount + 1; }
        }

        // A key pressed on the next frame and let go on the one after.
        public static void Key(KeyCode key)
        {
            Input.keyDown[key] = Time.frameCount + 1;
            Input.keyUp[key] = Time.frameCount + 2;
        }

        // PlayerPrefs read from the file, and written to it on Save, as Unity does on a desktop.
        public static void KeepPrefsIn(string file) { PlayerPrefs.Load(file); }

        // Destroys every object, kept ones too, and drops all that is pending: a new world.
        public static void Reset()
        {
            foreach (var go in World.objects.Where(o => o.transform.parent == null).ToArray()) { World.DestroyNow(go); }
            World.routines.Clear(); World.invokes.Clear(); World.destroys.Clear(); World.messages.Clear();
            World.pairs.Clear(); World.pendingScene = null;
        }
    }

    internal static class World
    {
        internal class Routine { public MonoBehaviour owner; public int epoch, frame; public IEnumerator body; public float wake; public bool endOfFrame; }
        internal class Invocation { public MonoBehaviour owner; public string method; public float at; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        internal static List<string[]> messages = new List<string[]>();
        internal static HashSet<(Collider2D, Collider2D)> pairs = new HashSet<(Collider2D, Collider2D)>();
        internal static string pendingScene, activeScene = "";
        internal static int quiet;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                }
                methods[(type, name)] = m;
            }
            return m;
        }

        internal static void Send(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = Method(mb.GetType(), name);
            if (m == null || mb.destroyed) { return; }
            try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.Emit(e.InnerException.ToString(), LogType.Exception); }
        }

        // Awake and OnEnable, as when a component becomes active.
        internal static void Wake(MonoBehaviour mb)
        {
            if (quiet > 0) { return; }
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabled && mb.gameObject.activeInHierarchy) { Send(mb, "OnEnable"); }
        }

        internal static void Activate(GameObject root)
        {
            foreach (var go in root.Tree(true).ToArray()) { HierarchyChanged(go, true, false); }
        }

        internal static void HierarchyChanged(GameObject go, bool active, bool deep = true)
        {
            if (quiet > 0) { return; }
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed || go.activeInHierarchy != active) { continue; }
                if (active) { Wake(mb); }
                else if (mb.awoken)
                {
                    mb.epoch++;
                    if (mb.enabled) { Send(mb, "OnDisable"); }
                }
            }
            if (!deep) { return; }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) { HierarchyChanged(child.gameObject, active); }
            }
        }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components)
                .Where(c => !c.destroyed && type.IsInstanceOfType(c)).Cast<Object>();
        }

        internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            quiet++;
            var go = new GameObject(source.name) { tag = source.tag, active = source.active };
            if (source.transform is RectTransform) { go.SetTransform(new RectTransform()); }
            go.transform.SetParent(parent, false);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = go;
                go.components.Add(copy);
                if (copy is MonoBehaviour mb) { behaviours.Add(mb); }
                map[c] = copy;
            }
            foreach (var child in source.transform.children.ToArray()) { CloneTree(child.gameObject, go.transform, map); }
            quiet--;
            return go;
        }

        // Copies the serialized fields, as Unity does: public or [SerializeField] ones of the game's
        // classes, all but [NonSerialized] ones of the engine's. References into the original
        // hierarchy are pointed at the copy.
        internal static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engine = t.Assembly == typeof(Object).Assembly;
                    if (f.IsNotSerialized || f.IsInitOnly || !(engine || f.IsPublic || f.IsDefined(typeof(SerializeField)))) { continue; }
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) { return map.TryGetValue(o, out Object mapped) ? mapped : o; }
            if (value is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { copy.SetValue(CopyValue(a.GetValue(i), map), i); }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) { copy.Add(CopyValue(item, map)); }
                return copy;
            }
            return value;
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) { return; }
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) { go.SetActive(false); }
                foreach (var child in go.transform.children.ToArray()) { DestroyNow(child.gameObject); }
                foreach (var c in go.components.ToArray()) { DestroyNow(c); }
                go.transform.parentT?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is MonoBehaviour mb)
            {
                if (mb.gameObject.activeInHierarchy && mb.enabled) { mb.epoch++; Send(mb, "OnDisable"); }
                if (mb.awoken) { Send(mb, "OnDestroy"); }
                behaviours.Remove(mb);
                mb.gameObject.components.Remove(mb);
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        internal static void Advance(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Debug.Emit(e.ToString(), LogType.Exception); return; }
            if (!more) { return; }
            object y = r.body.Current;
            r.frame = Time.frameCount;
            r.endOfFrame = y is WaitForEndOfFrame;
            r.wake = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
            routines.Add(r);
        }

        static void RunRoutines(Func<Routine, bool> due)
        {
            foreach (var r in routines.Where(due).ToArray())
            {
                routines.Remove(r);
                if (!r.owner.destroyed && r.owner.epoch == r.epoch) { Advance(r); }
            }
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return behaviours.ToArray().Where(mb => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy);
        }

        internal static void LoadScene(string name)
        {
            foreach (var go in objects.Where(o => o.transform.parent == null && !o.keep).ToArray()) { DestroyNow(go); }
            activeScene = name;
            var before = new HashSet<GameObject>(objects);
            quiet++;
            try { Frames.sceneBuilder(name); } finally { quiet--; }
            foreach (var go in objects.Where(o => !before.Contains(o) && o.transform.parent == null).ToArray())
            {
                if (go.activeInHierarchy) { Activate(go); }
            }
        }

        internal static void Frame()
        {
            Time.frameCount++;
            Time.time += Frames.step;
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadScene(s); }
            foreach (var m in messages.ToArray())
            {
                messages.Remove(m);
                GameObject.Find(m[0])?.SendMessage(m[1], m[2]);
            }
            // Physics steps once a frame, before Start, with the frame's step; Unity steps physics
            // at its own fixed rate, apart from the frame rate, and calls Start first.
            Physics2D.Step(Frames.step);
            foreach (var mb in Running().Where(mb => mb.awoken && !mb.started)) { mb.started = true; Send(mb, "Start"); }
            foreach (var mb in Running().Where(mb => mb.started)) { Send(mb, "Update"); }
            RunRoutines(r => !r.endOfFrame && r.frame < Time.frameCount && Time.time >= r.wake - 1e-5f);
            foreach (var inv in invokes.Where(i => Time.time >= i.at - 1e-5f).ToArray())
            {
                invokes.Remove(inv);
                Send(inv.owner, inv.method);
            }
            foreach (var mb in Running().Where(mb => mb.started)) { Send(mb, "LateUpdate"); }
            RunRoutines(r => r.endOfFrame);
            foreach (var d in destroys.Where(d => d.Value <= Time.time + 1e-5f).ToArray())
            {
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at one 60th of a second, where Unity gives the real time since the last frame.
        /// </summary>
        public static float deltaTime { get { return Frames.step; } }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// Only two keys, with values that are not Unity's.
    /// </summary>
    public enum KeyCode { D, Escape }

    public static class Input
    {
        internal static int downFrame = -1, upFrame = -1;
        internal static Dictionary<KeyCode, int> keyDown = new Dictionary<KeyCode, int>(), keyUp = new Dictionary<KeyCode, int>();
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 is ever reported; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && downFrame == Time.frameCount; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && upFrame == Time.frameCount; }
        public static bool GetKeyDown(KeyCode key) { return keyDown.TryGetValue(key, out int f) && f == Time.frameCount; }
        public static bool GetKeyUp(KeyCode key) { return keyUp.TryGetValue(key, out int f) && f == Time.frameCount; }
    }

    public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public static class Application
    {
        /// <summary>
        /// Always Android, whatever the machine, unlike Unity, which reports the platform it runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static event LogCallback logMessageReceived;
        /// <summary>
        /// The stack trace passed on is always empty, where Unity passes the call's stack trace.
        /// </summary>
        internal static void Raise(string text, LogType type) { logMessageReceived?.Invoke(text, "", type); }
    }

    public static class Debug
    {
        internal static void Emit(string text, LogType type)
        {
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.Raise(text, type);
        }
        public static void Log(object message) { Emit(message?.ToString(), LogType.Log); }
        public static void LogError(object message) { Emit(message?.ToString(), LogType.Error); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
        public static void Save()
        {
            // With no file set through Frames.KeepPrefsIn, values live only in memory, while Unity
            // writes them to the platform's store.
            if (file == null) { return; }
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(values));
        }

        internal static void Load(string path)
        {
            file = path;
            if (!File.Exists(file)) { return; }
            foreach (var pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)))
            {
                values[pair.Key] = pair.Value.ValueKind == JsonValueKind.Number ? pair.Value.GetInt32() : (object)pair.Value.GetString();
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait screen of 1080 by 1920, whatever the window, unlike Unity's real screen
        /// size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class JsonUtility
    {
        static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        /// <summary>
        /// System.Text.Json also writes public properties and skips private [SerializeField]
        /// fields, unlike Unity's JsonUtility, which writes serialized fields only.
        /// </summary>
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = World.activeScene }; }
        public static void LoadScene(string sceneName) { World.pendingScene = sceneName; }
    }
}
