// Stand-in for UnityEngine's Component and Behaviour, written for this project.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }

        /// <summary>
        /// Unlike Unity, which throws when a destroyed component's transform is read, this has no
        /// destroyed check and still returns the GameObject's Transform.
        /// </summary>
        public Transform transform { get { return (object)m_GameObject == null ? null : m_GameObject.m_Transform; } }

        public override string name
        {
            get { return (object)m_GameObject == null ? base.name : m_GameObject.name; }
            set { if ((object)m_GameObject == null) base.name = value; else m_GameObject.name = value; }
        }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }

        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }

        public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }

        public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }

        public Component GetComponentInChildren(Type type) { return m_GameObject.GetComponentInChildren(type); }

        public T[] GetComponentsInChildren<T>() where T : Component { return m_GameObject.GetComponentsInChildren<T>(); }

        // the engine's shortcut properties
        public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }
        public ParticleSystem particleSystem { get { return GetComponent(typeof(ParticleSystem)) as ParticleSystem; } }
        public Light light { get { return GetComponent(typeof(Light)) as Light; } }
        public Rigidbody rigidbody { get { return GetComponent(typeof(Rigidbody)) as Rigidbody; } }
        public Camera camera { get { return GetComponent(typeof(Camera)) as Camera; } }
        public Animation animation { get { return GetComponent(typeof(Animation)) as Animation; } }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour) Engine.UpdateBehaviour((MonoBehaviour)this);
            }
        }
    }
}
