// Stand-in for the Unity engine (UnityEngine.Application, Debug, Time, Input, Screen, Camera): paths and
// platform of a Linux player, logging to stderr and to logMessageReceived, a fixed time step per frame,
// keys pressed through UnityEngine.Host, a fixed 1280x720 screen.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public delegate void LowMemoryCallback();
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        public static event LogCallback logMessageReceived;
        // Every URL given to OpenURL, in order (for tests).
        public static readonly List<string> OpenedURLs = new List<string>();

        /// <summary>
        /// This stub gives the program's base directory without a trailing slash, while Unity's
        /// Linux player gives the data folder that sits beside the executable.
        /// </summary>
        public static string dataPath { get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        public static string persistentDataPath
        {
            get
            {
                // Unity on Linux keeps this under ~/.config/unity3d with the company and product
                // names, but this stub uses XDG_DATA_HOME, else ~/.local/share, and the fixed
                // folder name Game.
                var data = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
                if (string.IsNullOrEmpty(data)) data = Environment.GetEnvironmentVariable("HOME") + "/.local/share";
                return data + "/unity3d/Game";
            }
        }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isMobilePlatform { get { return false; } }
        public static int targetFrameRate { get; set; } = -1;

        public static SystemLanguage systemLanguage
        {
            get
            {
                var c = CultureInfo.CurrentCulture;
                var code = c.TwoLetterISOLanguageName;
                if (code == "zh") return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") || c.Name.EndsWith("MO")
                    ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                if (code == "nb" || code == "nn") code = "no";
                if (code == "sr" || code == "hr" || code == "bs") code = "sh";
                int i = Array.IndexOf(Languages, code);
                return i < 0 ? SystemLanguage.Unknown : (SystemLanguage)i;
            }
        }
        static readonly string[] Languages = ("af ar eu be bg ca zh cs da nl en et fo fi fr de el he hu is id it ja ko lv lt no pl pt ro " +
            "ru sh sk sl es sv th tr uk vi").Split(' ');

        /// <summary>
        /// This only sets a flag on Host, so the call itself does not stop the program as Unity's
        /// player does.
        /// </summary>
        public static void Quit() { Host.QuitRequested = true; }
        /// <summary>
        /// The URL is only recorded, unlike Unity, which hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { OpenedURLs.Add(url); }

        internal static void Raise(string message, string stackTrace, LogType type)
        {
            if (Thread.CurrentThread.ManagedThreadId != Host.mainThread) { Host.Post(() => Raise(message, stackTrace, type)); return; }
            try { logMessageReceived?.Invoke(message, stackTrace, type); }
            catch (Exception e) { Console.Error.WriteLine("logMessageReceived handler failed: " + e); }
        }

        internal static void Clear()
        {
            targetFrameRate = -1;
            OpenedURLs.Clear();
            logMessageReceived = null;
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            Screen.safeArea = new Rect(0, 0, Screen.width, Screen.height);
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }
    }

    public class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("[Exception] " + exception);
            Application.Raise(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Error.WriteLine(type == LogType.Log ? text : "[" + type + "] " + text);
            Application.Raise(text, new StackTrace(2, false).ToString(), type);
        }
    }

    public class Time
    {
        internal static double now;
        static readonly Stopwatch clock = Stopwatch.StartNew();

        /// <summary>
        /// This is a fixed step of 1/60 s, or 1/30 s when targetFrameRate is 30, unlike Unity,
        /// which measures the last frame's real duration.
        /// </summary>
        public static float deltaTime { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); } }
        public static float time { get { return (float)now; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }

        internal static void Advance()
        {
            frameCount++;
            now += deltaTime;
        }
        internal static void Clear()
        {
            now = 0;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
            clock.Restart();
        }
    }

    public class Input
    {
        public static bool anyKeyDown { get { return Host.keysDown.Count > 0; } }
        public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }
        /// <summary>
        /// Always zero here, unlike Unity, which reports the pointer's pixel position.
        /// </summary>
        public static Vector3 mousePosition { get { return Vector3.zero; } }
    }

    public class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        // The whole screen; a test may set the safe area of a screen with a notch for its run.
        public static Rect safeArea { get; set; } = new Rect(0, 0, width, height);
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public class Camera : Behaviour
    {
        internal static readonly List<Camera> all = new List<Camera>();
        public Camera() { all.Add(this); }

        // The first enabled camera, on an active object, tagged "MainCamera".
        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c.destroyed);
                return all.FirstOrDefault(c => c.enabled && c.go != null && c.go.activeInHierarchy && c.go.tag == "MainCamera");
            }
        }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
    }
}
