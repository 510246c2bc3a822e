// Stand-in for UnityEngine's Material and Shader, written for this project: properties are held, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        public Shader() { name = ""; }

        // the engine finds a compiled shader by name; here any name gives a shader carrying that name
        public static Shader Find(string name)
        {
            var s = new Shader();
            s.name = name;
            return s;
        }
    }

    public class Material : Object
    {
        Shader m_Shader;
        Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();
        int m_RenderQueue = 2000;
        internal Renderer m_Owner;   // the renderer this copy was made for (Renderer.material)

        public Material(Shader shader)
        {
            m_Shader = shader;
            // Only "_Color" gets a default in this stub, which is white whatever the shader. In
            // Unity a new material takes every property's default from its shader, while here
            // other colors and floats read 0 until they are set.
            m_Colors["_Color"] = Color.white;
            name = "";
        }

        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
            m_Scales = new Dictionary<string, Vector2>(source.m_Scales);
            m_RenderQueue = source.m_RenderQueue;
            name = source.name;
        }

        public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
        public int renderQueue { get { return m_RenderQueue; } set { m_RenderQueue = value; } }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public Vector2 mainTextureOffset
        {
            get { Vector2 v; return m_Offsets.TryGetValue("_MainTex", out v) ? v : Vector2.zero; }
            set { m_Offsets["_MainTex"] = value; }
        }

        public Vector2 mainTextureScale
        {
            get { Vector2 v; return m_Scales.TryGetValue("_MainTex", out v) ? v : Vector2.one; }
            set { m_Scales["_MainTex"] = value; }
        }

        public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }

        // a property never set reads as (0,0,0,0), as the engine gives for a property the shader lacks
        public Color GetColor(string propertyName)
        {
            Color c;
            return m_Colors.TryGetValue(propertyName, out c) ? c : new Color(0f, 0f, 0f, 0f);
        }

        public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }

        public float GetFloat(string propertyName)
        {
            float f;
            return m_Floats.TryGetValue(propertyName, out f) ? f : 0f;
        }

        public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }

        public Texture GetTexture(string propertyName)
        {
            Texture t;
            return m_Textures.TryGetValue(propertyName, out t) ? t : null;
        }
    }
}
