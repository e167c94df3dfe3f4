// Stand-in for Unity's engine (Application, Screen, SystemInfo, Debug, Time and other settings): a plain headless replacement, not Unity itself.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath { get { return Host.PersistentDataPath; } }
        public static string dataPath { get { return Host.DataPath; } }
        public static string streamingAssetsPath { get { return Host.DataPath + "/StreamingAssets"; } }
        public static string version { get { return "1.0"; } }
        public static string unityVersion { get { return "2019.4"; } }
        /// <summary>
        /// Always English in this stub, unlike Unity, which reports the operating system's
        /// language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isPlaying { get { return true; } }
        public static bool genuineCheckAvailable { get { return true; } }
        /// <summary>
        /// Always false here, unlike Unity, where genuine is true unless the build was altered
        /// after it was made.
        /// </summary>
        public static bool genuine { get { return false; } }
        /// <summary>
        /// Always NotReachable here, unlike Unity, which reports the device's actual network state.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
        /// <summary>
        /// Only writes the URL to the host's output; Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Host.Output(url); }
    }

    public static class Screen
    {
        static int w = 1920, h = 1080;
        public static int width { get { return w; } }
        public static int height { get { return h; } }
        public static Rect safeArea { get { return new Rect(0, 0, w, h); } }
        public static int sleepTimeout { get; set; } = -2;
        public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080, refreshRate = 60 }; } }
        public static Resolution[] resolutions { get { return new[] { new Resolution { width = 1280, height = 720, refreshRate = 60 }, new Resolution { width = 1600, height = 900, refreshRate = 60 }, currentResolution }; } }
        /// <summary>
        /// The fullscreen argument is ignored here; Unity also switches fullscreen mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { w = width; h = height; }
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { w = width; h = height; }
        internal static void Reset() { w = 1920; h = 1080; }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static string deviceModel { get { return "PC"; } }
    }

    public static class Debug
    {
        /// <summary>
        /// Logs, warnings and errors all go to the same output with no level attached, unlike
        /// Unity's console.
        /// </summary>
        public static void Log(object message) { Host.Output(message?.ToString()); }
        public static void LogWarning(object message) { Host.Output(message?.ToString()); }
        public static void LogError(object message) { Host.Output(message?.ToString()); }
        public static void LogException(Exception exception) { Host.Output(exception.ToString()); }
    }

    /// <summary>Simulated time: each Host.Frame adds Host.FrameTime.</summary>
    public static class Time
    {
        internal static int frame;
        public static float time { get; internal set; }
        public static float deltaTime { get { return Host.FrameTime; } }
        public static float smoothDeltaTime { get { return Host.FrameTime; } }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
        public static int masterTextureLimit { get; set; }
        public static int antiAliasing { get; set; }
        public static AnisotropicFiltering anisotropicFiltering { get; set; }
        public static int particleRaycastBudget { get; set; }
        public static int maxQueuedFrames { get; set; }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    public static class Resources
    {
        /// <summary>
        /// Completes at once here; Unity unloads the assets asynchronously.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true, progressValue = 1 }; }
    }

    public static class ScreenCapture
    {
        /// <summary>No rendering here: writes a blank 1x1 PNG at the path.</summary>
        public static void CaptureScreenshot(string filename, int superSize)
        {
            File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
        }
    }

    public enum AnisotropicFiltering { Disable, Enable, ForceEnable }
    public enum CursorMode { Auto, ForceSoftware }
    public enum CursorLockMode { None, Locked, Confined }
    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German,
        Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian,
        Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }
}
