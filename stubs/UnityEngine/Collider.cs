// Stand-in for UnityEngine's Collider, BoxCollider and CapsuleCollider, written for this project.
// Nothing collides; `bounds` is the world box around the collider's shape (from its transform), since the game
// lays things out by comparing bounds (and Physics.SphereCastAll sweeps against it).
namespace UnityEngine
{
    public class Collider : Component
    {
        bool m_Enabled = true;
        public bool isTrigger;

        internal static readonly System.Collections.Generic.List<Collider> s_All = new System.Collections.Generic.List<Collider>();

        public Collider() { s_All.Add(this); }

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        // the shape in local space: a box with this center and size
        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal virtual Vector3 LocalSize { get { return Vector3.zero; } }

        public Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector3 c = LocalCenter, h = LocalSize * 0.5f;
                var b = new Bounds(t.TransformPoint(c), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    var corner = new Vector3((i & 1) != 0 ? h.x : -h.x, (i & 2) != 0 ? h.y : -h.y, (i & 4) != 0 ? h.z : -h.z);
                    b.Encapsulate(t.TransformPoint(c + corner));
                }
                return b;
            }
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public BoxCollider() { }

        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return size; } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;   // 0 = x, 1 = y, 2 = z

        public CapsuleCollider() { }

        internal override Vector3 LocalCenter { get { return center; } }

        internal override Vector3 LocalSize
        {
            get
            {
                float d = radius * 2f, l = height > d ? height : d;
                return new Vector3(direction == 0 ? l : d, direction == 1 ? l : d, direction == 2 ? l : d);
            }
        }
    }
}
