// Stand-in for UnityEngine's Application, written for this project: scene loads go through Engine; web calls only log.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static string s_DataPath;
        internal static bool s_DataPathMade;

        // replaces the scene at the end of the frame (see Engine)
        public static void LoadLevel(string name) { Engine.QueueLoad(name); }

        public static string loadedLevelName { get; internal set; } = "";

        public static bool isWebPlayer { get { return false; } }

        public static bool isEditor { get { return false; } }

        // one folder, set by Engine.Reset; made when first asked for
        public static string dataPath
        {
            get
            {
                if (s_DataPath == null) s_DataPath = Path.Combine(Environment.CurrentDirectory, "data");
                if (!s_DataPathMade)
                {
                    Directory.CreateDirectory(s_DataPath);
                    s_DataPathMade = true;
                }
                return s_DataPath;
            }
        }

        // no web page hosts this build
        public static void ExternalEval(string script) { Console.WriteLine("Application.ExternalEval: " + script); }

        public static void ExternalCall(string functionName, params object[] args)
        {
            Console.WriteLine("Application.ExternalCall: " + functionName + "(" + string.Join(", ", args ?? new object[0]) + ")");
        }

        public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL: " + url); }

        public static void Quit() { Engine.QuitRequested = true; }
    }
}
