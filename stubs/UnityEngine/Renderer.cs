// Stand-in for UnityEngine's Renderer, MeshRenderer, SkinnedMeshRenderer and LineRenderer, written for this project.
// Nothing is drawn; materials and settings are held. As in the engine, reading `material`/`materials` gives this
// renderer its own copy of a material it shares with others, and `sharedMaterials` hands out the shared ones.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_Enabled = true;
        Material[] m_Materials = new Material[0];
        public bool castShadows = true;
        public bool receiveShadows = true;

        public Renderer() { }

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        Material OwnCopy(int i)
        {
            Material m = m_Materials[i];
            if (m == null)
            {
                m = new Material((Shader)null);
                m.name = "Default-Diffuse (Instance)";
            }
            else if (!ReferenceEquals(m.m_Owner, this))
            {
                string n = m.name;
                m = new Material(m);
                m.name = n + " (Instance)";
            }
            else return m;
            m.m_Owner = this;
            m_Materials[i] = m;
            return m;
        }

        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                return OwnCopy(0);
            }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++) OwnCopy(i);
                return (Material[])m_Materials.Clone();
            }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }
    }

    public class MeshRenderer : Renderer
    {
        public MeshRenderer() { }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Transform rootBone;
        public Mesh sharedMesh;

        public SkinnedMeshRenderer() { }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];
        float m_StartWidth = 1f;
        float m_EndWidth = 1f;

        public LineRenderer() { }

        public void SetVertexCount(int count)
        {
            var p = new Vector3[count < 0 ? 0 : count];
            System.Array.Copy(m_Positions, p, System.Math.Min(p.Length, m_Positions.Length));
            m_Positions = p;
        }

        public void SetPosition(int index, Vector3 position)
        {
            // An index outside the vertex count is silently ignored here, while Unity reports an
            // error for it.
            if (index >= 0 && index < m_Positions.Length) m_Positions[index] = position;
        }

        public void SetWidth(float start, float end)
        {
            m_StartWidth = start;
            m_EndWidth = end;
        }
    }
}
