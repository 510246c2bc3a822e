// Stand-in for UnityEngine's Rigidbody, written for this project: physics is not simulated; the values are held and
// position moves go straight to the transform. As the engine does after each FixedUpdate, a body in the scene moves by
// its velocity (no colliders meet it, and gravity is not applied since no floor would hold it up).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;

        internal static readonly List<Rigidbody> s_Bodies = new List<Rigidbody>();

        public Rigidbody() { s_Bodies.Add(this); }

        // one physics step
        internal static void Integrate(float dt)
        {
            s_Bodies.RemoveAll(b => b.m_Destroyed);
            foreach (Rigidbody b in s_Bodies.ToArray())
            {
                GameObject go = b.m_GameObject;
                if (b.isKinematic || (object)go == null || go.m_Destroyed || !go.activeInHierarchy || !go.InScene) continue;
                if (b.velocity.x != 0f || b.velocity.y != 0f || b.velocity.z != 0f) b.transform.position += b.velocity * dt;
            }
        }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public void MovePosition(Vector3 position) { transform.position = position; }

        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

        // no other bodies exist for the sweep to meet
        public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }
}
