// Stand-in for the engine's player loop, time, input, logging and level loading, with the Host class that drives it
// (tests and the example host): not the engine, only the plainest behaviour that lets the game's scripts run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode { Escape, LeftControl }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 seconds in this stub, the same step Host.Frame adds to Time.time, while in
        /// Unity deltaTime is the measured length of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { string s = message?.ToString() ?? "Null"; Console.WriteLine(s); Host.Log.Add(s); }
        /// <summary>
        /// Written as a plain message here, while Unity's LogError records an error-level entry.
        /// </summary>
        public static void LogError(object message) => Log(message);
        /// <summary>
        /// Nothing is drawn: the line is recorded as screen text, and the colour overload drops its
        /// colour, while Unity draws a line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) => World.screen.Add("Line: " + start + " -> " + end);
        public static void DrawLine(Vector3 start, Vector3 end, Color color) => DrawLine(start, end);
    }

    public static class Application
    {
        internal static int pendingLevel = -1;
        public static int loadedLevel { get; internal set; }
        public static void LoadLevel(int index) => pendingLevel = index;
        /// <summary>
        /// Only logs the URL here, while Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 800 by 600 in this stub, while Unity reports the actual screen or window size.
        /// </summary>
        public static int width => 800;
        public static int height => 600;
        public static bool lockCursor { get; set; }
        public static bool showCursor { get; set; } = true;
    }

    public static class Input
    {
        internal static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>(),
            toPress = new HashSet<string>(), toRelease = new HashSet<string>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; internal set; }

        internal static void NextFrame()
        {
            up = new HashSet<string>(toRelease.Where(held.Contains));
            held.ExceptWith(up);
            down = new HashSet<string>(toPress.Where(k => !held.Contains(k)));
            held.UnionWith(down);
            toPress.Clear(); toRelease.Clear();
        }
        static string Name(KeyCode k) => k == KeyCode.LeftControl ? "left ctrl" : "escape";
        /// <summary>
        /// A button name that is not mapped is used as a key name here, while Unity throws an
        /// ArgumentException for a button that is not set up in the input manager.
        /// </summary>
        static string Button(string b) => b switch { "Fire1" => "mouse 0", "Fire2" => "mouse 1", "Jump" => "space", _ => b };
        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKeyDown(string name) => down.Contains(name);
        public static bool GetKeyUp(string name) => up.Contains(name);
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(Name(key));
        public static bool GetButton(string name) => GetKey(Button(name));
        public static bool GetButtonDown(string name) => GetKeyDown(Button(name));
        public static bool GetButtonUp(string name) => GetKeyUp(Button(name));
        public static bool GetMouseButtonDown(int button) => GetKeyDown("mouse " + button);
        /// <summary>
        /// Returns the value the host set, with no smoothing, and 0 for an unknown axis, while
        /// Unity throws an ArgumentException for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
    }

    // The scene: every object, the frame's screen, and the messages that drive the scripts.
    static class World
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> doomed = new List<Object>();
        internal static List<string> screen = new List<string>();
        internal static bool building;
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static IEnumerable<GameObject> Active() => objects.Where(g => g.activeInHierarchy && g.inScene).ToList();
        internal static IEnumerable<MonoBehaviour> Behaviours() => Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        internal static IEnumerable<Type> Bases(Type t) { for (; t != null; t = t.BaseType) yield return t; }
        internal static Type TypeNamed(string name) => AppDomain.CurrentDomain.GetAssemblies()
            .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
            .First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));

        internal static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name, args)] = m;
        }

        // Calls a message on one behaviour (with its argument where the method takes one); a coroutine is started.
        internal static bool Call(MonoBehaviour b, string name, object arg = null, bool withArg = false)
        {
            MethodInfo m = withArg ? Method(b.GetType(), name, 1) : null;
            object[] args = m != null ? new[] { arg } : null;
            if (m == null && (m = Method(b.GetType(), name, 0)) == null) return false;
            if (args != null && arg != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) args[0] = Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture);
            object r;
            try { r = m.Invoke(b, args); }
            catch (TargetInvocationException e) { Thrown(e); return true; }
            if (r is IEnumerator e2) b.StartCoroutine(e2);
            return true;
        }
        // As the engine does, a script's exception is logged (type and message) and play goes on.
        internal static void Thrown(Exception e) { e = e.GetBaseException(); Debug.Log(e.GetType().Name + ": " + e.Message); }
        internal static bool Send(GameObject g, string name, object arg, bool withArg)
        {
            bool any = false;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) if (!b.destroyed) any |= Call(b, name, arg, withArg);
            return any;
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour b) || b.destroyed || !b.go.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabledFlag && !b.destroyed && b.go.activeInHierarchy) Call(b, "OnEnable");
        }

        // After an activation change: wakes what came alive, stops what went dark.
        internal static void Changed(List<Transform> before, Transform top)
        {
            if (!top.gameObject.inScene || building) return;
            foreach (Transform t in top.Walk().ToList())
            {
                bool was = before.Contains(t), now = t.gameObject.activeInHierarchy;
                if (now && !was) foreach (Component c in t.gameObject.components.ToList()) Wake(c);
                if (was && !now)
                    foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                    { b.StopAllCoroutines(); if (b.enabledFlag) Call(b, "OnDisable"); }
            }
        }

        internal static void Kill(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                foreach (Transform t in g.transform.Walk().Reverse().ToList())
                {
                    foreach (Component c in t.gameObject.components)
                    {
                        if (c is MonoBehaviour b) { b.StopAllCoroutines(); b.CancelInvoke(); if (b.awoken) Call(b, "OnDestroy"); }
                        c.destroyed = true;
                    }
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                g.transform.parent?.children.Remove(g.transform);
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour b) { b.StopAllCoroutines(); b.CancelInvoke(); }
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else o.destroyed = true;
        }
    }

    public static class Host
    {
        static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static string pendingClick;
        internal static int pendingSlideIndex = -1;
        internal static float pendingSlideValue;
        static List<string> lastScreen = new List<string>();
        public static List<string> Log { get; } = new List<string>();

        public static void Reset()
        {
            foreach (GameObject g in World.objects.ToList()) World.Kill(g);
            World.objects.Clear(); World.doomed.Clear(); World.screen.Clear(); lastScreen.Clear(); Log.Clear();
            Time.time = 0; Time.frameCount = 0;
            Input.held.Clear(); Input.down.Clear(); Input.up.Clear(); Input.toPress.Clear(); Input.toRelease.Clear(); Input.axes.Clear();
            Input.mousePosition = Vector3.zero;
            Application.pendingLevel = -1; Application.loadedLevel = 0;
            pendingClick = null; pendingSlideIndex = -1;
            AudioListener.volume = 1;
            PlayerPrefs.Reload();
            Network.SetClients(0);
            Physics.Reset();
        }

        public static void AddScene(int n, Action build) => scenes[n] = build;

        public static void Load(int n)
        {
            Application.pendingLevel = -1;
            foreach (GameObject g in World.objects.Where(g => g.transform.parent == null && !g.keep && !g.asset).ToList()) World.Kill(g);
            var before = new HashSet<GameObject>(World.objects);
            World.building = true;
            try { scenes[n](); } finally { World.building = false; }
            Application.loadedLevel = n;
            foreach (GameObject g in World.objects.Where(g => !before.Contains(g) && g.activeInHierarchy && g.inScene).ToList())
                foreach (Component c in g.components.ToList()) World.Wake(c);
            foreach (MonoBehaviour b in World.Behaviours()) if (!b.destroyed) World.Call(b, "OnLevelWasLoaded", n, true);
        }

        public static GameObject Prefab(string name, Transform parent = null)
        {
            var g = new GameObject(name) { asset = parent == null };
            if (parent != null) g.transform.parent = parent;
            return g;
        }

        static void Each(List<MonoBehaviour> list, Action<MonoBehaviour> act)
        {
            foreach (MonoBehaviour b in list) if (!b.destroyed && b.enabledFlag && b.go.activeInHierarchy) act(b);
        }

        /// <summary>
        /// Each call is one frame with exactly one FixedUpdate and one OnGUI pass per enabled
        /// behaviour, while Unity may run FixedUpdate zero or several times a frame and calls OnGUI
        /// once per GUI event, often several times a frame.
        /// </summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.time = Time.frameCount * 0.02f;
            Input.NextFrame();
            World.screen.Clear();
            var list = World.Behaviours().Where(b => b.enabledFlag).ToList();
            Each(list, b => { if (!b.started) { b.started = true; World.Call(b, "Start"); } });
            Each(list, b => World.Call(b, "FixedUpdate"));
            Physics.Step();
            Each(list, b => World.Call(b, "Update"));
            foreach (MonoBehaviour b in World.Behaviours())
            {
                foreach (Coroutine c in b.routines.ToList())
                {
                    if (b.destroyed || !b.go.activeInHierarchy) break;
                    if (c.done) b.routines.Remove(c);
                    else if (c.resumedFrame < Time.frameCount && c.waiting()) { c.Step(); if (c.done) b.routines.Remove(c); }
                }
                for (int i = 0; i < b.invokes.Count && !b.destroyed && b.go.activeInHierarchy; i++)
                {
                    var inv = b.invokes[i];
                    if (inv.at > Time.time + 1e-4f) continue;
                    b.invokes[i] = (inv.name, inv.rate > 0 ? inv.at + inv.rate : Time.time + 0.02f, inv.rate);
                    World.Call(b, inv.name);
                }
            }
            Each(list, b => World.Call(b, "LateUpdate"));
            GUI.BeginPass();
            Each(list, b => World.Call(b, "OnGUI"));
            pendingClick = null; pendingSlideIndex = -1;
            foreach (Object o in World.doomed.Where(o => o.destroyAt <= Time.time + 1e-4f).ToList()) { World.doomed.Remove(o); World.Kill(o); }
            lastScreen = World.screen.ToList();
            lastScreen.AddRange(World.Active().SelectMany(g => g.components.OfType<GUIText>()).Where(t => t.enabled).Select(t => "Text: " + t.text));
            if (Application.pendingLevel >= 0) Load(Application.pendingLevel);
        }

        public static List<string> ScreenText() => lastScreen.ToList();

        public static void Run(TextReader commands)
        {
            for (string line; (line = commands.ReadLine()) != null;)
            {
                string[] w = line.Trim().Split(' ', 2);
                string arg = w.Length > 1 ? w[1].Trim() : "";
                float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
                switch (w[0])
                {
                    case "frames": for (int i = int.Parse(arg); i > 0; i--) Frame(); break;
                    case "wait": for (int i = (int)Math.Round(F(arg) / 0.02f); i > 0; i--) Frame(); break;
                    case "key": Input.toPress.Add(arg); Frame(); Input.toRelease.Add(arg); break;
                    case "hold": Input.toPress.Add(arg); break;
                    case "release": Input.toRelease.Add(arg); break;
                    case "mouse": { var p = arg.Split(' '); Input.mousePosition = new Vector3(F(p[0]), F(p[1]), 0); break; }
                    case "axis": { int i = arg.LastIndexOf(' '); Input.axes[arg.Substring(0, i)] = F(arg.Substring(i + 1)); break; }
                    case "click": pendingClick = arg; Frame(); break;
                    case "slide": { var p = arg.Split(' '); pendingSlideIndex = int.Parse(p[0]); pendingSlideValue = F(p[1]); Frame(); break; }
                    case "screen": foreach (string s in ScreenText()) Console.WriteLine(s); break;
                    case "clients": Network.SetClients(int.Parse(arg)); break;
                    case "load": Load(int.Parse(arg)); break;
                    case "": case "#": break;
                    default: Console.WriteLine("unknown command: " + line); break;
                }
            }
        }
    }
}
