// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUILayout, GUILayoutOption, GUIUtility, TextEditor, Event,
// EventType), written for this project. Nothing is drawn: a button returns true only in the OnGUI pass after
// Engine.ClickGUI named its caption (a mouse click), sliders return the value passed in, text fields too unless
// Ctrl+V pastes Engine.Clipboard; GUI.color/depth/matrix are held. The texts drawn (boxes, labels, button captions,
// text fields) are kept for one frame in Engine.GUITexts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum EventType
    {
        MouseDown = 0,
        MouseUp = 1,
        MouseMove = 2,
        MouseDrag = 3,
        KeyDown = 4,
        KeyUp = 5,
        ScrollWheel = 6,
        Repaint = 7,
        Layout = 8,
        Used = 12,
    }

    // The event OnGUI is answering. The stand-in engine calls OnGUI once a frame, as the repaint pass, so the
    // current event is a Repaint unless the engine sets another.
    public class Event
    {
        static Event s_current = new Event { type = EventType.Repaint };

        public EventType type;

        public Event() { }

        public static Event current { get { return s_current; } set { s_current = value ?? new Event { type = EventType.Repaint }; } }
    }

    public static class GUI
    {
        static Color s_color = Color.white;
        static Matrix4x4 s_matrix = Matrix4x4.identity;
        static int s_depth;
        static string s_nextControlName;
        static string s_focusedControl;

        public static Color color { get { return s_color; } set { s_color = value; } }
        public static Matrix4x4 matrix { get { return s_matrix; } set { s_matrix = value; } }
        public static int depth { get { return s_depth; } set { s_depth = value; } }

        public static void Box(Rect position, string text, GUIStyle style) { Engine.Drawn(text); }
        public static void Label(Rect position, string text) { Engine.Drawn(text); }

        public static string TextField(Rect position, string text, GUIStyle style) { return Engine.Drawn(Engine.Pasted(text)); }
        public static string TextArea(Rect position, string text, GUIStyle style) { return Engine.Drawn(Engine.Pasted(text)); }

        public static void SetNextControlName(string name) { s_nextControlName = name; }
        public static void FocusControl(string name) { s_focusedControl = name; }
    }

    public sealed class GUILayoutOption
    {
        internal readonly string m_Kind;
        internal readonly object m_Value;

        internal GUILayoutOption(string kind, object value) { m_Kind = kind; m_Value = value; }
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption("ExpandWidth", expand); }
        public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption("ExpandHeight", expand); }

        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void FlexibleSpace() { }

        public static void Label(string text, params GUILayoutOption[] options) { Engine.Drawn(text); }
        public static void Box(string text, params GUILayoutOption[] options) { Engine.Drawn(text); }
        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { Engine.Drawn(text); }

        public static bool Button(string text, params GUILayoutOption[] options) { return Engine.GUIClicked(Engine.Drawn(text)); }

        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
        {
            return value;
        }
    }

    public static class GUIUtility
    {
        static readonly Dictionary<KeyValuePair<Type, int>, object> s_stateObjects = new Dictionary<KeyValuePair<Type, int>, object>();
        static int s_keyboardControl;

        public static int keyboardControl { get { return s_keyboardControl; } set { s_keyboardControl = value; } }

        // one object of the type per control id, made on first asking and kept
        public static object GetStateObject(Type t, int controlID)
        {
            var key = new KeyValuePair<Type, int>(t, controlID);
            object o;
            if (!s_stateObjects.TryGetValue(key, out o))
            {
                o = Activator.CreateInstance(t);
                s_stateObjects[key] = o;
            }
            return o;
        }

        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
        {
            Vector3 pivot = new Vector3(pivotPoint.x, pivotPoint.y, 0f);
            GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.identity, new Vector3(scale.x, scale.y, 1f))
                * Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
        }
    }

    public class TextEditor
    {
        public string content = "";
        public int pos;
        public int selectPos;

        public TextEditor() { }

        public void SelectAll()
        {
            selectPos = 0;
            pos = content != null ? content.Length : 0;
        }
    }
}
