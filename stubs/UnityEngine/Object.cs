// Stand-in for UnityEngine's Object, written for this project: name, the engine's null rules, Instantiate/Destroy.
using System;

namespace UnityEngine
{
    public class Object
    {
        string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        // as in the engine: a destroyed object equals null, and null equals a destroyed object
        static bool IsDead(Object o) { return (object)o == null || o.m_Destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == (object)b) return true;
            if ((object)a == null) return b.m_Destroyed;
            if ((object)b == null) return a.m_Destroyed;
            return false;
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsDead(o); }

        public static Object Instantiate(Object original) { return Engine.Instantiate(original, false, default(Vector3), default(Quaternion)); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Instantiate(original, true, position, rotation);
        }

        // at the end of the frame
        public static void Destroy(Object obj) { Engine.Destroy(obj); }

        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component) go = ((Component)target).m_GameObject;
            if ((object)go != null) go.m_Transform.Root().m_GameObject.m_DontDestroy = true;
        }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

        public override string ToString()
        {
            return m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";
        }
    }
}
