// Stand-in for UnityEngine's Rigidbody (the Unity engine cannot run here). Plain data: nothing is simulated
// (no gravity, forces or collision response); PhysicsWorld uses it to find moving bodies and send their
// collision messages. A non-kinematic body that runs into a static collider is held at the contact.
namespace UnityEngine
{
    public partial class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
    }
}
