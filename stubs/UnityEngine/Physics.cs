// Stand-in for UnityEngine's Physics, written for this project: the physics world is not rebuilt, so every cast hits nothing.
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

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance, int layerMask) { return new RaycastHit[0]; }
    }
}
