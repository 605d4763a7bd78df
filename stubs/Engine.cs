// Stand-in of the Unity engine, not the engine: the frame loop that Unity runs for a game
// (messages, coroutines, destroys, scene loads), and the static services the scripts read.
// Engine is the host's part and not Unity API: a host registers scenes and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        internal static string pendingScene;
        internal static bool loading;
        public static bool quit;
        static long frameCount;

        public static void AddScene(string name, Action build) => scenes[name] = build;

        // A prefab: an object outside the scene, which gets no messages and which no Find sees.
        public static GameObject Prefab(string name) => new GameObject(name, false) { prefab = true };

        // Every object of the scene, depth first, the ones kept across loads included.
        public static IEnumerable<GameObject> Objects() => roots.ToArray().SelectMany(Subtree);
        static IEnumerable<GameObject> Subtree(GameObject g)
            => new[] { g }.Concat(g.transform.children.ToArray().SelectMany(t => Subtree(t.gameObject)));
        internal static IEnumerable<T> Live<T>() => Objects().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.Where(c => !c.destroyed)).OfType<T>();

        // One frame of the given seconds: Start, Update, coroutines, destroys, end of frame, scene load.
        public static void Frame(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.timeAsDouble += Time.deltaTime;
            var behaviours = Live<Behaviour>().Where(b => b.live).ToList();
            foreach (var b in behaviours)
            {
                if (!b.started && b.live && !b.destroyed)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (var b in behaviours)
                if (b.started && b.live && !b.destroyed)
                    Send(b, "Update");
            Resume(c => !(c.wait is WaitForEndOfFrame) && c.frame < frameCount
                && (!(c.wait is WaitForSeconds) || Time.timeAsDouble >= c.until));
            Flush();
            Resume(c => c.wait is WaitForEndOfFrame);
            Flush();
            if (pendingScene != null)
                Load();
        }

        // Destroys everything, kept objects too, and clears the loop: a fresh start.
        public static void Reset()
        {
            foreach (var g in roots.ToArray())
                Kill(g);
            Flush();
            coroutines.Clear();
            pendingScene = null;
            quit = false;
            Time.timeScale = 1;
            Time.timeAsDouble = 0;
        }

        static void Load()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (var g in roots.ToArray())
                if (!g.keep)
                    Kill(g);
            Flush();
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.Log($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            loading = true;
            try
            {
                build();
            }
            finally
            {
                loading = false;
            }
            foreach (var g in roots.ToArray())
                Wake(g);
        }

        internal static void Wake(GameObject g)
        {
            if (g.destroyed || !g.activeInHierarchy)
                return;
            foreach (var c in g.components.ToArray())
                WakeOne(c);
            foreach (var t in g.transform.children.ToArray())
                Wake(t.gameObject);
        }
        // Awake once, even when disabled; then OnEnable when enabled.
        internal static void WakeOne(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed)
                return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.live && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.live = true;
                Send(b, "OnEnable");
            }
        }
        internal static void Disable(GameObject g)
        {
            foreach (var c in g.components.ToArray())
            {
                if (c is Behaviour b && b.live)
                {
                    b.live = false;
                    Send(b, "OnDisable");
                }
            }
            foreach (var t in g.transform.children.ToArray())
                if (t.gameObject.active)
                    Disable(t.gameObject);
        }

        // The scripts destroy game objects only.
        static void Flush()
        {
            while (pendingDestroy.Count > 0)
            {
                var o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                if (o is GameObject g)
                    Kill(g);
                else
                    o.destroyed = true;
            }
        }
        // OnDisable, then OnDestroy, children too; then the objects are gone.
        static void Kill(GameObject g)
        {
            if (g.destroyed)
                return;
            var all = Subtree(g).ToList();
            Disable(g);
            foreach (var c in all.SelectMany(x => x.components).ToList())
                if (c is Behaviour b && b.awoken)
                    Send(b, "OnDestroy");
            if (g.transform.parentTransform != null)
                g.transform.parentTransform.children.Remove(g.transform);
            else
                roots.Remove(g);
            foreach (var x in all)
            {
                x.destroyed = true;
                foreach (var c in x.components)
                    c.destroyed = true;
            }
        }

        // Instantiate: copies the hierarchy, its components and their serialized fields; references
        // inside the copied hierarchy point at the copies, the rest stay shared.
        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            var source = original as GameObject ?? (original as Component)?.gameObject
                ?? throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            var copy = Copy(source, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (parent != null)
            {
                copy.transform.parentTransform = parent;
                parent.children.Add(copy.transform);
            }
            else
                roots.Add(copy);
            if (position.HasValue)
                copy.transform.position = position.Value;
            if (rotation.HasValue)
                copy.transform.rotation = rotation.Value;
            if (!loading && copy.InScene)
                Wake(copy);
            return (T)map[original];
        }
        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name, false) { tag = source.tag, active = source.active };
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            foreach (var c in source.components)
                if (!(c is Transform) && !c.destroyed)
                    map[c] = g.AddRaw(c.GetType());
            foreach (var t in source.transform.children)
            {
                var child = Copy(t.gameObject, map);
                child.transform.parentTransform = g.transform;
                g.transform.children.Add(child.transform);
            }
            return g;
        }
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(to, Map(f.GetValue(from), map));
        }
        static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out var copy) ? copy : o;
            if (value is Array a)
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    n.SetValue(Map(a.GetValue(i), map), i);
                return n;
            }
            if (value is Events.UnityEventBase e)
                return e.Copy();
            if (value is IList list && value.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(value.GetType());
                foreach (var x in list)
                    n.Add(Map(x, map));
                return n;
            }
            return value;
        }

        // Messages are found by name, private ones too; only the most derived one is called.
        internal static void Send(Component c, string message, object arg = null)
        {
            int count = arg == null ? 0 : 1;
            var key = (c.GetType(), message, count);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var t = c.GetType(); method == null && t != typeof(Component); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == count);
                messages[key] = method;
            }
            try
            {
                method?.Invoke(c, count == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }
        internal static void SendAll(GameObject g, string message, object arg)
        {
            foreach (var b in g.components.OfType<Behaviour>().ToArray())
                if (b.awoken && !b.destroyed)
                    Send(b, message, arg);
        }

        // Printed as Unity's console would, and the frame goes on.
        public static void LogException(Exception e)
            => Console.WriteLine($"{e.GetType().Name}: {e.Message}\n{e.StackTrace}");

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }
        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (var c in coroutines.Where(ready).ToList())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                    coroutines.Remove(c);
                else
                    Step(c);
            }
        }
        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            if (!more)
            {
                coroutines.Remove(c);
                return;
            }
            c.wait = c.routine.Current;
            c.frame = frameCount;
            if (c.wait is WaitForSeconds w)
                c.until = Time.timeAsDouble + w.seconds;
        }
    }

    public static class Time
    {
        internal static double timeAsDouble;
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode
    {
        None, Space, Escape, Return, Tab, LeftShift,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static bool click;
        static float mouseX, mouseY;

        // The host's part, not Unity API: the input of the next frame.
        public static void Set(IEnumerable<KeyCode> heldKeys, IEnumerable<KeyCode> pressedKeys, bool leftClick, float dx, float dy)
        {
            held = new HashSet<KeyCode>(heldKeys);
            down = new HashSet<KeyCode>(pressedKeys);
            held.UnionWith(down);
            click = leftClick;
            mouseX = dx;
            mouseY = dy;
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && click;
        // The cursor stays at the screen's centre in a first-person game.
        public static Vector3 mousePosition => new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        public static float GetAxis(string axisName) => axisName switch
        {
            "Horizontal" => (GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.A) ? 1 : 0),
            "Vertical" => (GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.S) ? 1 : 0),
            "Mouse X" => mouseX,
            "Mouse Y" => mouseY,
            _ => throw new ArgumentException($"Input Axis {axisName} is not setup.")
        };
    }

    public enum CursorLockMode { None, Locked, Confined }
    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public struct RefreshRate
    {
        public uint numerator, denominator;
        public double value => (double)numerator / denominator;
        public override string ToString() => value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
    public struct Resolution
    {
        public int width, height;
        public RefreshRate refreshRateRatio;
    }
    public static class Screen
    {
        static Resolution Mode(int w, int h) => new Resolution { width = w, height = h, refreshRateRatio = new RefreshRate { numerator = 60, denominator = 1 } };
        public static Resolution[] resolutions => new[] { Mode(640, 360), Mode(1280, 720), Mode(1920, 1080) };
        public static Resolution currentResolution => Mode(1280, 720);
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; set; } = true;
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "unity3d", "Game");
        // Outside the checkout; a test may point it elsewhere.
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set => dataPath = value;
        }
        public static void Quit() => Engine.quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene registered under that name is built at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
