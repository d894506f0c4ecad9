// Stand-in for UnityEngine's Debug (engine not rebuilt): log lines go to standard output
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message); }
        /// <summary>
        /// Unlike Unity's error log, only this prefix marks it as an error.
        /// </summary>
        public static void LogError(object message) { Console.Out.WriteLine("ERROR: " + message); }
        public static void LogException(Exception exception) { Console.Out.WriteLine("ERROR: " + exception); }
    }
}
