// Stand-in for UnityEngine's Mesh, MeshFilter and CombineInstance, written for this project: geometry is held, not drawn.
namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Bounds m_Bounds;
        internal MeshFilter m_Owner;   // the filter this copy was made for (MeshFilter.mesh)

        public Mesh() { name = ""; }

        internal Mesh Copy()
        {
            var m = new Mesh();
            m.m_Vertices = (Vector3[])m_Vertices.Clone();
            m.m_Bounds = m_Bounds;
            m.name = name + " Instance";
            return m;
        }

        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { m_Bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
            var b = new Bounds(m_Vertices[0], Vector3.zero);
            for (int i = 1; i < m_Vertices.Length; i++) b.Encapsulate(m_Vertices[i]);
            m_Bounds = b;
        }
    }

    public class MeshFilter : Component
    {
        Mesh m_Mesh;

        public MeshFilter() { }

        // as in the engine, asking for `mesh` gives this filter its own copy of a shared mesh (a new empty one if none)
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null) m_Mesh = new Mesh();
                else if (ReferenceEquals(m_Mesh.m_Owner, this)) return m_Mesh;
                else m_Mesh = m_Mesh.Copy();
                m_Mesh.m_Owner = this;
                return m_Mesh;
            }
            set { m_Mesh = value; }
        }

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }
}
