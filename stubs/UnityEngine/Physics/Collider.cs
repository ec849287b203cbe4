// Stand-in for UnityEngine's Collider (the Unity engine cannot run here): an enabled flag, a trigger flag and
// a world-space shape (oriented box or sphere) that PhysicsWorld tests moving Rigidbodies against.
using System;

namespace UnityEngine
{
    public partial class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;

        /// <summary>Disabled colliders take no part in physics.</summary>
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public bool isTrigger;

        /// <summary>Nearest Rigidbody on this object or an ancestor (the body this collider belongs to), as Unity's.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                Transform t = transform;
                while (t != null)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                    t = t.parent;
                }
                return null;
            }
        }

        /// <summary>World-space axis-aligned bounds (enclosing the oriented shape).</summary>
        public Bounds bounds
        {
            get
            {
                if (gameObject == null) return new Bounds();
                return GetWorldShape().GetBounds();
            }
        }

        /// <summary>Closest point on this collider's world shape to position (the position itself if inside).</summary>
        public Vector3 ClosestPoint(Vector3 position)
        {
            return GetWorldShape().ClosestPoint(position);
        }

        /// <summary>The collider's shape in world space; overridden by each collider kind.</summary>
        internal virtual PhysicsShape GetWorldShape()
        {
            return PhysicsShape.Box(transform, Vector3.zero, Vector3.one);
        }
    }

    /// <summary>Stand-in for UnityEngine's BoxCollider: a box of <see cref="size"/> around <see cref="center"/>
    /// in the object's local space, so it follows the transform's position, rotation and lossy scale.</summary>
    public partial class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center = Vector3.zero;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        internal override PhysicsShape GetWorldShape() { return PhysicsShape.Box(transform, m_Center, m_Size); }
    }

    /// <summary>Stand-in for UnityEngine's SphereCollider: radius scaled by the largest axis of the lossy scale, as Unity's.</summary>
    public partial class SphereCollider : Collider
    {
        [SerializeField] Vector3 m_Center = Vector3.zero;
        [SerializeField] float m_Radius = 0.5f;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        internal override PhysicsShape GetWorldShape() { return PhysicsShape.Sphere(transform, m_Center, m_Radius); }
    }

    /// <summary>Stand-in for UnityEngine's MeshCollider. Meshes are placeholders here, so the collider is a box:
    /// <see cref="center"/>/<see cref="size"/> (stand-in fields, default the unit cube of Unity's cube mesh)
    /// in the object's local space, i.e. the object's bounds from its scale; sharedMesh/convex are data only.</summary>
    public partial class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public bool convex;

        /// <summary>Stand-in field (not Unity API): local centre of the collision box.</summary>
        public Vector3 center = Vector3.zero;
        /// <summary>Stand-in field (not Unity API): local size of the collision box.</summary>
        public Vector3 size = Vector3.one;

        internal override PhysicsShape GetWorldShape() { return PhysicsShape.Box(transform, center, size); }
    }
}
