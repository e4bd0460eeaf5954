// Stand-in for the Unity engine's Debug: each message is one line on the console; errors start with "ERROR: ".
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(Text(message));
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("ERROR: " + Text(message));
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
            Console.Out.WriteLine("DrawRay " + start + " " + dir);
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
