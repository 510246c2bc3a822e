// Stand-in for UnityEngine's GameObject, written for this project: components, tag/layer, active state, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal Transform m_Transform;
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_Prefab;        // a template outside the scene: no messages, not found by Find
        internal bool m_DontDestroy;
        string m_Tag = "Untagged";
        int m_Layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Engine.Register(this);
        }

        public Transform transform { get { return m_Transform; } }

        /// <summary>
        /// Any string is stored as the tag in this stub, while Unity throws when the tag is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }

        public int layer { get { return m_Layer; } set { m_Layer = value; } }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        // stand-in only: true when this object or one of its parents is a prefab (a template outside the scene)
        public bool isPrefab
        {
            get { return !InScene; }
            set { m_Prefab = value; Engine.RefreshTree(this); }
        }

        internal bool InScene
        {
            get
            {
                for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
                    if (t.m_GameObject.m_Prefab) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Engine.RefreshTree(this);
        }

        public bool CompareTag(string tag) { return m_Tag == tag; }

        public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }

        public T AddComponent<T>() where T : Component { return (T)Engine.AddComponent(this, typeof(T)); }

        public Component GetComponent(Type type)
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                Component c = m_Components[i];
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component GetComponent(string type)
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                Component c = m_Components[i];
                if (!c.m_Destroyed && c.GetType().Name == type) return c;
            }
            return null;
        }

        // depth first, this object first; only active objects count
        public Component GetComponentInChildren(Type type)
        {
            if (!activeInHierarchy) return null;
            return FindInChildren(this, type);
        }

        static Component FindInChildren(GameObject go, Type type)
        {
            if (!go.m_ActiveSelf) return null;
            Component c = go.GetComponent(type);
            if ((object)c != null) return c;
            foreach (Transform child in go.m_Transform.m_Children)
            {
                c = FindInChildren(child.m_GameObject, type);
                if ((object)c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            var list = new List<T>();
            if (activeInHierarchy) CollectInChildren(this, list);
            return list.ToArray();
        }

        static void CollectInChildren<T>(GameObject go, List<T> list) where T : Component
        {
            if (!go.m_ActiveSelf) return;
            foreach (Component c in go.m_Components)
                if (!c.m_Destroyed && c is T) list.Add((T)c);
            foreach (Transform child in go.m_Transform.m_Children)
                CollectInChildren(child.m_GameObject, list);
        }

        // the engine's shortcut properties
        public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }
        public Collider collider { get { return GetComponent(typeof(Collider)) as Collider; } }
        public ParticleSystem particleSystem { get { return GetComponent(typeof(ParticleSystem)) as ParticleSystem; } }
        public Light light { get { return GetComponent(typeof(Light)) as Light; } }

        // the first active object in the scene with this name
        public static GameObject Find(string name)
        {
            // Only the whole name is compared in this stub, so a path such as "Parent/Child" finds
            // nothing, while Unity walks the hierarchy by the slash-separated names.
            foreach (GameObject go in Engine.s_Objects)
                if (!go.m_Destroyed && go.name == name && go.activeInHierarchy && go.InScene) return go;
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            // A tag that is not defined just finds nothing and gives null in this stub, unlike
            // Unity, which throws for an undefined tag.
            foreach (GameObject go in Engine.s_Objects)
                if (!go.m_Destroyed && go.m_Tag == tag && go.activeInHierarchy && go.InScene) return go;
            return null;
        }
    }
}
