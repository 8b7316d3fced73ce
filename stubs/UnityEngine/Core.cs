// Stand-in for Unity's Time, Application, Screen, Input (no device), Debug (to the console), PlayerPrefs (in
// memory; Save writes a file) and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static float clock, unscaled;
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Always FrameTime times timeScale, and realtimeSinceStartup only sums those frame times,
        /// unlike Unity, which measures real elapsed time.
        /// </summary>
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time => clock;
        public static float unscaledTime => unscaled;
        public static float timeSinceLevelLoad => clock - levelStart;
        public static float realtimeSinceStartup => unscaled;
        public static int frameCount { get; private set; }
        static float levelStart;

        internal static void Advance()
        {
            unscaledDeltaTime = EngineLoop.FrameTime;
            deltaTime = EngineLoop.FrameTime * timeScale;
            unscaled += unscaledDeltaTime;
            clock += deltaTime;
            frameCount++;
        }
        internal static void LevelLoaded() => levelStart = clock;
        internal static void ResetClock() { clock = unscaled = levelStart = 0f; frameCount = 0; timeScale = 1f; deltaTime = unscaledDeltaTime = 0f; }
    }

    public static class Application
    {
        static readonly Dictionary<string, string> settings = new Dictionary<string, string>();
        public static readonly List<string> OpenedUrls = new List<string>();
        public static int targetFrameRate { get; set; } = -1;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static bool isMobilePlatform => false;
        public static bool isPlaying => true;
        public static string identifier => "com.spaceshooter.game";
        public static string version => "1.0.0";
        public static string persistentDataPath => Path.Combine(Path.GetTempPath(), "spaceshooter");
        public static bool QuitRequested { get; private set; }
        internal static void ResetState() { QuitRequested = false; OpenedUrls.Clear(); }
        /// <summary>
        /// Records and logs the address instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) { OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }
        /// <summary>
        /// Only sets QuitRequested and logs, and quitting is never raised here; Unity ends the
        /// player and raises quitting.
        /// </summary>
        public static void Quit() { QuitRequested = true; Debug.Log("Application.Quit"); }
        public static event Action quitting;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public struct Resolution { public int width, height, refreshRate; }

    public static class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
        public static int sleepTimeout { get; set; }
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    /// No device: nothing is pressed, unless a test presses a key or the pointer for the next frames.
    public static class Input
    {
        public static readonly HashSet<KeyCode> KeysUp = new HashSet<KeyCode>();
        // The pointer (the first touch); Down and Up hold for the frame after it changed, as Unity's do.
        static bool pointer;
        static int pointerChanged = -1;
        public static bool PointerDown
        {
            get => pointer;
            set { if (value != pointer) { pointer = value; pointerChanged = Time.frameCount + 1; } }
        }
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; }
        public static int touchCount => 0;
        /// <summary>
        /// True for as long as the key stays in KeysUp, not only for the one frame after release as
        /// in Unity.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => KeysUp.Contains(key);
        /// <summary>
        /// GetKeyDown and GetKey are always false here, while Unity's report the keyboard.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetKey(KeyCode key) => false;
        public static bool GetMouseButton(int button) => button == 0 && PointerDown;
        public static bool GetMouseButtonDown(int button) => button == 0 && PointerDown && Time.frameCount == pointerChanged;
        public static bool GetMouseButtonUp(int button) => button == 0 && !PointerDown && Time.frameCount == pointerChanged;
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32, F1 = 282, F2, F3, F4 }

    public static class Debug
    {
        public static readonly List<string> Lines = new List<string>();
        public static bool Quiet { get; set; }
        static void Write(string level, object message)
        {
            string line = level + message;
            lock (Lines) Lines.Add(line);
            if (!Quiet) Console.WriteLine(line);
        }
        public static void Log(object message) => Write("", message);
        public static void Log(object message, Object context) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogWarning(object message, Object context) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogError(object message, Object context) => Write("Error: ", message);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => Write("Error: ", string.Format(format, args));
        public static void LogException(Exception e) => Write("Exception: ", e);
        public static void LogException(Exception e, Object context) => Write("Exception: ", e);
        /// <summary>
        /// Break and DrawLine do nothing here; Unity's Break pauses the editor and DrawLine draws
        /// in the scene view.
        /// </summary>
        public static void Break() { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        /// Where Save writes; none by default.
        public static string SaveFile { get; set; }

        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value ?? "";
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
        /// <summary>
        /// Writes tab-separated lines of key, type name and value, and only when SaveFile is set;
        /// Unity keeps prefs in the platform's own storage.
        /// </summary>
        public static void Save()
        {
            if (string.IsNullOrEmpty(SaveFile)) return;
            File.WriteAllLines(SaveFile, values.Select(p => p.Key + "\t" + p.Value.GetType().Name + "\t" + p.Value));
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// Header, Tooltip and Range drop their arguments here, while Unity's keep them in fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type t) { m_Type0 = t; }
        public RequireComponent(Type t0, Type t1) { m_Type0 = t0; m_Type1 = t1; }
    }
}
