// Stand-in for Unity's Debug: messages go to standard output (see EngineLoop.LogToConsole / Logged); drawing calls do nothing.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Passes each Debug log call to EngineLoop.Log with a LogType, dropping any context argument
    /// and turning a null message into "Null". The Assertions part reports a failed check by
    /// throwing AssertionException or by logging an assertion.
    /// </summary>
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static bool isDebugBuild { get { return EngineLoop.DebugBuild; } }
        public static bool developerConsoleVisible { get; set; }

        public static void Log(object message) { EngineLoop.Log(LogType.Log, Str(message)); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { EngineLoop.Log(LogType.Warning, Str(message)); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { EngineLoop.Log(LogType.Error, Str(message)); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { EngineLoop.Log(LogType.Exception, exception?.ToString()); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        public static void LogAssertion(object message) { EngineLoop.Log(LogType.Assert, Str(message)); }
        public static void Assert(bool condition) { if (!condition) LogAssertion("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogAssertion(message); }
        public static void Break() { }
        public static void ClearDeveloperConsole() { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        static string Str(object o) { return o == null ? "Null" : o.ToString(); }
    }
}

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception { public AssertionException(string message, string userMessage) : base(message + (userMessage != null ? " " + userMessage : "")) { } }

    public static class Assert
    {
        /// <summary>
        /// This defaults to true here, so a failed check throws; Unity's own default is false,
        /// which logs the failure instead.
        /// </summary>
        public static bool raiseExceptions = true;
        static void Fail(string m, string user) { if (raiseExceptions) throw new AssertionException(m, user); Debug.LogAssertion(m + " " + user); }
        public static void IsTrue(bool c, string message = null) { if (!c) Fail("Value was False", message); }
        public static void IsFalse(bool c, string message = null) { if (c) Fail("Value was True", message); }
        public static void IsNull(object o, string message = null) { if (!(o == null || (o is Object u && u == null))) Fail("Value was not Null", message); }
        public static void IsNotNull(object o, string message = null) { if (o == null || (o is Object u && u == null)) Fail("Value was Null", message); }
        public static void AreEqual<T>(T expected, T actual, string message = null) { if (!Equals(expected, actual)) Fail("Values are not equal. Expected: " + expected + " == " + actual, message); }
        public static void AreNotEqual<T>(T expected, T actual, string message = null) { if (Equals(expected, actual)) Fail("Values are equal. " + expected, message); }
    }
}
