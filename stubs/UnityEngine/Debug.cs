// Stand-in for UnityEngine.Debug: silent unless the environment variable UNITY_LOG asks
// (UNITY_LOG=all: everything; =warning: warnings and errors; =error: errors). Output goes to stderr.
using System;

namespace UnityEngine
{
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
        /// <summary>
        /// The context is ignored here, while Unity uses it to highlight that object when the log
        /// entry is selected.
        /// </summary>
        static void Write(int level, string kind, object message, Object context)
        {
            if (Level < level) return;
            Console.Error.WriteLine(kind + (message?.ToString() ?? "Null"));
        }

        public static void Log(object message) => Write(3, "", message, null);
        public static void LogWarning(object message) => Write(2, "Warning: ", message, null);
        public static void LogError(object message) => Write(1, "Error: ", message, null);
        public static void LogException(Exception exception) => Write(1, "", exception, null);
    }
}
