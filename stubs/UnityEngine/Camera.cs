// Stand-in for UnityEngine's Camera, RenderingPath and TransparencySortMode, written for this project.
// Nothing is rendered; the fields are held and the screen math is a plain perspective projection.
using System;

namespace UnityEngine
{
    public enum RenderingPath
    {
        UsePlayerSettings = -1,
        VertexLit = 0,
        Forward = 1,
        DeferredLighting = 2,
    }

    public enum TransparencySortMode
    {
        Default = 0,
        Perspective = 1,
        Orthographic = 2,
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);
        public TransparencySortMode transparencySortMode;
        public RenderingPath renderingPath = RenderingPath.Forward;
        Shader m_ReplacementShader;
        string m_ReplacementTag;

        public Camera() { }

        // the first enabled Camera on an active object tagged "MainCamera" (the scene's list read in place: scripts ask
        // for it many times a frame)
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.s_Objects)
                {
                    if (go.m_Destroyed || !go.activeSelf || go.tag != "MainCamera" || !go.InScene) continue;
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        public void SetReplacementShader(Shader shader, string replacementTag)
        {
            m_ReplacementShader = shader;
            m_ReplacementTag = replacementTag;
        }

        public void ResetReplacementShader()
        {
            m_ReplacementShader = null;
            m_ReplacementTag = null;
        }

        float Aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

        // screen pixels from the lower left; z = distance in front of the camera in world units
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            float tan = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            float z = local.z;
            float d = Math.Abs(z) < 1E-06f ? 1E-06f : z;
            float nx = local.x / (d * tan * Aspect);
            float ny = local.y / (d * tan);
            return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Transform t = transform;
            float tan = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            float nx = Screen.width > 0 ? position.x / Screen.width * 2f - 1f : 0f;
            float ny = Screen.height > 0 ? position.y / Screen.height * 2f - 1f : 0f;
            Vector3 local = new Vector3(nx * tan * Aspect, ny * tan, 1f);
            Vector3 dir = t.rotation * local;
            return new Ray(t.position + dir * nearClipPlane, dir);
        }
    }
}
