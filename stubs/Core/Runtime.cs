// Stand-in for Unity: time, input, screen, camera, application paths, PlayerPrefs, Resources,
// Debug and the attributes the scripts carry. The host sets input and screen each frame; the game
// only reads them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static double now;
        /// <summary>
        /// Keeps whatever value the last BeginFrame gave, also inside FixedUpdate, where Unity
        /// returns fixedDeltaTime instead.
        /// </summary>
        public static float deltaTime { get; private set; } = 0.02f;
        public static float time { get { return (float)now; } }
        public static double timeAsDouble { get { return now; } }
        internal static void BeginFrame(float dt) { deltaTime = dt; now += dt; }
        internal static void Reset() { now = 0; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
    }

    public enum KeyCode { A, D, S, W, Z, UpArrow, DownArrow }

    public static class Input
    {
        static readonly bool[] held = new bool[3], wasHeld = new bool[3];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static Vector3 pointer;

        /// <summary>Host: the pointer (mouse or touch) for the next frames.</summary>
        public static void SetPointer(bool down, Vector3 position) { held[0] = down; pointer = position; }
        /// <summary>Host: hold or release a key.</summary>
        public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }

        public static Vector3 mousePosition { get { return pointer; } }
        public static bool GetMouseButton(int b) { return held[b]; }
        public static bool GetMouseButtonDown(int b) { return held[b] && !wasHeld[b]; }
        public static bool GetMouseButtonUp(int b) { return !held[b] && wasHeld[b]; }
        public static bool GetKey(KeyCode k) { return keys.Contains(k); }
        // As in Unity, a held mouse button counts as a key.
        public static bool anyKey { get { return keys.Count > 0 || held[0] || held[1] || held[2]; } }

        internal static void EndFrame() { Array.Copy(held, wasHeld, held.Length); }
        internal static void Reset() { Array.Clear(held, 0, 3); Array.Clear(wasHeld, 0, 3); keys.Clear(); pointer = Vector3.zero; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go != null ? go.GetComponent<Camera>() : null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Always maps as an orthographic camera over the whole screen, without the camera's
            // rect or rotation. Unity maps through the camera's pixel rect and its full transform.
            float aspect = (float)Screen.width / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
                c.y + (p.y / Screen.height - 0.5f) * 2f * orthographicSize, c.z + p.z);
        }
    }

    public static class Application
    {
        public static string version { get; set; } = "";
        public static string streamingAssetsPath { get; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "save");
    }

    /// <summary>Kept in playerprefs.json under persistentDataPath; Save writes it.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
        static string File { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        internal static void Reload()
        {
            values = System.IO.File.Exists(File)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File))
                : new Dictionary<string, JsonElement>();
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void SetInt(string key, int value) { values[key] = JsonSerializer.SerializeToElement(value); }
        public static void SetString(string key, string value) { values[key] = JsonSerializer.SerializeToElement(value); }
        public static int GetInt(string key, int fallback = 0)
        {
            return values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : fallback;
        }
        public static string GetString(string key, string fallback = "")
        {
            return values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : fallback;
        }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values));
        }
    }

    public static class Resources
    {
        // The game ships no Resources assets here: a sprite's path loads a blank placeholder named by
        // it, as the scene's other missing art.
        public static T Load<T>(string path) where T : Object { return Sprite.Create(path) as T; }
    }

    public static class Handheld
    {
        public static void Vibrate() { Console.WriteLine("(the phone vibrates)"); }
    }

    public enum HideFlags { DontSave = 52 }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}
