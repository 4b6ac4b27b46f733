// Stand-in for the Unity engine's console (UnityEngine.Debug): each line goes to Sink, the console by default.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Where logged lines go; the start program prints them, a test may collect them.</summary>
        public static Action<string> Sink = Console.WriteLine;

        public static void Log(object message) { Sink(message?.ToString() ?? "Null"); }
        public static void LogError(object message) { Sink("Error: " + message); }
        public static void LogException(Exception exception) { Sink("Exception: " + exception); }
    }
}
