// Stand-in for Unity's Time, Debug, Application and PlayerPrefs. Time runs on the host's simulated clock;
// the log goes to standard error; PlayerPrefs live in one file under persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static partial class Time
    {
        public static float time, deltaTime, unscaledTime, unscaledDeltaTime, realtimeSinceStartup, fixedTime, timeSinceLevelLoad;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;

        internal static void Advance(float dt)
        {
            // Advance leaves fixedTime unchanged; in Unity it moves forward in fixedDeltaTime
            // steps.
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public interface ILogger { bool logEnabled { get; set; } }

    class Logger : ILogger { public bool logEnabled { get; set; } = true; }

    public static partial class Debug
    {
        static readonly ILogger unityLogger = new Logger();
        public static ILogger logger { get { return unityLogger; } }

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            if (unityLogger.logEnabled) Console.Error.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
            Application.RaiseLog(text, Environment.StackTrace, type);
        }

        public static void Log(object message) { Write(LogType.Log, message); }
        /// <summary>
        /// The context object is ignored here; Unity uses it to point at that object when the
        /// message is selected in the editor.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogException(Exception e) { Write(LogType.Exception, e); }
        /// <summary>
        /// Empty body: nothing is drawn, unlike Unity, which draws the ray in the Scene view for
        /// the given duration.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Russian = 30, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    public static partial class Application
    {
        internal static string persistent;
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        public static string persistentDataPath
        {
            get
            {
                if (persistent == null) { persistent = Path.Combine(Path.GetTempPath(), "game-data"); Directory.CreateDirectory(persistent); }
                return persistent;
            }
        }
        public static string streamingAssetsPath { get { return Path.Combine(EngineHost.ProjectRoot, "StreamingAssets"); } }
        public static string dataPath { get { return EngineHost.ProjectRoot; } }
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        /// <summary>
        /// Both values are fixed here: isEditor is always false and isPlaying always true, where
        /// Unity reports the actual run state.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>URLs the game asked to open (the device is not driven).</summary>
        public static readonly List<string> openedURLs = new List<string>();

        public static void OpenURL(string url) { openedURLs.Add(url); Debug.Log("OpenURL " + url); }

        internal static void RaiseLog(string text, string stack, LogType type)
        {
            LogCallback handlers = logMessageReceived;
            if (handlers == null) return;
            logMessageReceived = null;
            try { handlers(text, stack, type); } finally { logMessageReceived = handlers; }
        }
    }

    public static partial class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values != null) return values;
                values = File.Exists(FilePath)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                    : new Dictionary<string, JsonElement>();
                return values;
            }
        }

        internal static void Reload() { values = null; }
        /// <summary>
        /// Every set writes the whole file to disk at once; Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        static void Put(string key, object v) { Values[key] = JsonSerializer.SerializeToElement(v); Save(); }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
        public static void SetInt(string key, int value) { Put(key, value); }
        public static void SetFloat(string key, float value) { Put(key, value); }
        public static void SetString(string key, string value) { Put(key, value); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }
    }
}
