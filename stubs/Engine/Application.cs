// Stand-in for the engine's runtime services: Time, Application, Debug, Screen, SystemInfo, Input, PlayerPrefs,
// Handheld, SceneManager and the Android/iOS platform bridges (no device here: they do nothing, but a payment
// call answers unpaid through Billing).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
        /// <summary>
        /// Time moves only when Advance is called, and deltaTime is the given step scaled by
        /// timeScale; in Unity the engine advances these values itself each frame.
        /// </summary>
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt; unscaledTime += dt;
            deltaTime = dt * timeScale; time += deltaTime; frameCount++;
        }
        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0; timeScale = 1; frameCount = 0; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }
    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        static string dataPath;
        /// <summary>The folder that setting GAME_DATA_PATH names; a temp folder by default.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null) dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "wormgame-data");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; PlayerPrefs.Reload(); }
        }
        public static string version => "1.0.0";
        /// <summary>
        /// Fixed to LinuxPlayer, so isMobilePlatform is always false here; Unity reports the
        /// platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        /// <summary>
        /// Settable and Chinese by default in this stub; in Unity it is read-only and follows the
        /// device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Chinese;
        public static int targetFrameRate { get; set; } = 30;
        public static string loadedLevelName => Engine.ActiveScene;
        /// <summary>The URLs the program asked the system to open (no browser here).</summary>
        public static readonly List<string> OpenedUrls = new List<string>();
        /// <summary>
        /// The URL is only recorded in OpenedUrls and printed; Unity opens it in the system
        /// browser.
        /// </summary>
        public static void OpenURL(string url) { OpenedUrls.Add(url); Console.Error.WriteLine("[open url] " + url); }
        public static bool QuitRequested { get; set; }
        /// <summary>
        /// Only sets QuitRequested; Unity closes the player.
        /// </summary>
        public static void Quit() { QuitRequested = true; }
        internal static void RaiseLog(string c, string s, LogType t) { logMessageReceived?.Invoke(c, s, t); }
    }

    public static class Debug
    {
        public static bool Verbose = Environment.GetEnvironmentVariable("GAME_VERBOSE") == "1";
        static void Write(object m, LogType t, string stack = "")
        {
            if (Verbose || t == LogType.Exception || t == LogType.Error) Console.Error.WriteLine("[" + t + "] " + m + (t == LogType.Exception ? "\n" + stack : ""));
            try { Application.RaiseLog(m?.ToString() ?? "Null", stack, t); } catch (Exception e) { Console.Error.WriteLine("[log handler] " + e); }
        }
        public static void Log(object m) { Write(m, LogType.Log); }
        public static void LogWarning(object m) { Write(m, LogType.Warning); }
        public static void LogError(object m) { Write(m, LogType.Error); }
        public static void LogException(Exception e) { Write(e.GetType().Name + ": " + e.Message, LogType.Exception, e.StackTrace); }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
    }

    public static class SystemInfo
    {
        /// <summary>Setting GAME_DEVICE_ID, else one id per machine user.</summary>
        public static string deviceUniqueIdentifier => Environment.GetEnvironmentVariable("GAME_DEVICE_ID") ?? ("dev-" + Environment.MachineName + "-" + Environment.UserName).ToLowerInvariant();
    }

    public static class Handheld
    {
        public static readonly List<string> PlayedMovies = new List<string>();
        public static bool PlayFullScreenMovie(string path) { PlayedMovies.Add(path); return true; }
        public static bool PlayFullScreenMovie(string path, Color bg, FullScreenMovieControlMode mode) => PlayFullScreenMovie(path);
    }
    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public enum KeyCode { None, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, UpArrow = 273, DownArrow, RightArrow, LeftArrow, LeftShift = 304, Mouse0 = 323, Mouse1 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId; public Vector2 position; public TouchPhase phase; public int tapCount;
    }

    /// <summary>Input, fed by the start (SetKey, SetMouse, SetTouches) and read by the game.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly bool[] mouse = new bool[3];
        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get; private set; } = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int i) => touches[i];
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        public static bool GetMouseButton(int b) => mouse[b];
        public static void SetKey(KeyCode k, bool pressed) { if (pressed) { if (held.Add(k)) down.Add(k); } else if (held.Remove(k)) up.Add(k); }
        public static void SetMouse(int b, bool pressed, Vector3 pos) { mousePosition = pos; mouse[b] = pressed; }
        public static void SetTouches(params Touch[] t) { touches = t; }
        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Clear() { held.Clear(); EndFrame(); Array.Clear(mouse, 0, 3); touches = new Touch[0]; }
    }

    /// <summary>Kept in memory and saved to playerprefs.txt under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string File => Path.Combine(Application.persistentDataPath, "playerprefs.txt");
        static Dictionary<string, string> V
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (System.IO.File.Exists(File))
                    foreach (var line in System.IO.File.ReadAllLines(File))
                    {
                        int i = line.IndexOf('\t');
                        if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                    }
                return values;
            }
        }
        internal static void Reload() { values = null; }
        public static void Save() { System.IO.File.WriteAllLines(File, V.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value))); }
        /// <summary>
        /// Each Set writes the whole file straight away; Unity keeps changes in memory until Save
        /// is called or the application quits.
        /// </summary>
        static void Set(string k, string v) { V[k] = v; Save(); }
        public static void SetInt(string k, int v) { Set(k, v.ToString()); }
        public static void SetString(string k, string v) { Set(k, v ?? ""); }
        public static int GetInt(string k, int d = 0) => V.TryGetValue(k, out var s) && int.TryParse(s, out var i) ? i : d;
        public static string GetString(string k, string d = "") => V.TryGetValue(k, out var s) ? s : d;
        public static void DeleteAll() { V.Clear(); Save(); }
    }

    /// <summary>The Android bridge: no device here. Calls do nothing; payment calls answer unpaid through Billing.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        /// <summary>
        /// No Java is called; only the method name is passed on to Billing, where Unity would
        /// invoke that method on the Android object.
        /// </summary>
        public void Call(string method, params object[] args) { Billing.Answer(method); }
        public void CallStatic(string method, params object[] args) { Billing.Answer(method); }
        public T GetStatic<T>(string field) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(field) : default;
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public struct Scene
    {
        public string name;
    }
    public static class SceneManager
    {
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static void LoadScene(string name) { Engine.pendingScene = name; }
        public static AsyncOperation LoadSceneAsync(string name) { LoadScene(name); return Engine.pendingOp = new AsyncOperation { progress = 0.5f }; }
        internal static void RaiseLoaded(string name) { sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single); }
    }
}

namespace UnityEngine.iOS { public static class Device { } }
