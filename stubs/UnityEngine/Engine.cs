// Stand-in for the Unity engine, not the engine: the loop that loads scenes and calls Awake, Start,
// Update, Invoke and coroutines on simulated time, and the services the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the stand-in, which the engine itself keeps hidden: play/ registers the scene
    /// builders and prefabs, runs frames and moves engine time on. Nothing sleeps.
    /// </summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly List<(float due, Action action)> pending = new List<(float, Action)>();
        public static List<GameObject> objects = new List<GameObject>();
        public static string scene;
        public static float time;
        public static bool quit;

        /// <summary>
        /// A prefab is in no scene: only its copies wake and update.
        /// </summary>
        public static void AddPrefab(string name, GameObject prefab)
        {
            prefabs[name] = prefab;
            Unlist(prefab.transform);
        }

        static void Unlist(Transform transform)
        {
            objects.Remove(transform.gameObject);
            for (int i = 0; i < transform.childCount; i++)
            {
                Unlist(transform.GetChild(i));
            }
        }

        /// <summary>
        /// Drops the current scene with its pending invokes and coroutines, builds the named one and
        /// wakes what is active in it.
        /// </summary>
        public static void Load(string name)
        {
            objects = new List<GameObject>();
            pending.Clear();
            scene = name;
            scenes[name]();
            foreach (GameObject gameObject in objects.ToArray())
            {
                Wake(gameObject);
            }
        }

        internal static void Wake(GameObject gameObject)
        {
            if (gameObject.activeInHierarchy)
            {
                foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToArray())
                {
                    behaviour.awoken = true;
                    behaviour.Call("Awake");
                }
            }
        }

        /// <summary>
        /// One frame: Start for what is new and active, then Update; a mouse button given here is down
        /// for this frame alone.
        /// </summary>
        public static void Frame(int mouseButton = -1)
        {
            Input.buttonDown = mouseButton;
            List<GameObject> frameObjects = objects;
            foreach (string message in new[] { "Start", "Update" })
            {
                foreach (GameObject gameObject in frameObjects.ToArray())
                {
                    if (objects != frameObjects || !gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    Wake(gameObject);
                    foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToArray())
                    {
                        if (message == "Update" || !behaviour.started)
                        {
                            behaviour.started = true;
                            behaviour.Call(message);
                        }
                    }
                }
            }
            Input.buttonDown = -1;
        }

        /// <summary>
        /// Lets engine time run to the next pending Invoke or coroutine step and runs it; false when
        /// nothing is pending.
        /// </summary>
        public static bool Wait()
        {
            if (pending.Count == 0)
            {
                return false;
            }
            var next = pending.OrderBy(p => p.due).First();
            pending.Remove(next);
            time = next.due;
            next.action();
            return true;
        }

        internal static void Schedule(float delay, Action action)
        {
            pending.Add((time + delay, action));
        }

        internal static void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Schedule((routine.Current as WaitForSeconds)?.seconds ?? 0, () => Step(routine));
            }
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

    public static class Application
    {
        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    public static class Input
    {
        internal static int buttonDown = -1;
        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButtonDown(int button)
        {
            return button == buttonDown;
        }
    }

    /// <summary>
    /// An orthographic camera 10 units high on a 1920 by 1080 screen.
    /// </summary>
    public class Camera : Behaviour
    {
        const float unitsPerPixel = 10f / 1080, width = 1920, height = 1080;

        public static Camera main => Engine.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            return new Vector3(transform.position.x + (point.x - width / 2) * unitsPerPixel, transform.position.y + (point.y - height / 2) * unitsPerPixel, transform.position.z + point.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            return new Vector3((point.x - transform.position.x) / unitsPerPixel + width / 2, (point.y - transform.position.y) / unitsPerPixel + height / 2, point.z - transform.position.z);
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// The enabled box collider of an active object whose box holds the point, else null.
        /// </summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            foreach (GameObject gameObject in Engine.objects.Where(o => o.activeInHierarchy))
            {
                BoxCollider2D box = gameObject.GetComponent<BoxCollider2D>();
                Vector3 center = gameObject.transform.position;
                if (box != null && box.enabled
                    && Math.Abs(point.x - center.x - box.offset.x) <= box.size.x / 2
                    && Math.Abs(point.y - center.y - box.offset.y) <= box.size.y / 2)
                {
                    return box;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Kept for the life of the process.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static int GetInt(string key)
        {
            return values.TryGetValue(key, out object value) ? (int)value : 0;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static string GetString(string key)
        {
            return values.TryGetValue(key, out object value) ? (string)value : "";
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>
        /// The upper bound is left out.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            return generator.Next(minInclusive, maxExclusive);
        }
    }

    /// <summary>
    /// A component type loads from the prefab that play/ registered under the name; any other asset
    /// from Resources/NAME.json beside the program, its fields by name, enums and clips by name.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter(), new ClipByName() } };

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(Component).IsAssignableFrom(typeof(T)))
            {
                return Engine.prefabs.TryGetValue(path, out GameObject prefab) ? prefab.GetComponent<T>() : null;
            }
            if (!assets.TryGetValue(path, out Object asset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                asset = File.Exists(file) ? JsonSerializer.Deserialize<T>(File.ReadAllText(file), options) : null;
                if (asset != null)
                {
                    asset.name = path;
                }
                assets[path] = asset;
            }
            return asset as T;
        }

        class ClipByName : JsonConverter<AudioClip>
        {
            public override AudioClip Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                return new AudioClip { name = reader.GetString() };
            }

            public override void Write(Utf8JsonWriter writer, AudioClip value, JsonSerializerOptions options)
            {
                writer.WriteStringValue(value.name);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.Load(sceneName);
        }
    }
}
