// Stand-in for UnityEngine.Application, Screen, SystemInfo, QualitySettings and Cursor on a desktop player:
// paths under folders the host sets, values that keep what is set on them.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Application and Screen hold plain static values that the host sets and reads back.
    /// Application.Reset creates the data folders and drops all log handlers. RaiseLog runs
    /// logMessageReceived directly on the main thread and posts it to EngineLoop from other
    /// threads.
    /// </summary>
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        Landscape = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum CursorLockMode
    {
        None = 0,
        Locked = 1,
        Confined = 2
    }

    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public static class Application
    {
        static string sPersistentDataPath;
        static string sProjectFolder;

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;

        // The folder holding Assembly-CSharp.csproj above the program's folder (else the working directory).
        internal static string ProjectFolder
        {
            get
            {
                if (sProjectFolder == null)
                {
                    for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                    {
                        if (File.Exists(Path.Combine(d.FullName, "Assembly-CSharp.csproj")))
                        {
                            sProjectFolder = d.FullName;
                            break;
                        }
                    }
                    sProjectFolder = sProjectFolder ?? Directory.GetCurrentDirectory();
                }
                return sProjectFolder;
            }
        }

        public static string persistentDataPath
        {
            get
            {
                if (sPersistentDataPath == null)
                {
                    // Unity's path is fixed for a company and product; here each process gets its
                    // own temporary folder.
                    Reset(Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId));
                }
                return sPersistentDataPath;
            }
        }

        /// <summary>
        /// Read-only in Unity, settable here, and placed under the project folder.
        /// </summary>
        public static string dataPath { get; set; } = Path.Combine(ProjectFolder, "Assets");
        public static string streamingAssetsPath { get; set; } = Path.Combine(ProjectFolder, "StreamingAssets");
        public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "Cache"); } }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Unity reports whether the editor runs, play mode is on and the window has focus; here
        /// these never change.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static bool isFocused { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string version { get; set; } = "1.0.0";
        public static string identifier { get; set; } = "com.example.dartsapp";
        public static string bundleIdentifier { get { return identifier; } }
        public static string productName { get; set; } = "DartsApp";
        public static string companyName { get; set; } = "DartsApp";
        public static string unityVersion { get { return "5.6.0f3"; } }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        internal static void Reset(string persistent)
        {
            Directory.CreateDirectory(persistent);
            sPersistentDataPath = persistent;
            Directory.CreateDirectory(Path.Combine(persistent, "Cache"));
            logMessageReceived = null;
            logMessageReceivedThreaded = null;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
            if (System.Threading.Thread.CurrentThread.ManagedThreadId == EngineLoop.MainThreadId)
            {
                logMessageReceived?.Invoke(condition, stackTrace, type);
            }
            else if (logMessageReceived != null)
            {
                EngineLoop.Post(() => logMessageReceived?.Invoke(condition, stackTrace, type));
            }
        }

        // Logs the URL and records it in EngineLoop.OpenedUrls; nothing is opened.
        public static void OpenURL(string url)
        {
            lock (EngineLoop.OpenedUrls)
            {
                EngineLoop.OpenedUrls.Add(url);
            }
            Debug.Log("Application.OpenURL: " + url);
        }

        // Raises EngineLoop.QuitRequested; the host ends the run.
        public static void Quit()
        {
            EngineLoop.QuitRequested = true;
        }
    }

    public static class Screen
    {
        static int sWidth;
        static int sHeight;

        public static int width { get { return sWidth; } }
        public static int height { get { return sHeight; } }
        public static float dpi { get; set; }
        public static bool fullScreen { get; set; }
        public static ScreenOrientation orientation { get; set; }
        public static int sleepTimeout { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }

        /// <summary>
        /// The new size shows at once here; Unity applies a resolution change only after the
        /// current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            sWidth = width;
            sHeight = height;
            fullScreen = fullscreen;
        }

        internal static void Reset()
        {
            SetResolution(1920, 1080, true);
            dpi = 96f;
            orientation = ScreenOrientation.LandscapeLeft;
            sleepTimeout = SleepTimeout.SystemSetting;
            autorotateToPortrait = autorotateToPortraitUpsideDown = autorotateToLandscapeLeft = autorotateToLandscapeRight = true;
        }

        static Screen()
        {
            Reset();
        }
    }

    public static class SystemInfo
    {
        // Kept in a file under persistentDataPath, so it is stable for a data folder.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "device-id");
                lock (typeof(SystemInfo))
                {
                    if (!File.Exists(file))
                    {
                        // A random id kept in a file, not one derived from the hardware as in
                        // Unity.
                        File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                    }
                    return File.ReadAllText(file).Trim();
                }
            }
        }

        public static string deviceModel { get { return "PC"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }
}
