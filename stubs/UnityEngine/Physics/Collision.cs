// Stand-in for UnityEngine's Collision and ContactPoint (the Unity engine cannot run here): what
// OnCollisionEnter receives from PhysicsWorld.
namespace UnityEngine
{
    public partial class Collision
    {
        internal Collider m_Collider;
        internal Rigidbody m_Rigidbody;

        /// <summary>The object of the collider hit.</summary>
        public GameObject gameObject { get { return m_Collider.gameObject; } }

        /// <summary>The Rigidbody's transform if the collider hit has one, else the collider's transform (as Unity's).</summary>
        public Transform transform { get { return m_Rigidbody != null ? m_Rigidbody.transform : m_Collider.transform; } }

        public ContactPoint[] contacts { get; internal set; }
    }

    public partial struct ContactPoint
    {
        /// <summary>Where the contact is, in world space.</summary>
        public Vector3 point { get; internal set; }
        /// <summary>Face normal at the contact, pointing from the other collider toward this one.</summary>
        public Vector3 normal { get; internal set; }
    }
}
