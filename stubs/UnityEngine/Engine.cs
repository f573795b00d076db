// Stand-in for the game engine (Unity can't be had here): the build's scene list, scene loading,
// the frame loop with its clock, and the engine services the game's scripts call.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

    /// <summary>
    /// The engine's own part. A scene's index in Scenes is its build index; a load happens at the
    /// end of the frame, as in the engine.
    /// </summary>
    public static class Engine {

        public const float Step = 1f / 30;

        public static (string name, System.Action build)[] Scenes;

        public static readonly List<GameObject> Objects = new List<GameObject>();

        public static bool QuitCalled;

        // Whether the last frame ended in loading a scene, whose scripts start on the next frame.
        public static bool Loaded;

        internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();

        internal static readonly List<GameObject> destroying = new List<GameObject>();

        internal static KeyCode? pressed;

        static KeyCode? nextKey;

        static int pending = -1;

        static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>(), started = new HashSet<MonoBehaviour>();

        public static void Load(int index)
        {
            pending = index;
        }

        public static void Load(string scene)
        {
            pending = System.Array.FindIndex(Scenes, s => s.name == scene);
        }

        /// <summary>
        /// The key is down for the next frame only.
        /// </summary>
        public static void Press(KeyCode key)
        {
            nextKey = key;
        }

        /// <summary>
        /// The behaviours of the objects that are active in the scene, in the scene's order.
        /// </summary>
        public static List<MonoBehaviour> Behaviours => Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += Step)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            pressed = nextKey;
            nextKey = null;
            List<MonoBehaviour> live = Behaviours;
            foreach (MonoBehaviour behaviour in live.Where(b => awoken.Add(b))) { Send(behaviour, "Awake"); }
            foreach (MonoBehaviour behaviour in live.Where(b => b.enabled && started.Add(b))) { Send(behaviour, "Start"); }
            foreach (MonoBehaviour behaviour in live.Where(b => b.enabled && b.gameObject.activeInHierarchy)) { Send(behaviour, "Update"); }
            Gizmos.Lines.Clear();
            Gizmos.Spheres.Clear();
            foreach (MonoBehaviour behaviour in live) { Send(behaviour, "OnDrawGizmos"); }
            foreach (var call in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(call);
                if (call.target != null) { Send(call.target, call.method); }
            }
            foreach (GameObject obj in destroying)
            {
                obj.transform.parent = null;
                Drop(obj);
            }
            destroying.Clear();
            Loaded = pending >= 0;
            if (Loaded) { Build(); }
        }

        /// <summary>
        /// Loads the scene at once, as the engine does with its first scene.
        /// </summary>
        public static void Open(string scene)
        {
            Load(scene);
            Build();
        }

        // Every object of the old scene is dropped with its pending Invokes, then the new scene is built.
        static void Build()
        {
            Objects.ForEach(o => o.destroyed = true);
            Objects.Clear();
            invokes.Clear();
            awoken.Clear();
            started.Clear();
            Application.loadedLevel = pending;
            pending = -1;
            Scenes[Application.loadedLevel].build();
        }

        static void Drop(GameObject obj)
        {
            obj.destroyed = true;
            Objects.Remove(obj);
            foreach (Transform child in obj.transform) { Drop(child.gameObject); }
        }

        static void Send(MonoBehaviour behaviour, string message)
        {
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
        }
    }

    /// <summary>
    /// Game time stands still while timeScale is 0.
    /// </summary>
    public static class Time {

        public static float timeScale = 1;

        public static float time { get; internal set; }

        public static float deltaTime => Engine.Step * timeScale;
    }

    public static class Application {

        public static int loadedLevel { get; internal set; }

        public static void LoadLevel(int index)
        {
            Engine.Load(index);
        }

        public static void LoadLevel(string name)
        {
            Engine.Load(name);
        }

        public static void Quit()
        {
            Engine.QuitCalled = true;
        }
    }

    public enum KeyCode { Escape }

    public static class Input {

        public static bool GetKeyDown(KeyCode key) => Engine.pressed == key;
    }

    /// <summary>
    /// Kept in memory; DeleteAll gives a fresh install.
    /// </summary>
    public static class PlayerPrefs {

        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public static class RenderSettings {

        public static bool fog;

        public static Material skybox;

        public static Color fogColor;
    }

    public static class Random {

        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    /// <summary>
    /// Draws nothing, but keeps what it was asked to draw in the current frame.
    /// </summary>
    public static class Gizmos {

        public static Color color;

        public static readonly List<(Vector3 from, Vector3 to)> Lines = new List<(Vector3, Vector3)>();

        public static readonly List<Vector3> Spheres = new List<Vector3>();

        public static void DrawLine(Vector3 from, Vector3 to)
        {
            Lines.Add((from, to));
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
            Spheres.Add(center);
        }
    }
}

namespace UnityEngine.SceneManagement {

    public static class SceneManager {

        public static void LoadScene(string sceneName)
        {
            Engine.Load(sceneName);
        }
    }
}
