// Stand-in for UnityEngine's Collision and ContactPoint (the Unity engine cannot run here): what
// OnCollisionEnter/Exit receive from PhysicsWorld.
namespace UnityEngine
{
    public partial class Collision
    {
        internal Collider m_Collider;
        internal Rigidbody m_Rigidbody;
        internal ContactPoint[] m_Contacts;
        internal Vector3 m_RelativeVelocity;

        /// <summary>The collider hit (the other one).</summary>
        public Collider collider { get { return m_Collider; } }

        /// <summary>The object of the collider hit.</summary>
        public GameObject gameObject { get { return m_Collider == null ? null : m_Collider.gameObject; } }

        /// <summary>The Rigidbody's transform if the collider hit has one, else the collider's transform (as Unity's).</summary>
        public Transform transform
        {
            get
            {
                if (m_Rigidbody != null) return m_Rigidbody.transform;
                return m_Collider == null ? null : m_Collider.transform;
            }
        }

        public Rigidbody rigidbody { get { return m_Rigidbody; } }

        public ContactPoint[] contacts { get { return m_Contacts; } }
        public int contactCount { get { return m_Contacts == null ? 0 : m_Contacts.Length; } }
        public ContactPoint GetContact(int index) { return m_Contacts[index]; }

        public Vector3 relativeVelocity { get { return m_RelativeVelocity; } }
        public Vector3 impulse { get { return Vector3.zero; } }
    }

    public partial struct ContactPoint
    {
        internal Vector3 m_Point;
        internal Vector3 m_Normal;
        internal Collider m_ThisCollider;
        internal Collider m_OtherCollider;
        internal float m_Separation;

        /// <summary>Where the contact is, in world space.</summary>
        public Vector3 point { get { return m_Point; } }
        /// <summary>Face normal at the contact, pointing from the other collider toward this one.</summary>
        public Vector3 normal { get { return m_Normal; } }
        public Collider thisCollider { get { return m_ThisCollider; } }
        public Collider otherCollider { get { return m_OtherCollider; } }
        public float separation { get { return m_Separation; } }
    }
}
