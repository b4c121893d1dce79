// Stand-in for UnityEngine.Debug: silent unless the environment variable UNITY_LOG asks
// (UNITY_LOG=all: everything; =warning: warnings and errors; =error: errors). Output goes to stderr.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        static int Level
        {
            get
            {
                switch ((Environment.GetEnvironmentVariable("UNITY_LOG") ?? "").ToLowerInvariant())
                {
                    case "all": case "1": case "log": return 3;
                    case "warning": return 2;
                    case "error": return 1;
                    default: return 0;
                }
            }
        }
        static void Write(int level, string kind, object message, Object context)
        {
            if (Level < level) return;
            Console.Error.WriteLine(kind + (message?.ToString() ?? "Null"));
        }
        public static bool isDebugBuild => true;
        public static bool developerConsoleVisible { get; set; }

        public static void Log(object message) => Write(3, "", message, null);
        public static void Log(object message, Object context) => Write(3, "", message, context);
        public static void LogFormat(string format, params object[] args) => Write(3, "", string.Format(format, args), null);
        public static void LogFormat(Object context, string format, params object[] args) => Write(3, "", string.Format(format, args), context);
        public static void LogWarning(object message) => Write(2, "Warning: ", message, null);
        public static void LogWarning(object message, Object context) => Write(2, "Warning: ", message, context);
        public static void LogWarningFormat(string format, params object[] args) => Write(2, "Warning: ", string.Format(format, args), null);
        public static void LogWarningFormat(Object context, string format, params object[] args) => Write(2, "Warning: ", string.Format(format, args), context);
        public static void LogError(object message) => Write(1, "Error: ", message, null);
        public static void LogError(object message, Object context) => Write(1, "Error: ", message, context);
        public static void LogErrorFormat(string format, params object[] args) => Write(1, "Error: ", string.Format(format, args), null);
        public static void LogErrorFormat(Object context, string format, params object[] args) => Write(1, "Error: ", string.Format(format, args), context);
        public static void LogException(Exception exception) => Write(1, "", exception, null);
        public static void LogException(Exception exception, Object context) => Write(1, "", exception, context);
        public static void LogAssertion(object message) => Write(1, "Assertion: ", message, null);
        public static void Assert(bool condition) { if (!condition) Write(1, "Assertion failed", "", null); }
        public static void Assert(bool condition, object message) { if (!condition) Write(1, "Assertion failed: ", message, null); }
        public static void Assert(bool condition, string message) { if (!condition) Write(1, "Assertion failed: ", message, null); }
        public static void Assert(bool condition, object message, Object context) { if (!condition) Write(1, "Assertion failed: ", message, context); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void Break() { }
        public static void ClearDeveloperConsole() { }
    }
}
