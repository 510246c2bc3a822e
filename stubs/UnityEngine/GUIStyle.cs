// Stand-in for UnityEngine's GUIStyle, GUIStyleState, RectOffset, Font and TextAnchor, written for this project:
// style settings are held; nothing is drawn with them.
using System;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8,
    }

    public class Font : Object
    {
        public Font() { name = ""; }
    }

    [Serializable]
    public class RectOffset
    {
        public int left;
        public int right;
        public int top;
        public int bottom;

        public RectOffset() { }
    }

    [Serializable]
    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor = Color.black;

        public GUIStyleState() { }
    }

    /// <summary>
    /// Only six settings here; Unity's GUIStyle also has hover and active states, margin, border
    /// and wordWrap.
    /// </summary>
    [Serializable]
    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public RectOffset padding = new RectOffset();
        public Font font;
        public int fontSize;
        public TextAnchor alignment;
        public bool richText;

        public GUIStyle() { }
    }
}
