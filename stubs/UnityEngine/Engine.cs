// Stand-in for the Unity engine (not Unity's code): the frame loop, coroutines, trigger contacts,
// messages by name, time, input and level loading. The host (the example program or a test) makes
// the objects, registers the level builders in Engine.levels, feeds Input and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static int? pendingLevel;
        internal static int frameCount { get; private set; }

        // A fresh run: every object goes, kept ones too; time, input and the quit request start over.
        public static void Boot(int level)
        {
            foreach (GameObject o in objects.ToList()) DestroyNow(o);
            kept.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            touching.Clear();
            Time.timeScale = 1;
            Time.elapsed = 0;
            frameCount = 0;
            Input.Clear();
            Application.quitRequested = false;
            Load(level);
        }

        public static void Run(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / Time.step); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            frameCount++;
            Time.elapsed += Time.deltaTime;
            foreach (MonoBehaviour b in Live())
                if (!b.awoken && b.gameObject.activeInHierarchy)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                    if (b.isActiveAndEnabled) Send(b, "OnEnable");
                }
            foreach (MonoBehaviour b in Live())
                if (b.awoken && !b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator routine) StartCoroutine(b, routine);
                }
            Each("FixedUpdate");
            Triggers();
            Each("Update");
            foreach (Coroutine c in coroutines.ToList())
                if (!c.done && c.Ready()) Step(c);
            coroutines.RemoveAll(c => c.done);
            Each("LateUpdate");
            foreach (GameObject o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            Input.EndFrame();
            if (pendingLevel is int level)
            {
                foreach (GameObject o in objects.Where(o => o.transform.parent == null && !kept.Contains(o)).ToList()) DestroyNow(o);
                Load(level);
            }
        }

        static void Load(int level)
        {
            pendingLevel = null;
            Application.loadedLevel = level;
            levels[level]();
        }

        internal static void RequestLevel(int level) => pendingLevel = level;

        static List<MonoBehaviour> Live() => components.OfType<MonoBehaviour>().ToList();

        // Behaviours switched on while the phase runs wait for the next frame.
        static void Each(string message)
        {
            foreach (MonoBehaviour b in Live().Where(b => b.started && b.isActiveAndEnabled).ToList())
                if (!b.destroyed && b.isActiveAndEnabled) Send(b, message);
        }

        internal static IEnumerable<MonoBehaviour> Behaviours(GameObject o) =>
            o.components.OfType<MonoBehaviour>().Concat(o.transform.children.SelectMany(c => Behaviours(c.gameObject))).ToList();

        static void DestroyNow(GameObject o)
        {
            if (o.destroyed) return;
            foreach (Transform child in o.transform.children.ToList()) DestroyNow(child.gameObject);
            o.transform.parent?.children.Remove(o.transform);
            foreach (Component c in o.components)
            {
                c.destroyed = true;
                components.Remove(c);
                StopCoroutines(c as MonoBehaviour);
            }
            o.destroyed = true;
            objects.Remove(o);
            kept.Remove(o);
        }

        // Animation events and messages: calls the named method, private ones too, on every
        // behaviour of the object.
        public static void SendMessage(GameObject target, string method, object value = null)
        {
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
                Send(b, method, value);
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static object Send(MonoBehaviour b, string method, object value = null)
        {
            int count = value == null ? 0 : 1;
            if (!methods.TryGetValue((b.GetType(), method, count), out MethodInfo m))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(flags).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == count);
                methods[(b.GetType(), method, count)] = m;
            }
            return m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, count == 0 ? null : new[] { value }, null);
        }

        // Every enabled collider on an active object is a box around its transform's position.
        static void Triggers()
        {
            List<Collider> colliders = components.OfType<Collider>().Where(On).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].gameObject != colliders[j].gameObject && colliders[i].Overlaps(colliders[j]))
                        now.Add((colliders[i], colliders[j]));
            HashSet<(Collider, Collider)> before = touching;
            touching = now;
            foreach ((Collider a, Collider b) in now)
            {
                string message = before.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                Deliver(a, message, b);
                Deliver(b, message, a);
            }
            foreach ((Collider a, Collider b) in before)
                if (!now.Contains((a, b)) && colliders.Contains(a) && colliders.Contains(b))
                {
                    Deliver(a, "OnTriggerExit", b);
                    Deliver(b, "OnTriggerExit", a);
                }
        }

        // A collider that an earlier message of this frame switched off gets no more messages.
        static void Deliver(Collider to, string message, Collider other)
        {
            if (On(to)) SendMessage(to.gameObject, message, other);
        }

        static bool On(Collider c) => c.enabled && c.gameObject.activeInHierarchy;

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner)) c.done = true;
        }

        static void Step(Coroutine c)
        {
            if (!c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
            bool more = c.routine.MoveNext();
            if (c.done) return;
            c.done = !more;
            c.wait = c.routine.Current;
            c.yieldFrame = frameCount;
            c.resumeTime = Time.elapsed + (c.wait is WaitForSeconds w ? w.seconds : 0);
        }
    }

    // A yielded value waits one frame; WaitForSeconds waits its scaled seconds; a yielded Coroutine
    // waits until that routine ends.
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal bool done;
        internal int yieldFrame;
        internal double resumeTime;

        internal bool Ready() => Engine.frameCount > yieldFrame && Time.elapsed >= resumeTime - 1e-6
            && !(wait is Coroutine inner && !inner.done);
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // One frame is a fixed step of 1/50 s, times timeScale.
    public static class Time
    {
        public const float step = 0.02f;
        internal static double elapsed;
        public static float timeScale = 1;
        public static float deltaTime => step * timeScale;
        public static float time => (float)elapsed;
    }

    public enum KeyCode { Backspace, Escape }

    // The host presses and releases buttons and keys by name and sets axes; a press counts as
    // "down" and a release as "up" for the next frame only.
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();

        public static void SetAxis(string axis, float value) => axes[axis] = value;
        public static void Press(string name) { held.Add(name); down.Add(name); }
        public static void Release(string name) { held.Remove(name); up.Add(name); }

        public static float GetAxis(string axis) => axes.TryGetValue(axis, out float v) ? v : 0;
        public static bool GetButton(string name) => held.Contains(name);
        public static bool GetButtonDown(string name) => down.Contains(name);
        public static bool GetButtonUp(string name) => up.Contains(name);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
        public static bool GetKeyDown(string name) => down.Contains(name);
        public static bool anyKeyDown => down.Count > 0;

        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Clear() { axes.Clear(); held.Clear(); EndFrame(); }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        // Set by the host: the folder the game saves in.
        public static string persistentDataPath = "";
        public static bool quitRequested { get; internal set; }

        public static void LoadLevel(int level) => Engine.RequestLevel(level);
        public static void Quit() => quitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}
