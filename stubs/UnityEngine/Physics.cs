// Stand-in for UnityEngine's Physics, written for this project: the physics world is not rebuilt, so every cast hits
// nothing, but for SphereCastAll (the hero's reach: what lies around him, seen from above), which sweeps the sphere
// against the world boxes (bounds) of the enabled colliders in the scene on the mask's layers.
namespace UnityEngine
{
    public static class Physics
    {
        static Vector3 s_gravity = new Vector3(0f, -9.81f, 0f);
        static int s_solverIterationCount = 6;

        public static Vector3 gravity { get { return s_gravity; } set { s_gravity = value; } }
        public static int solverIterationCount { get { return s_solverIterationCount; } set { s_solverIterationCount = value; } }

        public static void IgnoreLayerCollision(int layer1, int layer2) { }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { return false; }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layermask) { return new RaycastHit[0]; }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) { return false; }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool SphereCast(Ray ray, float radius, float distance, int layerMask) { return false; }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance, int layerMask)
        {
            var hits = new System.Collections.Generic.List<RaycastHit>();
            Vector3 d = direction.normalized;
            float[] o3 = { origin.x, origin.y, origin.z }, d3 = { d.x, d.y, d.z };
            Collider.s_All.RemoveAll(c => c.m_Destroyed);
            foreach (Collider c in Collider.s_All)
            {
                GameObject go = c.m_GameObject;
                if (!c.enabled || (object)go == null || go.m_Destroyed || !go.activeInHierarchy || !go.InScene || (layerMask & (1 << go.layer)) == 0) continue;
                Bounds b = c.bounds;
                Vector3 min = b.min, max = b.max;
                float[] min3 = { min.x, min.y, min.z }, max3 = { max.x, max.y, max.z };
                // the sphere's centre against the box grown by the radius (slab test)
                float enter = 0f, exit = distance;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = o3[axis], v = d3[axis], lo = min3[axis] - radius, hi = max3[axis] + radius;
                    if (Mathf.Abs(v) < 1e-6f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                    enter = Mathf.Max(enter, t1);
                    exit = Mathf.Min(exit, t2);
                    miss = enter > exit;
                }
                if (miss) continue;
                var hit = new RaycastHit();
                hit.m_Collider = c;
                hit.distance = enter;
                // touching at the start: distance 0 and a zero point, as the engine reports it
                if (enter > 0f)
                {
                    Vector3 centre = origin + d * enter;
                    hit.point = new Vector3(Mathf.Clamp(centre.x, min.x, max.x), Mathf.Clamp(centre.y, min.y, max.y), Mathf.Clamp(centre.z, min.z, max.z));
                }
                hits.Add(hit);
            }
            return hits.ToArray();
        }
    }
}
