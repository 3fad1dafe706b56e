// Stand-in for UnityEngine.Application, Screen, Debug and the small engine settings classes (no Unity here): a mobile player with stored settings.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage { Afrikaans = 0, Arabic = 1, Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Russian = 30, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }
    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }
    public enum CopyTextureSupport { None = 0, Basic = 1, Copy3D = 2, DifferentTypes = 4, TextureToRT = 8, RTToTexture = 16 }
    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }
    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class Application
    {
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return true; } }
        /// <summary>
        /// The player always reports itself as a mobile Android build, whatever machine runs it;
        /// Unity reports the platform that is actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = 30;
        public static bool runInBackground { get; set; }
        public static string version { get { return "1.0"; } }
        public static string identifier { get { return "game"; } }
        public static string productName { get { return "game"; } }
        public static string dataPath { get { return Host.DataRoot; } }
        public static string streamingAssetsPath { get { return Path.Combine(Host.DataRoot, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }

        public static string persistentDataPath
        {
            get
            {
                // The host's save folder comes first, then the GAME_DATA variable, then a folder
                // under the user's home; Unity fixes this path per platform, company and product.
                if (!string.IsNullOrEmpty(Host.SaveFolder)) return Host.SaveFolder;
                string env = Environment.GetEnvironmentVariable("GAME_DATA");
                if (!string.IsNullOrEmpty(env)) return env;
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".zombie-shooter");
            }
        }

        /// <summary>
        /// Quit only raises Engine.quitRequested; in a Unity player the call shuts the application
        /// down.
        /// </summary>
        public static void Quit() { Engine.quitRequested = true; }

        public static void OpenURL(string url) { Host.Print("open url: " + url); }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get { return 320f; } }
        public static int sleepTimeout { get; set; }
        public static bool fullScreen { get; set; } = true;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { Host.Print("log: " + message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Host.Print("warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Host.Print("error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { Engine.ReportException(exception); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
        public static void Break() { }
    }
}
