// Stand-in for the native helper bridge (Miladex.Bfb.NativeUtility, also reached without the namespace): an in-memory
// clipboard, NSLog to the log, work for the UI thread run at once, and no Android activity.
using System;
using UnityEngine;

namespace Miladex.Bfb
{
    public static class NativeUtility
    {
        public static class SystemClipboard
        {
            public static string Text { get; set; } = "";
        }

        public static void RunOnUIThread(Action action) { if (action != null) action(); }
        public static void NSLog(string message) { UnityEngine.Debug.Log(message); }
        public static AndroidJavaObject GetUnityActivity() { return null; }
    }
}

// The same helper as the game's global code names it.
public static class NativeUtility
{
    public static class SystemClipboard
    {
        public static string Text { get { return Miladex.Bfb.NativeUtility.SystemClipboard.Text; } set { Miladex.Bfb.NativeUtility.SystemClipboard.Text = value; } }
    }

    public static void RunOnUIThread(Action action) { Miladex.Bfb.NativeUtility.RunOnUIThread(action); }
    public static void NSLog(string message) { Miladex.Bfb.NativeUtility.NSLog(message); }
    public static AndroidJavaObject GetUnityActivity() { return Miladex.Bfb.NativeUtility.GetUnityActivity(); }
}
