// Stand-in for the Unity engine, which can't be had here: the frame loop on a simulated clock, for a
// host to load scenes, press keys and run frames; and the engine's static services that the game's
// scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The fixed time step, in seconds.</summary>
        public const float step = 1 / 64f;
        public static float time;
        static int frame;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroying = new List<Object>();
        internal static List<Routine> routines = new List<Routine>();
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        internal static HashSet<string> keys = new HashSet<string>();
        internal static string loading;
        internal static Scene scene;
        /// <summary>Host: what the speakers played and the particles shown, and the Debug.Log lines.</summary>
        public static List<string> played = new List<string>(), logged = new List<string>();
        public static bool quit;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public string method;
            public float due, rate;
        }

        /// <summary>Host: forgets every object and starts the clock and the random numbers anew.</summary>
        public static void Reset()
        {
            objects.Clear(); destroying.Clear(); routines.Clear(); started.Clear(); touching.Clear();
            keys.Clear(); played.Clear(); logged.Clear();
            time = frame = 0;
            quit = false;
            loading = null;
            scene = default;
            SceneManager.sceneLoaded = null;
            Random.source = new System.Random(1);
        }

        /// <summary>Host: runs one frame with these keys pressed in it.</summary>
        public static void Frame(params string[] pressed)
        {
            time = ++frame * step;
            keys.UnionWith(pressed);
            if (loading != null) Load();
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
                if (b.enabled && b.gameObject.activeInHierarchy && started.Add(b)) Call(b, "Start");
            Touch();
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
                if (b.enabled && b.gameObject.activeInHierarchy && started.Contains(b)) Call(b, "Update");
            foreach (Routine r in routines.ToList())
            {
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (time < r.due) continue;
                else if (r.method == null) { routines.Remove(r); Advance(r); }
                else
                {
                    Call(r.owner, r.method);
                    if (r.rate > 0) r.due += r.rate; else routines.Remove(r);
                }
            }
            foreach (Object o in destroying.ToList()) Remove(o as GameObject ?? ((Component)o).gameObject);
            destroying.Clear();
            keys.Clear();
        }

        // Runs a coroutine up to its next wait; `null` waits one frame.
        internal static void Advance(Routine r)
        {
            if (!r.steps.MoveNext()) return;
            r.due = time + (r.steps.Current is WaitForSeconds w ? w.seconds : step / 2);
            routines.Add(r);
        }

        static void Call(MonoBehaviour b, string method, params object[] args)
        {
            try
            {
                b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        // Two enabled box colliders on active objects that begin to overlap meet.
        static void Touch()
        {
            var boxes = Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    Vector3 d = a.transform.position + a.offset - (b.transform.position + b.offset);
                    if (Math.Abs(d.x) >= (a.size.x + b.size.x) / 2 || Math.Abs(d.y) >= (a.size.y + b.size.y) / 2) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(m, "OnTriggerEnter2D", b);
                    foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(m, "OnTriggerEnter2D", a);
                }
            touching = now;
        }

        static void Load()
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.kept).ToList()) Remove(g);
            scene = new Scene { name = loading, buildIndex = Array.IndexOf(SceneManager.scenesInBuild, loading) };
            loading = null;
            SceneManager.sceneLoaded?.Invoke(scene);
        }

        static void Remove(GameObject g)
        {
            foreach (GameObject o in g.Tree().ToList())
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
                objects.Remove(o);
            }
            g.transform.parent = null;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>The clock is simulated, so real time and game time are one.</summary>
    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float time) : base(time) { }
    }

    public static class Time
    {
        public static float deltaTime => Engine.step;
        public static float realtimeSinceStartup => Engine.time;
    }

    public static class Input
    {
        public static bool GetKeyDown(string name) => Engine.keys.Contains(name);
        public static bool anyKeyDown => Engine.keys.Count > 0;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.logged.Add(message?.ToString());
    }

    public static class Application
    {
        static string dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");

        /// <summary>GAME_DATA_PATH, or a folder that a test sets.</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set => dataPath = value;
        }

        public static void Quit() => Engine.quit = true;
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions fields = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), fields);

        // Public fields only, on an object made without its constructor.
        public static T FromJson<T>(string json)
        {
            try
            {
                var obj = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
                using JsonDocument doc = JsonDocument.Parse(json);
                foreach (FieldInfo f in typeof(T).GetFields())
                    if (doc.RootElement.TryGetProperty(f.Name, out JsonElement value))
                        f.SetValue(obj, value.Deserialize(f.FieldType));
                return obj;
            }
            catch (Exception e) when (e is JsonException || e is InvalidOperationException)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }
    }

    public static class Resources
    {
        /// <summary>A placeholder named after a file in the Resources folder beside the game, or null.</summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            return Directory.Exists(folder) && Directory.EnumerateFiles(folder, path + ".*").Any() ? new T { name = path } : null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>Host: the scenes in build order; a scene's build index is its place here.</summary>
        public static string[] scenesInBuild = new string[0];
        /// <summary>Host: builds the objects of the scene just loaded.</summary>
        public static Action<Scene> sceneLoaded;

        // Takes effect at the start of the next frame.
        public static void LoadScene(string sceneName) => Engine.loading = sceneName;

        public static Scene GetActiveScene() => Engine.scene;
    }
}
