// Stand-in for UnityEngine.Application, SystemInfo and Screen (Unity engine): fixed plain values.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

    public static class Application
    {
        // The folder of PlayerPrefs and saved files: $HOUSEFLIP_DATA, else a folder in the system's temp folder.
        public static string persistentDataPath = Environment.GetEnvironmentVariable("HOUSEFLIP_DATA") ?? Path.Combine(Path.GetTempPath(), "houseflip-data");
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool runInBackground;
        public static int targetFrameRate = -1;
        public static string version = "1.0";
        public static string identifier = "com.houseflip.game";
        public static string productName = "House Flip";
        public static string companyName = "HouseFlip";
        public static string unityVersion = "stand-in";
        // The URLs the game asked the device to open.
        public static readonly List<string> OpenedURLs = new List<string>();
        public static bool QuitRequested;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string text, LogType type) { logMessageReceived?.Invoke(text, "", type); }

        public static void OpenURL(string url) { OpenedURLs.Add(url); Debug.Log("[Application] open " + url); }
        public static void Quit() { QuitRequested = true; }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier = Environment.GetEnvironmentVariable("HOUSEFLIP_DEVICE_ID") ?? "houseflip-device-0001";
        public static string deviceModel = "Stand-in device";
        public static string deviceName = "stand-in";
        public static string operatingSystem = Environment.OSVersion.ToString();
        public static int systemMemorySize = 4096;
    }

    public static class Screen
    {
        public static int width = 1334;
        public static int height = 750;
        public static float dpi = 326f;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        public static bool fullScreen = true;
        public static int sleepTimeout;
        public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
}
