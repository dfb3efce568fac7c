// Part of the headless stand-in of the Unity engine: time, screen, application, log, prefs, resources, input, physics, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Fixed at one thirtieth of a second, unlike Unity, which measures each frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 30f; } }
        /// <summary>
        /// Counts frames at 30 a second, unlike Unity, which measures elapsed time.
        /// </summary>
        public static float time { get { return (float)(Engine.frameCount / 30.0); } }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 800 by 480 here, while Unity reports the real display size.
        /// </summary>
        public static int width { get; internal set; } = 800;
        public static int height { get; internal set; } = 480;
    }

    public static class Application
    {
        internal static bool quitRequested;
        internal static string pendingLevel;
        public static int targetFrameRate = -1;
        public static string loadedLevelName { get; internal set; } = "";
        /// <summary>
        /// Only records the name, unlike Unity, which loads the level.
        /// </summary>
        public static void LoadLevel(string name) { pendingLevel = name; }
        public static void Quit() { quitRequested = true; }
        /// <summary>
        /// Prints the address instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Debug.Print("OpenURL: " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Print(message == null ? "Null" : message.ToString()); }
        internal static void Print(string line) { Console.WriteLine(line); EngineHost.Log.Add(line); }
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        static Store store = new Store();

        internal static void Clear() { store = new Store(); }
        internal static void LoadFile(string path)
        {
            if (path != null && File.Exists(path)) store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) ?? new Store();
        }

        public static int GetInt(string key, int defaultValue = 0) { int v; return store.ints.TryGetValue(key, out v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { float v; return store.floats.TryGetValue(key, out v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { string v; return store.strings.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { DeleteKey(key); store.ints[key] = value; }
        public static void SetFloat(string key, float value) { DeleteKey(key); store.floats[key] = value; }
        public static void SetString(string key, string value) { DeleteKey(key); store.strings[key] = value; }
        public static bool HasKey(string key) { return store.ints.ContainsKey(key) || store.floats.ContainsKey(key) || store.strings.ContainsKey(key); }
        public static void DeleteKey(string key) { store.ints.Remove(key); store.floats.Remove(key); store.strings.Remove(key); }
        public static void DeleteAll() { Clear(); }
        public static void Save()
        {
            string path = EngineHost.PrefsFile;
            if (path != null) File.WriteAllText(path, JsonSerializer.Serialize(store, new JsonSerializerOptions { WriteIndented = true }));
        }
    }

    public static class Resources
    {
        internal static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();

        static Object As(Object asset, Type type)
        {
            if (asset == null || type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type))
                foreach (Component c in go.components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            foreach (KeyValuePair<string, Object> a in assets)
            {
                if (a.Key != path) continue;
                Object found = As(a.Value, systemTypeInstance);
                if (found != null) return found;
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string prefix = path.TrimEnd('/') + "/";
            List<T> list = new List<T>();
            foreach (KeyValuePair<string, Object> a in assets)
            {
                if (!a.Key.StartsWith(prefix)) continue;
                T found = As(a.Value, typeof(T)) as T;
                if (found != null) list.Add(found);
            }
            return list.ToArray();
        }
    }

    public static class Input
    {
        internal static bool held, down, up, pendingDown, pendingUp;
        internal static Collider pointed;
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static Vector3 mouse;

        internal static void Point(Vector3 pos, Collider target) { mouse = pos; pointed = target; }
        internal static void BeginFrame()
        {
            if (pendingDown) { down = true; held = true; }
            if (pendingUp) { up = true; held = false; }
            pendingDown = pendingUp = false;
            keys.Clear();
            keys.UnionWith(pendingKeys);
            pendingKeys.Clear();
        }
        internal static void EndFrame() { down = up = false; keys.Clear(); }
        internal static void Clear()
        {
            held = down = up = pendingDown = pendingUp = false;
            pointed = null;
            mouse = Vector3.zero;
            keys.Clear();
            pendingKeys.Clear();
        }

        public static Vector3 mousePosition { get { return mouse; } }
        /// <summary>
        /// Only button 0 is reported; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// Touches never occur and GetAxis gives 0, unlike Unity; GetTouch returns an empty touch
        /// where Unity throws on a bad index.
        /// </summary>
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static Touch GetTouch(int index) { return new Touch(); }
        public static float GetAxis(string axisName) { return 0f; }
    }

    public static class Physics
    {
        /// <summary>
        /// Ignores ray and distance: it hits the enabled, active collider last pointed at and gives
        /// its position as the point, unlike Unity's test against geometry.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            Collider c = Input.pointed;
            if (c != null && c.enabled && c.gameObject.activeInHierarchy)
            {
                hitInfo = new RaycastHit { collider = c, point = c.transform.position };
                return true;
            }
            hitInfo = default(RaycastHit);
            return false;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal long lastStepFrame;
        internal double waitUntil = -1;
        internal Coroutine waitFor;
        internal bool Ended { get { return done || owner.destroyed; } }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
