// Stand-in for the Unity engine (UnityEngine): Debug logging to the console. Not the engine; just enough for the scripts.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(Text(message));
        public static void LogWarning(object message) => Console.WriteLine("[Warning] " + Text(message));
        public static void LogError(object message) => Console.Error.WriteLine("[Error] " + Text(message));
        public static void LogError(object message, Object context) => LogError(message);

        static string Text(object message) => message?.ToString() ?? "Null";
    }
}
