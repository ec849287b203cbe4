// Stand-in for UnityEngine's Rigidbody (the Unity engine cannot run here). Plain data: nothing is simulated
// (no gravity, forces or collision response); PhysicsWorld uses it to find moving bodies and send their
// collision messages. A non-kinematic body that runs into a static collider is held at the contact.
using System;

namespace UnityEngine
{
    public partial class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public RigidbodyConstraints constraints;
        public CollisionDetectionMode collisionDetectionMode;
        public bool detectCollisions = true;

        /// <summary>World position of the body (its transform). Setting it is a teleport: the next physics step does not sweep it.</summary>
        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; PhysicsWorld.Teleported(this); }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; PhysicsWorld.Teleported(this); }
        }

        /// <summary>Moves the body; the next physics step sweeps the move.</summary>
        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

        /// <summary>Data only: velocity changes by force/mass (no integration happens).</summary>
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Impulse: velocity += force / Math.Max(mass, 1E-6f); break;
                case ForceMode.VelocityChange: velocity += force; break;
                case ForceMode.Acceleration: velocity += force * Time.deltaTime; break;
                default: velocity += force / Math.Max(mass, 1E-6f) * Time.deltaTime; break;
            }
        }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }

        public bool IsSleeping() { return false; }
        public void Sleep() { }
        public void WakeUp() { }
    }

    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2, ContinuousSpeculative = 3 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }
}
