// Stand-in for the Unity engine's player loop (not Unity itself): the scene's objects and frames in game
// time at a fixed step of Time.fixedDeltaTime, run as fast as the machine goes. Each frame: Start of new
// scripts, FixedUpdate, Update, due Invokes, coroutines, and the destruction asked for during the frame.
// The start program builds the scene, calls Load and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool loaded;
        internal static int frame;
        internal static double now => frame * 0.02;
        /// <summary>Set by Application.Quit.</summary>
        public static bool quit;

        /// <summary>An empty world, before a scene is built.</summary>
        public static void Reset()
        {
            scene.Clear();
            doomed.Clear();
            invokes.Clear();
            routines.Clear();
            loaded = quit = AudioListener.pause = false;
            frame = 0;
            Input.held.Clear();
        }

        /// <summary>An object outside the scene, to be instantiated.</summary>
        public static GameObject Prefab(string name) => new GameObject(name, false);

        /// <summary>Wakes the scripts of every active object, as a scene load does.</summary>
        public static void Load()
        {
            loaded = true;
            foreach (GameObject g in scene.ToList()) Awaken(g);
        }

        internal static void Awaken(GameObject g)
        {
            if (!loaded || !g.inScene || !g.activeInHierarchy) return;
            foreach (MonoBehaviour script in g.components.OfType<MonoBehaviour>().Where(s => !s.awoken).ToList())
            {
                script.awoken = true;
                Call(script, "Awake");
            }
        }

        internal static IEnumerable<GameObject> Live() => scene.Where(g => !g.destroyed && g.activeInHierarchy);

        static List<MonoBehaviour> Running() => Live().SelectMany(g => g.components.OfType<MonoBehaviour>())
            .Where(s => s.enabled && s.awoken && !s.destroyed).ToList();

        public static void Frame()
        {
            frame++;
            foreach (MonoBehaviour script in Running().Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            // Runs one FixedUpdate each frame; Unity runs zero, one or several per frame to keep
            // pace with real time.
            foreach (MonoBehaviour script in Running().Where(s => s.started)) Call(script, "FixedUpdate");
            Resume(r => r.wait is WaitForFixedUpdate);
            foreach (MonoBehaviour script in Running().Where(s => s.started)) Call(script, "Update");
            foreach (Invocation invocation in invokes.ToList())
            {
                if (!invokes.Contains(invocation) || invocation.due > now + 1e-6) continue;
                if (invocation.owner == null || invocation.rate < 0) invokes.Remove(invocation);
                else invocation.due += invocation.rate;
                if (invocation.owner != null) Call(invocation.owner, invocation.method);
            }
            Resume(r => r.wait is null ? r.frame < frame : r.wait is WaitForSeconds && r.until <= now + 1e-6);
            Resume(r => r.wait is WaitForEndOfFrame);
            while (doomed.Count > 0)
            {
                Object o = doomed[0];
                doomed.RemoveAt(0);
                if (o is GameObject g) Bury(g);
                else if (!o.destroyed) End((Component)o);
            }
        }

        static void Bury(GameObject g)
        {
            if (g.destroyed) return;
            g.components.ToList().ForEach(End);
            g.destroyed = true;
            scene.Remove(g);
            g.transform.children.ToList().ForEach(c => Bury(c.gameObject));
        }

        static void End(Component c)
        {
            if (c is MonoBehaviour script && script.awoken) Call(script, "OnDestroy");
            c.gameObject.components.Remove(c);
            c.destroyed = true;
        }

        /// <summary>Calls a script's method of that name with no parameters, private ones too, if it has one.</summary>
        internal static object Call(MonoBehaviour script, string name)
        {
            if (!methods.TryGetValue((script.GetType(), name), out MethodInfo method))
                methods[(script.GetType(), name)] = method = script.GetType().GetMethod(name,
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
            // An exception from a script propagates out of Frame here; Unity logs it and goes on
            // with the other scripts.
            return method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal class Invocation
        {
            public readonly MonoBehaviour owner;
            public readonly string method;
            public readonly float rate;
            public double due;

            public Invocation(MonoBehaviour owner, string method, float time, float rate)
            {
                this.owner = owner;
                this.method = method;
                this.rate = rate;
                due = now + time;
            }
        }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public object wait;
            public double until;
            public int frame;
        }

        internal static void Run(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine r)
        {
            if (r.owner == null || !r.steps.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.wait = r.steps.Current;
            r.frame = frame;
            if (r.wait is WaitForSeconds w) r.until = now + w.seconds;
        }

        static void Resume(Func<Routine, bool> ready)
        {
            foreach (Routine r in routines.ToList())
                if (routines.Contains(r) && ready(r)) Step(r);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForFixedUpdate { }

    public class WaitForEndOfFrame { }

    public static class Time
    {
        /// <summary>
        /// A constant here, and deltaTime always equals it; in Unity fixedDeltaTime is settable,
        /// 0.02 by default, and deltaTime is the measured length of the last frame.
        /// </summary>
        public const float fixedDeltaTime = 0.02f;
        public static float deltaTime => fixedDeltaTime;
        public static float time => (float)Host.now;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        /// <summary>Set by the start program: the keys held this frame, and where the finger is on the screen.</summary>
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) => held.Contains(key);
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("open " + url);

        public static void Quit()
        {
            Console.WriteLine("app quits");
            // Only sets the flag, on which the start program stops; Unity ends the player and
            // ignores the call in the editor.
            Host.quit = true;
        }
    }

    /// <summary>Kept in the file at FilePath, one key and value a line, written at each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static string path;

        public static string FilePath
        {
            get => path;
            set
            {
                path = value;
                values = File.Exists(value) ? File.ReadAllLines(value).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
                    : new Dictionary<string, string>();
            }
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0;
        public static string GetString(string key) => values.TryGetValue(key, out string v) ? v : "";
        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        /// <summary>
        /// Rewrites the whole file at each set; Unity keeps changes in memory until
        /// PlayerPrefs.Save is called or the application quits.
        /// </summary>
        public static void SetString(string key, string value)
        {
            values[key] = value;
            File.WriteAllLines(path, values.Select(p => p.Key + "\t" + p.Value));
        }
    }
}
