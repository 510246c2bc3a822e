// Stand-in for UnityEngine's Debug, written for this project: Log writes a line to standard output; drawing does nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
