// Stand-in for UnityEngine's Physics, written for this project. Not a physics engine: the world is the boxes (bounds)
// of the enabled colliders of active objects in the scene, each on its object's layer. Every cast sweeps a box along a
// line against those boxes (a point for Raycast and Linecast, the radius for SphereCast and SphereCastAll, the body's
// box for Rigidbody.SweepTest) on the mask's layers (no mask: all but Ignore Raycast, layer 2); boxes that only touch
// are not hit, nor a box the cast starts inside (SphereCastAll reports that one at distance 0 with a zero point, as the
// engine does); where one hit is returned it is the nearest. Each physics step (Simulate, after FixedUpdate) speeds the
// non-kinematic bodies that use gravity by it and moves them by their velocity; such a body's box that enters a non-trigger box (not its own, not on a layer
// pair given to IgnoreLayerCollision) is pushed back along the shallowest horizontal axis, that velocity component
// zeroed, and both get OnCollisionEnter, then OnCollisionStay while it stays in; a trigger's box overlapping another
// collider's box, one of the two (and not both) moving with a Rigidbody, sends both OnTriggerEnter, OnTriggerStay each
// step, OnTriggerExit when they part (or one is disabled or destroyed). The messages reach the collider's object and
// its body's. No forces but gravity, no friction or rotation of shapes; solverIterationCount only holds its value.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        const int DefaultMask = ~(1 << 2);
        const float Skin = 1e-4f;   // overlaps thinner than this are touching
        static Vector3 s_gravity = new Vector3(0f, -9.81f, 0f);
        static int s_solverIterationCount = 6;
        static readonly bool[,] s_Ignored = new bool[32, 32];
        static HashSet<(Collider, Collider)> s_Triggers = new HashSet<(Collider, Collider)>();
        // the same pairs in the order they were found, so the messages go out in the same order in every run (a set of
        // objects is ordered by their hash codes, which differ from run to run)
        static List<(Collider, Collider)> s_TriggerOrder = new List<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> s_Contacts = new HashSet<(Collider, Collider)>();

        public static Vector3 gravity { get { return s_gravity; } set { s_gravity = value; } }
        public static int solverIterationCount { get { return s_solverIterationCount; } set { s_solverIterationCount = value; } }

        public static void IgnoreLayerCollision(int layer1, int layer2) { s_Ignored[layer1, layer2] = s_Ignored[layer2, layer1] = true; }

        // the layers that collide with this one
        internal static int CollidingWith(int layer)
        {
            int mask = 0;
            for (int i = 0; i < 32; i++)
                if (!s_Ignored[layer, i]) mask |= 1 << i;
            return mask;
        }

        internal static void Reset()
        {
            System.Array.Clear(s_Ignored);
            s_Triggers.Clear();
            s_TriggerOrder.Clear();
            s_Contacts.Clear();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Nearest(origin, Vector3.zero, direction, Mathf.Infinity, DefaultMask, out hitInfo);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            return Nearest(origin, Vector3.zero, direction, distance, DefaultMask, out hitInfo);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Nearest(origin, Vector3.zero, direction, distance, layerMask, out hitInfo);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            RaycastHit hit;
            return Nearest(origin, Vector3.zero, direction, distance, layerMask, out hit);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Nearest(ray.origin, Vector3.zero, ray.direction, distance, layerMask, out hitInfo);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layermask)
        {
            return Sweep(origin, Vector3.zero, direction, distance, layermask, false).ToArray();
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
        {
            RaycastHit hit;
            return Nearest(start, Vector3.zero, end - start, (end - start).magnitude, layerMask, out hit);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            return Nearest(start, Vector3.zero, end - start, (end - start).magnitude, DefaultMask, out hitInfo);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            return Nearest(start, Vector3.zero, end - start, (end - start).magnitude, layerMask, out hitInfo);
        }

        public static bool SphereCast(Ray ray, float radius, float distance, int layerMask)
        {
            RaycastHit hit;
            return Nearest(ray.origin, Vector3.one * radius, ray.direction, distance, layerMask, out hit);
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance, int layerMask)
        {
            return Sweep(origin, Vector3.one * radius, direction, distance, layerMask, true).ToArray();
        }

        static bool Nearest(Vector3 origin, Vector3 half, Vector3 direction, float distance, int layerMask, out RaycastHit hitInfo)
        {
            return First(Sweep(origin, half, direction, distance, layerMask, false), out hitInfo);
        }

        internal static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            for (int i = 0; i < hits.Count; i++)
                if (i == 0 || hits[i].distance < hitInfo.distance) hitInfo = hits[i];
            return hits.Count > 0;
        }

        internal static bool Live(Collider c)
        {
            Vector3 min, max;
            return c.Box(out min, out max);
        }

        // a box of half size `half` swept from origin along direction against the world's boxes on the mask's layers
        // (but those under `skip`)
        internal static List<RaycastHit> Sweep(Vector3 origin, Vector3 half, Vector3 direction, float distance, int layerMask, bool startInside, Transform skip = null)
        {
            var hits = new List<RaycastHit>();
            Vector3 d = direction.normalized;
            if (d.sqrMagnitude == 0f) return hits;
            foreach (Collider c in Collider.s_All)
            {
                Vector3 min, max;
                if ((layerMask & (1 << c.m_GameObject.layer)) == 0 || !c.Box(out min, out max) || ((object)skip != null && Under(c.transform, skip))) continue;
                RaycastHit hit;
                if (Hit(c, min, max, origin, half, d, distance, startInside, out hit)) hits.Add(hit);
            }
            return hits;
        }

        internal static bool Under(Transform t, Transform root)
        {
            for (; (object)t != null; t = t.m_Parent)
                if ((object)t == root) return true;
            return false;
        }

        // the box swept against one collider's box (min, max): the box grown by the half size, against the centre's line (slab test)
        internal static bool Hit(Collider c, Vector3 min, Vector3 max, Vector3 origin, Vector3 half, Vector3 d, float distance, bool startInside, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float enter = 0f, exit = distance;
            bool inside = true;
            if (!Slab(origin.x, d.x, min.x - half.x, max.x + half.x, ref enter, ref exit, ref inside)
                || !Slab(origin.y, d.y, min.y - half.y, max.y + half.y, ref enter, ref exit, ref inside)
                || !Slab(origin.z, d.z, min.z - half.z, max.z + half.z, ref enter, ref exit, ref inside)) return false;
            if (inside && !startInside) return false;
            hit.m_Collider = c;
            hit.distance = enter;
            // starting inside: distance 0 and a zero point, as the engine reports it
            if (enter > 0f)
            {
                Vector3 centre = origin + d * enter;
                hit.point = new Vector3(Mathf.Clamp(centre.x, min.x, max.x), Mathf.Clamp(centre.y, min.y, max.y), Mathf.Clamp(centre.z, min.z, max.z));
            }
            return true;
        }

        // one axis of the slab test: narrows [enter, exit] to where the line is between lo and hi; false when they miss
        // (or only touch)
        static bool Slab(float o, float v, float lo, float hi, ref float enter, ref float exit, ref bool inside)
        {
            inside &= o > lo && o < hi;
            if (Mathf.Abs(v) < 1e-6f) return o > lo && o < hi;
            float t1 = (lo - o) / v, t2 = (hi - o) / v;
            if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
            enter = Mathf.Max(enter, t1);
            exit = Mathf.Min(exit, t2);
            return enter < exit;
        }

        // ---- the physics step ----

        // the body a collider moves with: the nearest Rigidbody on its object or a parent (of these bodies)
        static Rigidbody Body(Collider c, Dictionary<Transform, Rigidbody> bodies)
        {
            Rigidbody r;
            for (Transform t = c.m_GameObject.m_Transform; (object)t != null; t = t.m_Parent)
                if (bodies.TryGetValue(t, out r)) return r;
            return null;
        }

        static Dictionary<Transform, Rigidbody> Bodies()
        {
            var bodies = new Dictionary<Transform, Rigidbody>();
            foreach (Rigidbody r in Rigidbody.s_Bodies)
                if (!r.m_Destroyed && (object)r.m_GameObject != null) bodies[r.m_GameObject.m_Transform] = r;
            return bodies;
        }

        // how deep two boxes overlap on each axis (more than Skin on all three: they overlap)
        static Vector3 Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
        {
            return new Vector3(Mathf.Min(amax.x, bmax.x) - Mathf.Max(amin.x, bmin.x), Mathf.Min(amax.y, bmax.y) - Mathf.Max(amin.y, bmin.y),
                Mathf.Min(amax.z, bmax.z) - Mathf.Max(amin.z, bmin.z));
        }

        static bool Overlaps(Vector3 o) { return o.x > Skin && o.y > Skin && o.z > Skin; }

        // the middle of where two boxes overlap
        static Vector3 Middle(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
        {
            return new Vector3(Mathf.Max(amin.x, bmin.x) + Mathf.Min(amax.x, bmax.x), Mathf.Max(amin.y, bmin.y) + Mathf.Min(amax.y, bmax.y),
                Mathf.Max(amin.z, bmin.z) + Mathf.Min(amax.z, bmax.z)) * 0.5f;
        }

        // one step: bodies move and stop at what they enter, then the collision and trigger messages
        internal static void Simulate(float dt)
        {
            Rigidbody.s_Bodies.RemoveAll(b => b.m_Destroyed);
            Collider.s_All.RemoveAll(c => c.m_Destroyed);
            var world = new List<Collider>();
            var mins = new List<Vector3>();
            var maxs = new List<Vector3>();
            foreach (Collider c in Collider.s_All)
            {
                Vector3 min, max;
                if (!c.Box(out min, out max)) continue;
                world.Add(c);
                mins.Add(min);
                maxs.Add(max);
            }
            // the body of each collider, found when asked
            Dictionary<Transform, Rigidbody> all = Bodies();
            var bodies = new Rigidbody[world.Count];
            var known = new bool[world.Count];
            Func<int, Rigidbody> body = k =>
            {
                if (!known[k]) bodies[k] = Body(world[k], all);
                known[k] = true;
                return bodies[k];
            };

            var contacts = new List<(Collider, Collider, Vector3)>();
            foreach (Rigidbody b in Rigidbody.s_Bodies.ToArray())
            {
                GameObject go = b.m_GameObject;
                if (b.isKinematic || (object)go == null || go.m_Destroyed || !go.activeInHierarchy || !go.InScene) continue;
                if (b.useGravity) b.velocity += s_gravity * dt;
                if (b.velocity.x != 0f || b.velocity.y != 0f || b.velocity.z != 0f) b.transform.position += b.velocity * dt;
                foreach (Collider own in go.GetComponentsInChildren<Collider>())
                {
                    int i = world.IndexOf(own);
                    Vector3 min, max;
                    if (i < 0 || body(i) != (object)b || !own.Box(out min, out max)) continue;
                    for (int j = 0; j < world.Count; j++)
                    {
                        Collider other = world[j];
                        if (other.isTrigger || s_Ignored[own.m_GameObject.layer, other.m_GameObject.layer]) continue;
                        Vector3 o = Overlap(min, max, mins[j], maxs[j]);
                        if (!Overlaps(o) || body(j) == (object)b) continue;
                        // pushed back out along the shallower horizontal axis; the contact is the middle of where they
                        // overlapped, on the face they meet at
                        Vector3 push = Vector3.zero, point = Middle(min, max, mins[j], maxs[j]), v = b.velocity;
                        if (o.x < o.z)
                        {
                            push.x = min.x + max.x < mins[j].x + maxs[j].x ? -o.x : o.x;
                            point.x = push.x < 0f ? mins[j].x : maxs[j].x;
                            if (v.x * push.x < 0f) v.x = 0f;
                        }
                        else
                        {
                            push.z = min.z + max.z < mins[j].z + maxs[j].z ? -o.z : o.z;
                            point.z = push.z < 0f ? mins[j].z : maxs[j].z;
                            if (v.z * push.z < 0f) v.z = 0f;
                        }
                        b.velocity = v;
                        b.transform.position += push;
                        own.Box(out min, out max);
                        contacts.Add((own, other, point));
                    }
                    mins[i] = min;
                    maxs[i] = max;
                }
            }

            var touching = new HashSet<(Collider, Collider)>();
            foreach ((Collider own, Collider other, Vector3 point) in contacts)
            {
                bool stay = s_Contacts.Contains((own, other));
                touching.Add((own, other));
                Collide(own, other, point, stay, all);
                Collide(other, own, point, stay, all);
            }
            s_Contacts = touching;

            var overlapping = new HashSet<(Collider, Collider)>();
            var order = new List<(Collider, Collider)>();
            for (int i = 0; i < world.Count; i++)
            {
                Vector3 min, max;
                if (!world[i].isTrigger || !world[i].Box(out min, out max)) continue;
                for (int j = 0; j < world.Count; j++)
                {
                    if (j == i || (world[j].isTrigger && j < i) || !Overlaps(Overlap(min, max, mins[j], maxs[j])) || body(i) == (object)body(j)) continue;
                    overlapping.Add((world[i], world[j]));
                    order.Add((world[i], world[j]));
                }
            }
            foreach ((Collider a, Collider b) in order)
            {
                bool stay = s_Triggers.Contains((a, b));
                Send(a, stay ? Engine.Messages.TriggerStay : Engine.Messages.TriggerEnter, b, all);
                Send(b, stay ? Engine.Messages.TriggerStay : Engine.Messages.TriggerEnter, a, all);
            }
            foreach ((Collider a, Collider b) in s_TriggerOrder)
            {
                if (overlapping.Contains((a, b))) continue;
                Send(a, Engine.Messages.TriggerExit, b, all);
                Send(b, Engine.Messages.TriggerExit, a, all);
            }
            s_Triggers = overlapping;
            s_TriggerOrder = order;
        }

        // what one side of a contact is told of the other
        static void Collide(Collider to, Collider other, Vector3 point, bool stay, Dictionary<Transform, Rigidbody> bodies)
        {
            var c = new Collision();
            c.m_Collider = other;
            c.m_Contacts = new ContactPoint[] { new ContactPoint { m_Point = point, m_OtherCollider = other } };
            Send(to, stay ? Engine.Messages.CollisionStay : Engine.Messages.CollisionEnter, c, bodies);
        }

        // to the collider's object, and to its body's object (of the step's bodies) if that is another
        static void Send(Collider to, int message, object arg, Dictionary<Transform, Rigidbody> bodies)
        {
            if (to.m_Destroyed || to.m_GameObject.m_Destroyed) return;
            Engine.SendContact(to.m_GameObject, message, arg);
            Rigidbody body = Body(to, bodies);
            if ((object)body != null && body.m_GameObject != (object)to.m_GameObject) Engine.SendContact(body.m_GameObject, message, arg);
        }
    }
}
