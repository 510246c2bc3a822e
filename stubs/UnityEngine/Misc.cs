// Stand-in for UnityEngine's TextMesh, Graphics, RenderSettings and HideInInspector, written for this project.
using System;

namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = "";

        public TextMesh() { }
    }

    // immediate drawing to the screen: there is no screen, so nothing is drawn
    public static class Graphics
    {
        public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { }

        public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder,
            int topBorder, int bottomBorder, Color color, Material mat) { }
    }

    public static class RenderSettings
    {
        static float s_fogDensity = 0.01f;

        public static float fogDensity { get { return s_fogDensity; } set { s_fogDensity = value; } }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
