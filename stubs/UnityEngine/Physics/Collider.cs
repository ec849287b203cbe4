// Stand-in for UnityEngine's Collider (the Unity engine cannot run here): an enabled flag and
// a world-space shape (oriented box or sphere) that PhysicsWorld tests moving Rigidbodies against.
namespace UnityEngine
{
    public partial class Collider : Component
    {
        /// <summary>Disabled colliders take no part in physics.</summary>
        public bool enabled = true;

        /// <summary>Nearest Rigidbody on this object or an ancestor (the body this collider belongs to), as Unity's.</summary>
        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        /// <summary>The collider's shape in world space; overridden by each collider kind.</summary>
        internal virtual PhysicsShape GetWorldShape()
        {
            return PhysicsShape.Box(transform, Vector3.zero, Vector3.one);
        }
    }

    /// <summary>Stand-in for UnityEngine's BoxCollider: a box of size around center in the object's local space, so it follows the transform's position, rotation and lossy scale.</summary>
    public partial class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override PhysicsShape GetWorldShape() { return PhysicsShape.Box(transform, center, size); }
    }

    /// <summary>Stand-in for UnityEngine's SphereCollider: radius scaled by the largest axis of the lossy scale, as Unity's.</summary>
    public partial class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override PhysicsShape GetWorldShape() { return PhysicsShape.Sphere(transform, center, radius); }
    }

    /// <summary>Stand-in for UnityEngine's MeshCollider. Meshes are placeholders here, so the collider is a box:
    /// center/size (stand-in fields, default the unit cube of Unity's cube mesh) in the object's local space.</summary>
    public partial class MeshCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override PhysicsShape GetWorldShape() { return PhysicsShape.Box(transform, center, size); }
    }
}
