// Stand-in for UnityEngine's Screen and Resolution, written for this project: a 1280x720 window whose values are held.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;
    }

    public static class Screen
    {
        static int s_width = 1280;
        static int s_height = 720;
        static bool s_fullScreen;
        static bool s_lockCursor;

        /// <summary>
        /// Width and height can be assigned directly here; in Unity they are read-only and change
        /// only through SetResolution.
        /// </summary>
        public static int width { get { return s_width; } set { s_width = value; } }
        public static int height { get { return s_height; } set { s_height = value; } }
        public static bool fullScreen { get { return s_fullScreen; } set { s_fullScreen = value; } }
        public static bool lockCursor { get { return s_lockCursor; } set { s_lockCursor = value; } }

        public static Resolution[] resolutions
        {
            get
            {
                // This always returns the same five modes at 60 Hz, whatever the display is; Unity
                // reports the modes the monitor actually supports.
                int[,] sizes = { { 1024, 768 }, { 1280, 720 }, { 1366, 768 }, { 1600, 900 }, { 1920, 1080 } };
                var r = new Resolution[sizes.GetLength(0)];
                for (int i = 0; i < r.Length; i++)
                {
                    r[i].width = sizes[i, 0];
                    r[i].height = sizes[i, 1];
                    r[i].refreshRate = 60;
                }
                return r;
            }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The new size takes effect at once here; in Unity a resolution switch happens only
            // when the current frame finishes.
            s_width = width;
            s_height = height;
            s_fullScreen = fullscreen;
        }
    }
}
