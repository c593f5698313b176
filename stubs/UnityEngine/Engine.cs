// Stand-in for the Unity engine (UnityEngine): the host's part (Engine: scenes, prefabs, frames,
// keys, microphone input) and the engine's static services the game's scripts call: Time, Input,
// Application, Debug, PlayerPrefs, Resources and WaitForSeconds. Not Unity's code.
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
        // Each frame is 0.02 s of game time, scaled by Time.timeScale.
        public const float frameTime = 0.02f;
        // Application.Quit was called.
        public static bool quit;
        // No microphone, or no permission to use it: Microphone.Start records nothing.
        public static bool noMic;
        // The tween library's step, after the coroutines and Invokes of each frame.
        public static event Action onFrame;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        internal static double realTime;
        internal static int loadedLevel;
        internal static int? nextLevel;
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<(MonoBehaviour owner, string name, float due)> invokes =
            new List<(MonoBehaviour, string, float)>();
        private static double scaledTime;
        private static int frame;
        private static int building;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float due;
            public int frame;
        }

        // Scenes in build order: the first is index 0.
        public static void AddScene(string name, Action build)
        {
            scenes.Add((name, build));
        }

        public static void AddPrefab(string name, Func<GameObject> build)
        {
            prefabs[name] = build;
        }

        // Destroys every object and builds the scene; Awake runs once its builder has set the fields,
        // then Start, before any input reaches the new objects.
        public static void LoadScene(int index)
        {
            // OnDestroy for the scripts of the objects that have been active.
            foreach (MonoBehaviour b in objects.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.awoken)) Send(b, "OnDestroy");
            foreach (GameObject o in objects) o.destroyed = true;
            objects.Clear();
            routines.Clear();
            invokes.Clear();
            loadedLevel = index;
            Build(() => { scenes[index].build(); return null; });
            Call(null);
        }

        // Input.GetKeyDown(key) is true during the next frame.
        public static void PressKey(KeyCode key)
        {
            keys.Add(key);
        }

        // The microphone hears these samples from now on, silence after them.
        public static void HearMic(float[] samples, int frequency)
        {
            Microphone.Hear(samples, frequency);
        }

        // PlayerPrefs are read from the file now and written to it as they change.
        public static void UsePrefs(string file)
        {
            PlayerPrefs.file = file;
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] kv = line.Split('=');
                if (kv.Length == 2) PlayerPrefs.values[kv[0]] = int.Parse(kv[1]);
            }
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / frameTime); i > 0 && !quit; i--) Frame();
        }

        public static void Frame()
        {
            frame++;
            realTime += frameTime;
            scaledTime += frameTime * Time.timeScale;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time = (float)scaledTime;
            Microphone.Record();
            foreach (AudioSource source in All<AudioSource>()) source.Advance(frameTime);
            if (Time.timeScale > 0)
            {
                Call("FixedUpdate");
                Physics2D.Step(Time.deltaTime);
            }
            Call("Update");
            foreach (Routine r in routines.ToArray())
            {
                if (!r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.due < 0 ? r.frame < frame : Time.time >= r.due) Step(r);
            }
            foreach (var call in invokes.ToArray())
            {
                if (call.due > Time.time) continue;
                invokes.Remove(call);
                if (call.owner.gameObject.activeInHierarchy) Send(call.owner, call.name);
            }
            onFrame?.Invoke();
            keys.Clear();
            if (nextLevel != null)
            {
                int level = nextLevel.Value;
                nextLevel = null;
                LoadScene(level);
            }
        }

        // Forgets every object, scene, prefab, pref and input, for a new run in the same process.
        public static void Reset()
        {
            objects.Clear();
            scenes.Clear();
            prefabs.Clear();
            routines.Clear();
            invokes.Clear();
            keys.Clear();
            PlayerPrefs.values.Clear();
            PlayerPrefs.file = null;
            Microphone.End(null);
            Microphone.Hear(new float[0], 1);
            Physics2D.gravity = new Vector2(0, -9.81f);
            Time.timeScale = 1;
            Time.time = Time.deltaTime = 0;
            realTime = scaledTime = 0;
            nextLevel = null;
            quit = noMic = false;
        }

        internal static GameObject Build(Func<GameObject> build)
        {
            building++;
            GameObject o = build();
            building--;
            Wake();
            return o;
        }

        // Awake for each script of an active object, once, unless a builder is still setting fields.
        internal static void Wake()
        {
            if (building > 0) return;
            foreach (MonoBehaviour b in All<MonoBehaviour>())
            {
                if (b.awoken) continue;
                b.awoken = true;
                Send(b, "Awake");
            }
        }

        internal static void Destroy(GameObject o)
        {
            o.destroyed = true;
            objects.Remove(o);
            o.transform.parent?.children.Remove(o.transform);
            foreach (Transform child in o.transform.children.ToArray()) Destroy(child.gameObject);
        }

        // The components of type T on active objects.
        internal static List<T> All<T>()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToList();
        }

        // Start comes just before the first FixedUpdate or Update of an enabled script; with no method,
        // only the Starts due run.
        private static void Call(string method)
        {
            foreach (MonoBehaviour b in All<MonoBehaviour>())
            {
                if (!b.isActiveAndEnabled || !b.awoken) continue;
                if (!b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                    if (!b.isActiveAndEnabled) continue;
                }
                if (method != null) Send(b, method);
            }
        }

        // Calls a method by name, private ones too; false when the component has none.
        internal static bool Send(Component c, string method, object value = null)
        {
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
            return true;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Step(new Routine { owner = owner, steps = steps });
        }

        // `yield return null` waits a frame, a WaitForSeconds its seconds of scaled time.
        private static void Step(Routine r)
        {
            routines.Remove(r);
            if (!r.steps.MoveNext()) return;
            WaitForSeconds wait = r.steps.Current as WaitForSeconds;
            r.due = wait == null ? -1 : Time.time + wait.seconds;
            r.frame = frame;
            routines.Add(r);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add((owner, method, Time.time + delay));
        }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keys.Contains(key);
        }
    }

    public static class Application
    {
        public static int loadedLevel => Engine.loadedLevel;

        // The scene loads at the end of the frame.
        public static void LoadLevel(int index)
        {
            Engine.nextLevel = index;
        }

        public static void LoadLevel(string name)
        {
            LoadLevel(Engine.scenes.FindIndex(s => s.name == name));
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.quit = true;
        }

        // Prints the address and opens nothing.
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    // Kept for the run; written to the host's prefs file, if it named one, as values change.
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        internal static string file;

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return values.TryGetValue(key, out int v) ? v : 0;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            if (file != null) File.WriteAllLines(file, values.Select(kv => kv.Key + "=" + kv.Value));
        }
    }

    public static class Resources
    {
        // A prefab the host registered, or null.
        public static Object Load(string path)
        {
            return Engine.prefabs.TryGetValue(path, out Func<GameObject> build) ? new Prefab { name = path, build = build } : null;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
