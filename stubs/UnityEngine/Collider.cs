// Stand-in for UnityEngine's Collider, BoxCollider and CapsuleCollider, written for this project.
// `bounds` is the world box around the collider's shape (from its transform): the game lays things out by comparing
// bounds, and the stand-in's Physics is a world of these boxes (Raycast here tests this one box alone). The box is
// kept until the shape or a transform on the way up changes.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool m_Enabled = true;
        public bool isTrigger;
        Vector3 m_Min, m_Max, m_BoxCenter, m_BoxSize;
        int m_BoxStamp = -1;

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
                Vector3 min, max;
                Box(out min, out max);
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        // the world box's corners; false when the collider is not in the physics world (disabled, or its object
        // destroyed, inactive or a prefab's)
        internal bool Box(out Vector3 min, out Vector3 max)
        {
            Transform t = m_GameObject.m_Transform;
            bool live = m_Enabled && !m_Destroyed && !m_GameObject.m_Destroyed;
            int moved = 0;
            for (Transform p = t; (object)p != null; p = p.m_Parent)
            {
                live &= p.m_GameObject.m_ActiveSelf && !p.m_GameObject.m_Prefab;
                if (p.m_Moved > moved) moved = p.m_Moved;
            }
            Vector3 c = LocalCenter, size = LocalSize;
            if (moved > m_BoxStamp || !c.Equals(m_BoxCenter) || !size.Equals(m_BoxSize))
            {
                // the centre and the three half axes in the world; the box holds their reach on each axis
                Vector3 h = size * 0.5f, w = t.TransformPoint(c);
                Vector3 ax = t.TransformPoint(c + new Vector3(h.x, 0f, 0f)) - w, ay = t.TransformPoint(c + new Vector3(0f, h.y, 0f)) - w,
                    az = t.TransformPoint(c + new Vector3(0f, 0f, h.z)) - w;
                var e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                    Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
                m_Min = w - e;
                m_Max = w + e;
                m_BoxCenter = c;
                m_BoxSize = size;
                m_BoxStamp = Transform.s_Moves;
            }
            min = m_Min;
            max = m_Max;
            return live;
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            Vector3 min, max;
            return Box(out min, out max) && Physics.Hit(this, min, max, ray.origin, Vector3.zero, ray.direction, distance, false, out hitInfo);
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
