// Stand-in for Unity's Application: platform, paths under the working directory, level loading by name from data/scenes.csv, OpenURL and Quit (recorded).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5, WindowsEditor = 7,
        IPhonePlayer = 8, XBOX360 = 10, PS3 = 9, Android = 11, NaCl = 12, LinuxPlayer = 13, FlashPlayer = 15, LinuxEditor = 16,
        WebGLPlayer = 17, MetroPlayerX86 = 18, WSAPlayerX86 = 18, MetroPlayerX64 = 19, WSAPlayerX64 = 19, MetroPlayerARM = 20, WSAPlayerARM = 20,
    }
    public enum SystemLanguage { Japanese = 22, English = 10, Unknown = 42 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static RuntimePlatform platform { get { return EngineLoop.Platform; } }
        /// <summary>
        /// Always false in this stub, even when platform reports an editor value; Unity returns
        /// true whenever the code runs inside the Editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static string version { get { return "1.0"; } }
        public static string unityVersion { get { return "4.7.2f1"; } }
        public static string bundleIdentifier { get { return "jp.co.miladex.bfb"; } }
        public static string identifier { get { return bundleIdentifier; } }
        public static string productName { get { return "BFB"; } }
        public static string companyName { get { return "Miladex"; } }
        /// <summary>
        /// Fixed at Japanese here, where Unity reports the language of the operating system.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.Japanese; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

        public static string dataPath { get { return EngineLoop.DataPath ?? Environment.CurrentDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string persistentDataPath { get { return Dir("persistent"); } }
        public static string temporaryCachePath { get { return Dir("cache"); } }
        internal static string Dir(string sub) { string d = Path.Combine(EngineLoop.UserDataPath, sub); Directory.CreateDirectory(d); return d; }

        /// <summary>
        /// Only recorded in EngineLoop.OpenedUrls; Unity hands the URL to the system to open.
        /// </summary>
        public static void OpenURL(string url) { EngineLoop.OpenedUrls.Add(url); }
        public static void Quit() { EngineLoop.QuitRequested = true; }
        public static void RegisterLogCallback(LogCallback handler) { s_LogCallback = handler; Hook(); }
        public static void RegisterLogCallbackThreaded(LogCallback handler) { RegisterLogCallback(handler); }
        public static event LogCallback logMessageReceived { add { s_LogCallback += value; Hook(); } remove { s_LogCallback -= value; } }
        static LogCallback s_LogCallback;
        static bool s_Hooked;
        /// <summary>
        /// The stack trace argument is always an empty string here; Unity passes the stack of the
        /// logging call.
        /// </summary>
        static void Hook() { if (s_Hooked) return; s_Hooked = true; EngineLoop.Logged += (t, m) => s_LogCallback?.Invoke(m, "", t); }

        // Levels
        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get; internal set; } = -1;
        public static int levelCount { get { return Scenes.SceneNames.Count; } }
        public static bool isLoadingLevel { get { return EngineLoop.s_PendingLoad != null; } }
        internal static void ResetLevel() { loadedLevelName = ""; loadedLevel = -1; }

        public static void LoadLevel(string name) { Request(name, false); }
        public static void LoadLevel(int index) { Request(Scenes.NameOf(index), false); }
        public static void LoadLevelAdditive(string name) { Request(name, true); }
        public static void LoadLevelAdditive(int index) { Request(Scenes.NameOf(index), true); }
        public static AsyncOperation LoadLevelAsync(string name) { return Request(name, false).Operation; }
        public static AsyncOperation LoadLevelAsync(int index) { return Request(Scenes.NameOf(index), false).Operation; }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Request(name, true).Operation; }
        public static AsyncOperation LoadLevelAdditiveAsync(int index) { return Request(Scenes.NameOf(index), true).Operation; }
        public static bool CanStreamedLevelBeLoaded(string name) { return Scenes.HasScene(name); }
        public static bool CanStreamedLevelBeLoaded(int index) { return index >= 0 && index < levelCount; }

        static PendingLoad Request(string name, bool additive)
        {
            PendingLoad p = new PendingLoad(name, additive);
            if (!Scenes.HasScene(name))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings (data/scenes.csv).");
                p.Operation.Finish();
                return p;
            }
            EngineLoop.s_PendingLoad = p;
            return p;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;
        public bool isDone { get { return m_Done; } }
        /// <summary>
        /// Jumps straight from 0 to 1; Unity reports fractional progress while the level loads.
        /// </summary>
        public float progress { get { return m_Done ? 1f : 0f; } }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
        internal void Finish() { m_Done = true; }
    }
}
