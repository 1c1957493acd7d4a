// Stand-in for Unity's UnityEngine.Debug: the log goes to the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Plain Log lines are written only when this is on; warnings and errors always are.</summary>
        public static bool LogToConsole { get; set; } = true;

        public static bool isDebugBuild => true;

        public static bool developerConsoleVisible { get; set; }

        public static void Log(object message)
        {
            if (LogToConsole)
                Console.WriteLine(message);
        }

        public static void Log(object message, Object context) => Log(message);

        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);

        public static void LogWarning(object message, Object context) => LogWarning(message);

        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);

        public static void LogError(object message, Object context) => LogError(message);

        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);

        public static void LogException(Exception exception, Object context) => LogException(exception);
    }
}
