// Stand-in for UnityEngine's Collision and ContactPoint, written for this project (only the members the game uses).
// The physics step (Physics.Simulate) makes one for each side of a contact: the other collider, and one contact point
// on the face where the boxes meet.
namespace UnityEngine
{
    public struct ContactPoint
    {
        internal Vector3 m_Point;
        internal Collider m_OtherCollider;

        public Vector3 point { get { return m_Point; } }
        public Collider otherCollider { get { return m_OtherCollider; } }
    }

    public class Collision
    {
        internal Collider m_Collider;
        internal ContactPoint[] m_Contacts = new ContactPoint[0];

        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
        public GameObject gameObject { get { return m_Collider != null ? m_Collider.gameObject : null; } }
        public ContactPoint[] contacts { get { return m_Contacts; } }
    }
}
