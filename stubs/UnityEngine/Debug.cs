// Stand-in for UnityEngine.Debug: warnings and errors go to standard error; Log goes to standard output only when ZALNOLOR_LOG=1.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        private static readonly bool LogEnabled = Environment.GetEnvironmentVariable("ZALNOLOR_LOG") == "1";

        public static void Log(object message)
        {
            if (LogEnabled)
            {
                Console.Out.WriteLine(message);
            }
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }
}
