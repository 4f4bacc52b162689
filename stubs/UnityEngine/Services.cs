// Stand-in for the engine's services (UnityEngine): time, input, application, player prefs, logging
// and the camera.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float timeScale = 1f;
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }

        internal static void Advance(float step)
        {
            deltaTime = step * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
            // realtimeSinceStartup grows by the unscaled step handed to Advance, not by wall-clock
            // time as in Unity.
            realtimeSinceStartup += step;
        }

        internal static void Reset()
        {
            deltaTime = time = realtimeSinceStartup = timeSinceLevelLoad = 0;
            timeScale = 1f;
        }
    }

    public enum KeyCode
    {
        None, Escape, Space, Return, Tab, UpArrow, DownArrow, RightArrow, LeftArrow,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9
    }

    /// <summary>Input for one frame, set by the host before Engine.Frame and cleared after it.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static bool mouseDown;
        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// This gives the same answer as GetKeyDown: true only in the frame a key was pressed. In
        /// Unity, GetKey stays true every frame the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

        public static void PressKey(KeyCode key) { keys.Add(key); }

        public static void Click(Vector3 screenPosition)
        {
            mousePosition = screenPosition;
            mouseDown = true;
        }

        internal static void Clear()
        {
            keys.Clear();
            mouseDown = false;
        }
    }

    public static class Application
    {
        public static bool isEditor;
        public static int loadedLevel { get; internal set; } = -1;

        public static void LoadLevel(string name) { Engine.RequestLoad(name); }
        public static void LoadLevel(int index) { Engine.RequestLoad(Engine.SceneName(index)); }
        /// <summary>
        /// Returns nothing and makes the same request as LoadLevel, while Unity's LoadLevelAsync
        /// returns an AsyncOperation for tracking the load.
        /// </summary>
        public static void LoadLevelAsync(string name) { Engine.RequestLoad(name); }
    }

    /// <summary>
    /// Kept in a file: the path in PLAYERPREFS_FILE, or game.prefs in the working directory. Read at
    /// first use, written by Save and when the program ends.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static bool hooked;

        public static string Path
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "game.prefs"; }
        }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(Path))
                    {
                        foreach (string line in File.ReadAllLines(Path))
                        {
                            int eq = line.LastIndexOf('=');
                            if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
                        }
                    }
                    if (!hooked) AppDomain.CurrentDomain.ProcessExit += (s, e) => Save();
                    hooked = true;
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            if (values != null) File.WriteAllLines(Path, values.Select(p => p.Key + "=" + p.Value));
        }

        /// <summary>Forgets what was read, so the next use reads the file again.</summary>
        public static void Reload() { values = null; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
    }

    /// <summary>An orthographic camera looking along z; a screen of pixelWidth x pixelHeight.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 20f;
        public int pixelWidth = 800, pixelHeight = 600;

        public static Camera main
        {
            get { return (Camera)Engine.FindAll(typeof(Camera)).FirstOrDefault(c => c.tag == "MainCamera"); }
        }

        float UnitsPerPixel { get { return 2 * orthographicSize / pixelHeight; } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 world = transform.position + new Vector3(position.x - pixelWidth / 2f, position.y - pixelHeight / 2f, 0) * UnitsPerPixel;
            return new Ray(world, Vector3.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = (position - transform.position) / UnitsPerPixel;
            // z is always 0 here, while Unity puts the point's depth from the camera, in world
            // units, in z.
            return new Vector3(d.x + pixelWidth / 2f, d.y + pixelHeight / 2f, 0);
        }
    }
}
