// Plain stand-in for the Unity engine: only the members the game's scripts call.
// A live registry of GameObjects and their components; no rendering, no scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Searches every registered GameObject, inactive ones included, in creation order; Unity's
        /// FindObjectOfType skips inactive objects by default.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in GameObject.all)
            {
                T found = go.GetComponent<T>();
                if (found != null) return found;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs the coroutine through at once: each yield passes, nested coroutines run in place.
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
                if (routine.Current is IEnumerator inner) StartCoroutine(inner);
            }
        }
    }

    public class Camera : Behaviour
    {
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        List<Component> components = new List<Component>();
        public string name;
        public bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found) return found;
            }
            return default(T);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public static GameObject Find(string name)
        {
            return all.Find(go => go.activeSelf && go.name == name);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;
        public static Vector2 zero = new Vector2();

        /// <summary>
        /// Compares exactly in this stub, whereas Unity's Vector2 equality treats vectors within a
        /// tiny distance as equal.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
    }

    public static class Mathf
    {
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static int Max(int a, int b) { return Math.Max(a, b); }
        public static int Min(int a, int b) { return Math.Min(a, b); }
        /// <summary>
        /// Math.Clamp throws when min exceeds max, while Unity's Mathf.Clamp returns a value
        /// without throwing.
        /// </summary>
        public static int Clamp(int value, int min, int max) { return Math.Clamp(value, min, max); }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static int sleepTimeout;

        /// <summary>
        /// The new size takes effect at once here and fullscreen is ignored; Unity applies a
        /// resolution change when the current frame ends.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string dataPath = AppContext.BaseDirectory.TrimEnd('/');
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-persistent");
        public static bool isPlaying = true;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate = -1;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int def = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : def; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string def = "") { return values.TryGetValue(key, out object v) && v is string s ? s : def; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public static class Caching
    {
        public static bool CleanCache() { return true; }
    }

    public static class QualitySettings
    {
        static int level;

        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int value) { level = value; }
    }

    public static class Shader
    {
        public static int globalMaximumLOD;
    }

    public static class SystemInfo
    {
        // The machine's memory in MB, as a device reports it.
        public static int systemMemorySize = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
    }
}
