// Stand-in of Unity's player loop (frames, scene loads, lifecycle calls), with Time, Screen and Debug, for running the scripts outside Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        public static Action<string> Output = Console.WriteLine;
        public static Action<string> SceneBuilder;
        public static string ActiveScene;
        public static event Action OnFrame;

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static bool building;
        internal static int frame;
        internal static string pendingScene;

        public static IEnumerable<GameObject> AllObjects() => scene.ToList();

        // Destroys every object, with OnDisable/OnDestroy.
        static void Unload()
        {
            foreach (var go in scene.ToList())
                if (go.transform.parent == null) Lifecycle.Kill(go);
        }

        public static void LoadScene(string name)
        {
            pendingScene = null;
            Unload();
            ActiveScene = name;
            building = true;
            try { SceneBuilder?.Invoke(name); }
            finally { building = false; }
            foreach (var go in scene.ToList())
                foreach (var c in go.components.ToList())
                    if (go.activeInHierarchy) Lifecycle.Awaken(c);
        }

        public static void RunFrame()
        {
            if (pendingScene != null) LoadScene(pendingScene);
            frame++;
            var live = scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var mb in live)
                if (mb.awoken && !mb.started && Lifecycle.Runs(mb)) { mb.started = true; Lifecycle.Call(mb, "Start"); }
            // Only Start and Update run each frame; LateUpdate, FixedUpdate and Unity's other
            // per-frame messages are never sent.
            foreach (var mb in live)
                if (mb.started && Lifecycle.Runs(mb)) Lifecycle.Call(mb, "Update");
            foreach (var co in coroutines.ToList()) co.Resume();
            coroutines.RemoveAll(c => c.done);
            OnFrame?.Invoke();
            var dq = destroyQueue.ToList();
            destroyQueue.Clear();
            foreach (var o in dq)
            {
                if (o.destroyed) continue;
                if (o is GameObject go) Lifecycle.Kill(go);
                else Lifecycle.KillComponent((Component)o);
            }
            Input.EndFrame();
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) RunFrame();
        }

        public static void Reset()
        {
            Unload();
            coroutines.Clear();
            destroyQueue.Clear();
            pendingScene = null;
            ActiveScene = null;
            frame = 0;
            Input.Reset();
        }
    }

    static class Lifecycle
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.gameObject.activeInHierarchy;

        static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return cache[(type, name)] = m;
        }

        internal static void Call(MonoBehaviour mb, string name)
        {
            try { Find(mb.GetType(), name)?.Invoke(mb, null); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static void Report(Exception e)
        {
            Player.Output(e.GetType().Name + ": " + e.Message);
            Console.Error.WriteLine(e);
        }

        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            Call(mb, "Awake");
            if (!mb.onEnabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.onEnabled = true;
                Call(mb, "OnEnable");
            }
        }

        // Called when go's activeInHierarchy flipped; walks the subtree whose state follows it.
        internal static void ActiveChanged(GameObject go)
        {
            if (!go.inScene || Player.building) return;
            bool on = go.activeInHierarchy;
            foreach (var c in go.components.ToList())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (on)
                {
                    if (!mb.awoken) Awaken(mb);
                    else if (!mb.onEnabled) { mb.onEnabled = true; Call(mb, "OnEnable"); }
                }
                else
                {
                    if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
                    mb.StopAllCoroutines();
                }
            }
            foreach (var ch in go.transform.children.ToList())
                if (ch.gameObject.activeSelf && ch.gameObject.activeInHierarchy == on) ActiveChanged(ch.gameObject);
        }

        internal static void KillComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
                if (mb.awoken) Call(mb, "OnDestroy");
                mb.StopAllCoroutines();
            }
            c.go.components.Remove(c);
            c.destroyed = true;
        }

        internal static void Kill(GameObject go)
        {
            if (go.destroyed) return;
            foreach (var ch in go.transform.children.ToList()) Kill(ch.gameObject);
            foreach (var c in go.components.ToList())
                if (c is MonoBehaviour) KillComponent(c);
            go.transform._parent?.children.Remove(go.transform);
            go.transform._parent = null;
            go.transform.destroyed = true;
            go.destroyed = true;
            Player.scene.Remove(go);
            foreach (var c in go.components) c.destroyed = true;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at one thirtieth of a second, while Unity measures the time the last frame took.
        /// </summary>
        public static float deltaTime => 1f / 30f;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1080 by 1920 screen; Unity reports the real screen or window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Debug
    {
        public static void Log(object message) => Player.Output(message?.ToString() ?? "Null");
        /// <summary>
        /// Goes out as a plain log line, with no error level as in Unity.
        /// </summary>
        public static void LogError(object message) => Log(message);
        /// <summary>
        /// Draws nothing in this stub; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }
}
