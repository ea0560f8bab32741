// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): Time, Input, Screen, PlayerPrefs, Application, Debug, WWW, SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        internal static void Reset() { deltaTime = unscaledDeltaTime = time = 0; timeScale = 1f; fixedDeltaTime = 0.02f; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int fingerId { get; set; }
    }

    public enum KeyCode { None = 0, Escape = 27, K = 107, Home = 278, Menu = 319 }

    public static class Input
    {
        internal static readonly List<Touch> next = new List<Touch>();
        internal static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
        static Touch[] current = new Touch[0];
        static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Touch[] touches { get { return (Touch[])current.Clone(); } }
        public static int touchCount { get { return current.Length; } }
        public static Touch GetTouch(int index) { return current[index]; }
        /// <summary>
        /// GetKeyDown gives the same answer as GetKey: true for every key queued for the current
        /// frame, unlike Unity, where GetKeyDown is true only in the frame a key is first pressed.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }

        internal static void BeginFrame()
        {
            current = next.ToArray(); next.Clear();
            keys = new HashSet<KeyCode>(nextKeys); nextKeys.Clear();
        }
        internal static void EndFrame() { current = new Touch[0]; keys.Clear(); }
        internal static void Clear() { next.Clear(); nextKeys.Clear(); EndFrame(); }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                // Unlike Unity's fixed per-platform folder, the path comes from
                // PERSISTENT_DATA_PATH or ./save, and is created on each read.
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), "save");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/'); } }
        public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
    }

    /// <summary>Key/value store kept as "type, key, value" lines in persistentDataPath/PlayerPrefs.txt.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, (char type, string value)> values;
        static string loadedFrom;

        static Dictionary<string, (char, string)> Store()
        {
            string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
            if (values != null && loadedFrom == file) return values;
            loadedFrom = file;
            values = new Dictionary<string, (char, string)>();
            if (File.Exists(file))
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] p = line.Split('\t');
                    if (p.Length == 3) values[Uri.UnescapeDataString(p[1])] = (p[0][0], Uri.UnescapeDataString(p[2]));
                }
            return values;
        }

        static void Set(string key, char type, string value)
        {
            Store()[key] = (type, value);
            // Every set rewrites the whole file, unlike Unity, which writes to disk on Save or
            // quit.
            File.WriteAllLines(loadedFrom, values.Select(kv => kv.Value.type + "\t" + Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value.value)));
        }
        static string Get(string key, char type) { return Store().TryGetValue(key, out var v) && v.Item1 == type ? v.Item2 : null; }

        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString()); }
        public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, 's', value); }
        public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v); }
        public static float GetFloat(string key, float defaultValue = 0f) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
        /// <summary>
        /// Both draw methods have empty bodies, unlike Unity, which draws the line in the Scene
        /// view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f) { }
    }

    /// <summary>Web request: no network unless WWW_PROXY names an HTTP proxy on this machine; otherwise it ends at once with an error.</summary>
    public class WWW
    {
        public string url { get; }
        public string text { get; private set; } = "";
        public string error { get; private set; }
        public bool isDone { get { return finished; } }
        volatile bool finished;

        public WWW(string url)
        {
            this.url = url;
            string proxy = Environment.GetEnvironmentVariable("WWW_PROXY");
            if (string.IsNullOrEmpty(proxy)) { error = "no network"; finished = true; return; }
            var client = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(proxy), UseProxy = true }) { Timeout = TimeSpan.FromSeconds(10) };
            client.GetStringAsync(url).ContinueWith(t =>
            {
                if (t.IsCompletedSuccessfully) text = t.Result; else error = t.Exception?.GetBaseException().Message ?? "failed";
                finished = true;
            });
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveScene }; }
        public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName, null); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // The mode argument is ignored and progress is fixed at 0.9, unlike Unity, where
            // progress rises as loading proceeds and Additive mode keeps loaded scenes.
            var op = new AsyncOperation { progress = 0.9f };
            Engine.RequestLoad(sceneName, op);
            return op;
        }
    }
}
