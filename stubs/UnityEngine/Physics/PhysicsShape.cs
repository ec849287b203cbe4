// Part of the stand-in for Unity's physics (the Unity engine cannot run here): a collider's shape in world
// space (an oriented box, or a sphere) with the segment and point tests PhysicsWorld needs.
using System;

namespace UnityEngine
{
    internal partial struct PhysicsShape
    {
        public bool isSphere;
        public Vector3 center;      // world centre
        public Quaternion rotation; // world orientation of the box axes
        public Vector3 half;        // box half extents along its own axes (world units)
        public float radius;        // sphere radius (world units)

        /// <summary>Box of local size/center on t: honours position, rotation and lossy scale (scale taken along the box axes).</summary>
        public static PhysicsShape Box(Transform t, Vector3 localCenter, Vector3 localSize)
        {
            PhysicsShape s = new PhysicsShape();
            s.center = t.TransformPoint(localCenter);
            s.rotation = t.rotation;
            Vector3 ls = t.lossyScale;
            s.half = new Vector3(Math.Abs(localSize.x * ls.x), Math.Abs(localSize.y * ls.y), Math.Abs(localSize.z * ls.z)) * 0.5f;
            return s;
        }

        /// <summary>Sphere on t: radius times the largest absolute lossy scale axis, as Unity's.</summary>
        public static PhysicsShape Sphere(Transform t, Vector3 localCenter, float localRadius)
        {
            PhysicsShape s = new PhysicsShape();
            s.isSphere = true;
            s.center = t.TransformPoint(localCenter);
            s.rotation = t.rotation;
            Vector3 ls = t.lossyScale;
            s.radius = Math.Abs(localRadius) * Math.Max(Math.Abs(ls.x), Math.Max(Math.Abs(ls.y), Math.Abs(ls.z)));
            s.half = new Vector3(s.radius, s.radius, s.radius);
            return s;
        }

        public Vector3 ToLocal(Vector3 world) { return Quaternion.Inverse(rotation) * (world - center); }
        public Vector3 ToWorld(Vector3 local) { return center + rotation * local; }
        public Vector3 DirToWorld(Vector3 local) { return rotation * local; }

        public Bounds GetBounds()
        {
            if (isSphere) return new Bounds(center, new Vector3(radius, radius, radius) * 2f);
            Vector3 ax = rotation * new Vector3(half.x, 0f, 0f), ay = rotation * new Vector3(0f, half.y, 0f), az = rotation * new Vector3(0f, 0f, half.z);
            Vector3 e = new Vector3(
                Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new Bounds(center, e * 2f);
        }

        /// <summary>The point of this shape that leads when it moves along dir: for a box, the centre of the face
        /// whose axis is most aligned with dir (an arrow's tip face); for a sphere, centre + dir * radius.
        /// With no motion, the centre.</summary>
        public Vector3 LeadingPoint(Vector3 dir)
        {
            if (dir.sqrMagnitude < 1E-12f) return center;
            Vector3 n = dir.normalized;
            if (isSphere) return center + n * radius;
            Vector3 best = Vector3.zero;
            float bestDot = -1f;
            for (int i = 0; i < 3; i++)
            {
                Vector3 axis = Vector3.zero;
                axis[i] = 1f;
                Vector3 wa = rotation * axis;
                float d = Vector3.Dot(wa, n);
                if (Math.Abs(d) > bestDot)
                {
                    bestDot = Math.Abs(d);
                    best = wa * (Math.Sign(d) * half[i]);
                }
            }
            return center + best;
        }

        /// <summary>Tests the local-space segment a→b against this shape (in its own local space, centre at origin).
        /// t = fraction along the segment where it enters (0 if a is inside), localNormal = face normal there.</summary>
        public bool SegmentLocal(Vector3 a, Vector3 b, out float t, out Vector3 localNormal)
        {
            const float tol = 1E-4f;
            Vector3 d = b - a;
            t = 0f;
            localNormal = Vector3.zero;
            if (isSphere)
            {
                float r = radius + tol;
                float c = a.sqrMagnitude - r * r;
                if (c <= 0f)
                {
                    localNormal = a.sqrMagnitude > 1E-12f ? a.normalized : Vector3.up;
                    return true;
                }
                float aa = d.sqrMagnitude;
                if (aa < 1E-12f) return false;
                float bb = Vector3.Dot(a, d);
                float disc = bb * bb - aa * c;
                if (disc < 0f) return false;
                float tt = (-bb - (float)Math.Sqrt(disc)) / aa;
                if (tt < 0f || tt > 1f) return false;
                t = tt;
                localNormal = (a + d * tt).normalized;
                return true;
            }
            Vector3 h = half + new Vector3(tol, tol, tol);
            float tHit;
            Vector3 n;
            if (!Bounds.SegmentBox(a, d, 1f, h * -1f, h, out tHit, out n)) return false;
            t = tHit;
            if (n.sqrMagnitude < 0.5f)
            {
                // started inside: the face nearest to the start point
                float best = float.MaxValue;
                for (int i = 0; i < 3; i++)
                {
                    float gap = h[i] - Math.Abs(a[i]);
                    if (gap < best) { best = gap; n = Vector3.zero; n[i] = a[i] >= 0f ? 1f : -1f; }
                }
            }
            localNormal = n;
            return true;
        }
    }
}
