// Stand-in for UnityEngine's Transform, written for this project: the hierarchy and local/world position, rotation, scale
// (and a count of when it last moved, so a collider keeps its world box until then).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each transform keeps only its local position, rotation and scale, and world values are
    /// rebuilt on each read by walking up m_Parent. Every change stamps m_Moved from the shared
    /// counter s_Moves, so a larger stamp means a later move.
    /// </summary>
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        // when this transform last moved (a count of all moves), so a collider knows when its box is stale
        internal int m_Moved;
        internal static int s_Moves;

        void Moved() { m_Moved = ++s_Moves; }

        internal Transform() { }

        internal Transform Root()
        {
            Transform t = this;
            while ((object)t.m_Parent != null) t = t.m_Parent;
            return t;
        }

        // setting it keeps the world position, rotation and (roughly) scale, as the engine does
        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                if ((object)value == (object)m_Parent) return;
                Vector3 p = position;
                Quaternion r = rotation;
                Vector3 s = LossyScale();
                if ((object)m_Parent != null) m_Parent.m_Children.Remove(this);
                m_Parent = value;
                Moved();
                if ((object)value != null) value.m_Children.Add(this);
                position = p;
                rotation = r;
                Vector3 ps = (object)value == null ? Vector3.one : value.LossyScale();
                m_LocalScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
                Engine.RefreshTree(m_GameObject);
            }
        }

        static float Div(float a, float b) { return b == 0f ? a : a / b; }

        /// <summary>
        /// This multiplies the local scales up the chain and ignores rotation, so under a rotated
        /// parent with uneven scale it can differ from Unity's lossyScale.
        /// </summary>
        Vector3 LossyScale()
        {
            Vector3 s = m_LocalScale;
            for (Transform t = m_Parent; (object)t != null; t = t.m_Parent) s = Vector3.Scale(s, t.m_LocalScale);
            return s;
        }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index) { return m_Children[index]; }

        // a direct child by name (inactive ones too)
        public Transform Find(string name)
        {
            // Only a direct child's exact name matches here. Unity's Find also follows a slash
            // path such as "a/b" down the hierarchy, which finds nothing here.
            foreach (Transform t in m_Children)
                if (!t.m_Destroyed && t.m_GameObject.name == name) return t;
            return null;
        }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; Moved(); } }

        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; Moved(); } }

        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; Moved(); } }

        public Vector3 position
        {
            get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = (object)m_Parent == null ? value : m_Parent.InversePoint(value); Moved(); }
        }

        public Quaternion rotation
        {
            get { return (object)m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = (object)m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; Moved(); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); Moved(); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 right { get { return rotation * Vector3.right; } }

        // local point -> world point
        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
            return (object)m_Parent == null ? p : m_Parent.TransformPoint(p);
        }

        // world point -> local point
        internal Vector3 InversePoint(Vector3 position)
        {
            Vector3 p = (object)m_Parent == null ? position : m_Parent.InversePoint(position);
            p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(Div(p.x, m_LocalScale.x), Div(p.y, m_LocalScale.y), Div(p.z, m_LocalScale.z));
        }

        // Euler angles in degrees, about the object's own axes
        public void Rotate(Vector3 eulerAngles) { m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulerAngles); Moved(); }

        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.World) rotation = Quaternion.AngleAxis(angle, axis) * rotation;
            else m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
            Moved();
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }
}
