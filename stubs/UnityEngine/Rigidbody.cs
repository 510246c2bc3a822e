// Stand-in for UnityEngine's Rigidbody, written for this project: the values are held and position moves go straight
// to the transform. Each physics step (Physics.Simulate) speeds a non-kinematic body in the scene by gravity (if it uses
// it), moves it by its velocity and stops it at the boxes it enters. SweepTest sweeps the boxes of the
// body's own colliders against the others (Physics' box world).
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

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public void MovePosition(Vector3 position) { transform.position = position; }

        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

        // the nearest collider (not a trigger, not the body's own, nor on a layer its collider ignores) that a box of the
        // body's own colliders meets when moved this far along the direction
        public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider own in m_GameObject.GetComponentsInChildren<Collider>())
            {
                if (own.isTrigger || !Physics.Live(own)) continue;
                Bounds box = own.bounds;
                foreach (RaycastHit hit in Physics.Sweep(box.center, box.extents, direction, distance, Physics.CollidingWith(own.m_GameObject.layer), false, transform))
                    if (!hit.collider.isTrigger) hits.Add(hit);
            }
            return Physics.First(hits, out hitInfo);
        }
    }
}
