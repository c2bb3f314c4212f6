// The frame loop that Unity's player runs, as a public API for tests and the player program.
//
//   EngineLoop.Step()            runs one frame: Start (for scripts not yet started), FixedUpdate, Update, Invoke calls due,
//                                coroutines (yield null / WaitForSeconds / WWW / AsyncOperation / Coroutine / nested IEnumerator),
//                                LateUpdate, WaitForEndOfFrame coroutines, Destroy calls due, then a pending LoadLevel.
//   EngineLoop.Run(n)            runs n frames.   RunUntil(cond, max) runs frames until cond() holds (true) or max frames pass (false).
//   EngineLoop.LoadScene(name)   loads a scene from data/scenes.csv at once (what the player does to boot).
//   EngineLoop.Reset()           destroys every object and clears the loop, time, scenes, prefab cache and platform, and seeds
//                                Random anew (as a launch does): call between tests.
//   EngineLoop.FrameTime         seconds per frame (default 1/30), fixed so the clock steps alike each run; Time.realtimeSinceStartup follows it too.
//   EngineLoop.Platform          what Application.platform answers (default LinuxPlayer: neither Android nor iPhone).
//   EngineLoop.DataPath          the data folder (see DataFolder.cs); EngineLoop.UserDataPath: where PlayerPrefs, persistentDataPath
//                                and temporaryCachePath live (default <working directory>/userdata).
//   EngineLoop.SceneLoaded       event raised with the scene name after each LoadLevel completes.
//   EngineLoop.Exceptions        exceptions thrown by scripts (Unity logs them and goes on; so does this loop).
//   EngineLoop.LogToConsole      whether Debug.Log and friends write to standard output (default true); EngineLoop.Logged sees every message.
//   EngineLoop.OpenedUrls, QuitRequested: what Application.OpenURL / Quit were asked.
//   EngineLoop.Pause(paused)     the app leaves the screen (true: OnApplicationFocus(false), then OnApplicationPause(true)) or comes
//                                back (false: OnApplicationPause(false), then OnApplicationFocus(true)), sent to every active script.
//   EngineLoop.Quit()            the app is closed: OnApplicationQuit to every active script, as Unity's player sends before it ends.
//   EngineLoop.PressGUI(text)    the user's press on an immediate-mode GUI control: the button or toggle showing text answers it in the
//                                next frame's OnGUI pass (after LateUpdate, as Unity draws the GUI after the frame's updates).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static int s_AssetMode;
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<(Object obj, float time)> s_DestroyQueue = new List<(Object, float)>();
        internal static PendingLoad s_PendingLoad;

        public static float FrameTime { get; set; } = 1f / 30f;
        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static bool DebugBuild { get; set; }
        public static bool LogToConsole { get; set; } = true;
        public static event Action<LogType, string> Logged;
        public static event Action<string> SceneLoaded;
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested { get; internal set; }
        public static bool InFrame { get; private set; }

        static string s_DataPath, s_UserDataPath;
        public static string DataPath { get { return s_DataPath ?? (s_DataPath = DataFolder.Locate()); } set { s_DataPath = value; Scenes.Reload(); } }
        public static string UserDataPath
        {
            get { return s_UserDataPath ?? (s_UserDataPath = System.IO.Path.Combine(Environment.CurrentDirectory, "userdata")); }
            set { s_UserDataPath = value; PlayerPrefs.Reload(); }
        }

        /// <summary>Every live scene object (not prefab assets), in creation order.</summary>
        public static IEnumerable<GameObject> Objects { get { return SceneObjects(); } }
        /// <summary>True while a WWW request or a level load is outstanding.</summary>
        public static bool IsBusy { get { return s_PendingLoad != null || WWW.InFlight > 0; } }

        public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++) { if (condition()) return true; Step(); }
            return condition();
        }

        public static void Step()
        {
            InFrame = true;
            try
            {
                Time.Advance(FrameTime);
                ForEachScript(mb => !mb.m_Started, mb => { mb.m_Started = true; Messages.CallHook(mb, "Start"); });
                ForEachScript(mb => mb.m_Started, mb => Messages.CallHook(mb, "FixedUpdate"));
                ForEachScript(mb => mb.m_Started, mb => Messages.CallHook(mb, "Update"));
                Invokes.Run();
                Coroutines.Run(false);
                ForEachScript(mb => mb.m_Started, mb => Messages.CallHook(mb, "LateUpdate"));
                ForEachScript(mb => mb.m_Started, mb => Messages.CallHook(mb, "OnGUI"));
                GUI.s_Pressed = null;
                Coroutines.Run(true);
                RunDestroyQueue();
                if (s_PendingLoad != null) { PendingLoad p = s_PendingLoad; s_PendingLoad = null; p.Complete(); }
                s_Objects.RemoveAll(g => g.m_Destroyed);
            }
            finally { InFrame = false; }
        }

        static void ForEachScript(Func<MonoBehaviour, bool> when, Action<MonoBehaviour> call)
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb && !mb.m_Destroyed && mb.m_Awoken && mb.enabled && go.activeInHierarchy && when(mb)) call(mb);
            }
        }

        public static void LoadScene(string name) { new PendingLoad(name, false).Complete(); }
        public static void PressGUI(string text) { GUI.s_Pressed = text; }

        public static void Pause(bool paused)
        {
            if (paused) ForEachScript(mb => true, mb => Messages.CallHook(mb, "OnApplicationFocus", false));
            ForEachScript(mb => true, mb => Messages.CallHook(mb, "OnApplicationPause", paused));
            if (!paused) ForEachScript(mb => true, mb => Messages.CallHook(mb, "OnApplicationFocus", true));
        }
        public static void Quit() { ForEachScript(mb => true, mb => Messages.CallHook(mb, "OnApplicationQuit")); }

        public static void Reset()
        {
            s_PendingLoad = null;
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.transform.parent == null)
                    try { go.DestroyNow(); } catch (Exception e) { Exceptions.Add(e); }
            s_Objects.Clear();
            s_DestroyQueue.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Scenes.Reload();
            Time.ResetClock();
            Application.ResetLevel();
            Platform = RuntimePlatform.LinuxPlayer;
            DebugBuild = false;
            QuitRequested = false;
            GUI.s_Pressed = null;
            OpenedUrls.Clear();
            Exceptions.Clear();
            Random.InitState(System.Random.Shared.Next());
        }

        internal static void Register(GameObject go) { s_Objects.Add(go); }
        internal static IEnumerable<GameObject> SceneObjects() { return s_Objects.Where(g => !g.m_Destroyed).ToArray(); }
        internal static void QueueDestroy(Object obj, float delay) { s_DestroyQueue.Add((obj, Time.time + Math.Max(0f, delay))); }
        static void RunDestroyQueue()
        {
            List<(Object obj, float time)> due = s_DestroyQueue.Where(d => d.time <= Time.time).ToList();
            s_DestroyQueue.RemoveAll(d => d.time <= Time.time);
            foreach ((Object obj, float _) in due)
                if (!Object.IsNull(obj)) obj.DestroyNow();
        }

        // Scene change: everything not kept by DontDestroyOnLoad goes, then the new scene's objects wake.
        internal static void DestroySceneObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroy) go.DestroyNow();
            s_Objects.RemoveAll(g => g.m_Destroyed);
        }
        internal static void RaiseSceneLoaded(string name)
        {
            int index = Application.loadedLevel;
            ForEachScript(mb => true, mb => Messages.CallHook(mb, "OnLevelWasLoaded", index));
            SceneLoaded?.Invoke(name);
        }

        internal static void ReportException(Exception e, Object context)
        {
            Exceptions.Add(e);
            Debug.LogException(e, context);
        }
        internal static void Log(LogType type, string message)
        {
            Logged?.Invoke(type, message);
            if (LogToConsole) Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
        }
        internal static void Diagnostic(string message) { Console.Error.WriteLine("[engine] " + message); }

        // The game's and plug-ins' assemblies may not be loaded yet when a scene names their scripts: load those beside the program.
        static bool s_Loaded;
        static void LoadBesideAssemblies()
        {
            if (s_Loaded) return;
            s_Loaded = true;
            foreach (string name in new[] { "Assembly-CSharp", "Plugins" })
                try { Assembly.Load(name); } catch (Exception) { }
        }

        // Script types by name: the game's assembly (Assembly-CSharp) first, then every other loaded one.
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        public static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            lock (s_Types)
            {
                if (s_Types.TryGetValue(name, out Type t) && t != null) return t;
                LoadBesideAssemblies();
                Assembly[] all = AppDomain.CurrentDomain.GetAssemblies()
                    .OrderBy(a => a.GetName().Name == "Assembly-CSharp" ? 0 : a.GetName().Name == "Plugins" ? 1 : a.GetName().Name == "UnityEngine" ? 2 : 3).ToArray();
                foreach (Assembly a in all)
                {
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                    t = types.FirstOrDefault(x => x.FullName == name) ?? types.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
                    if (t != null) break;
                }
                s_Types[name] = t;
                return t;
            }
        }
    }
}
