// Stand-in for UnityEngine's Time, written for this project: a fixed step per frame (Engine.FrameTime), so runs repeat exactly.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;        // scaled, at the start of this frame
        internal static double s_FixedTime;
        internal static double s_Realtime;
        internal static bool s_InFixed;
        static int s_FrameCount;
        static float s_TimeScale = 1f;
        static float s_FixedDeltaTime = 0.02f;
        static float s_MaximumDeltaTime = 1f / 3f;

        internal static void Reset()
        {
            s_Time = s_FixedTime = s_Realtime = 0;
            s_InFixed = false;
            s_FrameCount = 0;
            s_TimeScale = 1f;
            s_FixedDeltaTime = 0.02f;
            s_MaximumDeltaTime = 1f / 3f;
        }

        internal static void BeginFrame()
        {
            s_FrameCount++;
            s_Time += Engine.FrameTime * s_TimeScale;
            s_Realtime += Engine.FrameTime;
        }

        // inside FixedUpdate: the fixed step, as in the engine
        public static float deltaTime { get { return s_InFixed ? s_FixedDeltaTime : Engine.FrameTime * s_TimeScale; } }

        public static float time { get { return (float)(s_InFixed ? s_FixedTime : s_Time); } }

        // unscaled; advances by Engine.FrameTime each frame
        public static float realtimeSinceStartup { get { return (float)s_Realtime; } }

        public static int frameCount { get { return s_FrameCount; } }

        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value; } }

        public static float fixedDeltaTime { get { return s_FixedDeltaTime; } set { s_FixedDeltaTime = value; } }

        public static float maximumDeltaTime { get { return s_MaximumDeltaTime; } set { s_MaximumDeltaTime = value; } }
    }
}
