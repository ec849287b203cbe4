// Stand-in for UnityEngine's Bounds (an axis-aligned box; the Unity engine cannot run here).
using System;

namespace UnityEngine
{
    public partial struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

        public Vector3 center { get; set; }
        public Vector3 extents { get; set; }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

        public bool Intersects(Bounds bounds)
        {
            Vector3 a = min, b = max, c = bounds.min, d = bounds.max;
            return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
        }

        /// <summary>Slab test of origin + t*dir (0 &lt;= t &lt;= maxT) against an axis-aligned box.
        /// Gives the entry distance and the face normal of the entered face (zero if the origin is inside).</summary>
        internal static bool SegmentBox(Vector3 origin, Vector3 dir, float maxT, Vector3 bmin, Vector3 bmax, out float tHit, out Vector3 normal)
        {
            float tmin = 0f, tmax = maxT;
            normal = Vector3.zero;
            tHit = 0f;
            for (int i = 0; i < 3; i++)
            {
                float o = origin[i], d = dir[i], lo = bmin[i], hi = bmax[i];
                if (Math.Abs(d) < 1E-12f)
                {
                    if (o < lo || o > hi) return false;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                float sign = -1f;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; sign = 1f; }
                if (t1 > tmin)
                {
                    tmin = t1;
                    normal = Vector3.zero;
                    normal[i] = sign;
                }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            tHit = tmin;
            return true;
        }
    }
}
