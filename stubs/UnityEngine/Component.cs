// Stand-in for UnityEngine's Component and Behaviour (the Unity engine cannot run here).
namespace UnityEngine
{
    public partial class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }

        public Transform transform { get { return m_GameObject == null ? null : m_GameObject.m_Transform; } }

        /// <summary>
        /// A component with no GameObject keeps its own name in this stub; in Unity every component
        /// belongs to a GameObject and shares its name.
        /// </summary>
        internal override string GetNameInternal() { return m_GameObject == null ? m_Name : m_GameObject.name; }

        internal override void SetNameInternal(string value)
        {
            if (m_GameObject == null) m_Name = value ?? string.Empty;
            else m_GameObject.name = value;
        }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
    }

    public partial class Behaviour : Component
    {
        internal bool m_Enabled = true;

        /// <summary>For a MonoBehaviour, a change sends OnEnable/OnDisable when its object is active.</summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null) Lifecycle.Sync(mb);
            }
        }
    }
}
