// Stand-in for UnityEngine's Input, written for this project: key state per frame, set by the host through Engine.SetKey;
// inputString gives the characters of the keys pressed in the frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly List<KeyValuePair<KeyCode, bool>> s_Events = new List<KeyValuePair<KeyCode, bool>>();
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        internal static Vector3 s_Mouse;
        static Vector3 s_LastMouse;
        static string s_InputString = "";

        internal static void Reset()
        {
            s_Events.Clear();
            s_Held.Clear();
            s_Down.Clear();
            s_Up.Clear();
            s_Mouse = Vector3.zero;
            s_LastMouse = Vector3.zero;
            s_InputString = "";
        }

        // presses and releases since the last frame, in order; a key pressed and released in between still counts as down this frame
        internal static void BeginFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            s_InputString = "";
            foreach (KeyValuePair<KeyCode, bool> e in s_Events)
            {
                if (e.Value && s_Held.Add(e.Key))
                {
                    s_Down.Add(e.Key);
                    s_InputString += Typed(e.Key);
                }
                else if (!e.Value && s_Held.Remove(e.Key)) s_Up.Add(e.Key);
            }
            s_Events.Clear();
        }

        // the pointer's move since the last frame (the host moves it between frames)
        internal static void EndFrame() { s_LastMouse = s_Mouse; }

        // the characters typed in this frame, in order: a printable key's own character (a letter in capitals with Shift
        // held), "\b" for Backspace
        public static string inputString { get { return s_InputString; } }

        static string Typed(KeyCode key)
        {
            if (key == KeyCode.Backspace) return "\b";
            if (key < KeyCode.Space || key > KeyCode.Z) return "";
            bool shift = s_Held.Contains(KeyCode.LeftShift) || s_Held.Contains(KeyCode.RightShift);
            return shift ? ((char)key).ToString().ToUpperInvariant() : ((char)key).ToString();
        }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key) || s_Down.Contains(key); }

        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

        public static bool anyKey { get { return s_Held.Count > 0 || s_Down.Count > 0; } }

        public static bool anyKeyDown { get { return s_Down.Count > 0; } }

        // buttons 0, 1, 2 are the keys Mouse0, Mouse1, Mouse2
        public static bool GetMouseButtonUp(int button) { return s_Up.Contains(KeyCode.Mouse0 + button); }

        // the pointer in screen pixels from the bottom left, where the host last put it (Engine.SetMouse)
        public static Vector3 mousePosition { get { return s_Mouse; } }

        // the project's axes: the engine's default ones, digital (arrows and WASD), the pointer's horizontal move (a tenth
        // of its pixels, the engine's default mouse sensitivity) and "Camera" on the keys the game binds to it (Z and C);
        // any other axis (joystick) rests at 0
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal": return Axis(KeyCode.RightArrow, KeyCode.D, KeyCode.LeftArrow, KeyCode.A);
                case "Vertical": return Axis(KeyCode.UpArrow, KeyCode.W, KeyCode.DownArrow, KeyCode.S);
                case "Mouse Horizontal": return (s_Mouse.x - s_LastMouse.x) * 0.1f;
                case "Camera": return Axis(KeyCode.C, KeyCode.C, KeyCode.Z, KeyCode.Z);
                default: return 0f;
            }
        }

        static float Axis(KeyCode plus, KeyCode plus2, KeyCode minus, KeyCode minus2)
        {
            float v = 0f;
            if (GetKey(plus) || GetKey(plus2)) v += 1f;
            if (GetKey(minus) || GetKey(minus2)) v -= 1f;
            return v;
        }
    }
}
