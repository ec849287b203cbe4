// Stand-in for Unity's physics step (the Unity engine cannot run here). Called by the frame loop
// (EngineHost.Step) after Update and coroutines; Reset() by EngineHost.Reset.
//
// Model (plain, documented in README):
// - Bodies: every Rigidbody on an active object, with the enabled colliders whose attachedRigidbody it is
//   (on its object or children). Colliders: enabled ones on active objects; box/mesh = oriented box
//   (position, rotation, lossy scale), sphere = sphere.
// - Each step, for each body collider A and each other collider B, the LEADING POINT of A (centre of A's
//   face most aligned with A's motion, e.g. an arrow's tip; the centre when A did not move) is swept from
//   its last-step position to its current one, in B's own frame (so a moving B counts too).
//   A collider the segment touches is "in contact"; touching it while not in contact before = Enter.
//   A contact lasts while the segment still touches it or the two shapes' world bounds overlap.
//   A body seen for the first time or reparented since the last step is not swept: only what its
//   colliders' centres are inside counts (a teleport).
// - Pairs need a non-kinematic body on one side (a kinematic body gets nothing from static colliders, as Unity).
// - A non-kinematic body that moved and entered a static (no Rigidbody) collider is stopped there: its
//   transform is moved back to ContactSkin past the first contact, and colliders entered further along
//   that segment are not reached this step. Nothing else moves bodies (no gravity/forces).
// - OnCollisionEnter(Collision) goes, in order of entry, to the body's object and to the other side's object
//   (its Rigidbody's object if it has one). contacts[0].point = where the segment entered B, normal = B's
//   face normal there (pointing out of B; negated for B's own message). Layers are not filtered.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class PhysicsWorld
    {
        // How far (world units) past the first static contact a stopped body may reach; colliders entered
        // within it (e.g. nested target rings sharing a face) are all hit in the same step.
        const float ContactSkin = 0.05f;

        sealed class BodyState
        {
            public Vector3 position;
            public Transform parent;
            public int seenStep;
        }

        struct Entry
        {
            public Collider a, b;
            public float t;
            public Vector3 point, normal;
            public float segLength;
        }

        // Unordered collider pairs.
        sealed class PairEq : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) p, (Collider, Collider) q)
            {
                return ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2) || ReferenceEquals(p.Item1, q.Item2) && ReferenceEquals(p.Item2, q.Item1);
            }

            public int GetHashCode((Collider, Collider) p) { return p.Item1.GetHashCode() ^ p.Item2.GetHashCode(); }
        }

        static readonly Dictionary<Collider, PhysicsShape> s_LastShapes = new Dictionary<Collider, PhysicsShape>();
        static readonly Dictionary<Rigidbody, BodyState> s_Bodies = new Dictionary<Rigidbody, BodyState>();
        static HashSet<(Collider, Collider)> s_Contacts = new HashSet<(Collider, Collider)>(new PairEq());
        static int s_Step;

        /// <summary>Forgets all bodies, poses and contacts.</summary>
        internal static void Reset()
        {
            s_LastShapes.Clear();
            s_Bodies.Clear();
            s_Contacts.Clear();
            s_Step = 0;
        }

        /// <summary>One physics step (see the file comment).</summary>
        internal static void Step()
        {
            s_Step++;
            // 1. current shapes of all live colliders, bodies with their colliders
            Dictionary<Collider, PhysicsShape> shapes = new Dictionary<Collider, PhysicsShape>();
            Dictionary<Collider, Rigidbody> owner = new Dictionary<Collider, Rigidbody>();
            List<Collider> colliders = new List<Collider>();
            Dictionary<Rigidbody, List<Collider>> bodies = new Dictionary<Rigidbody, List<Collider>>();
            foreach (GameObject go in GameObject.SceneObjects.Where(g => g.activeInHierarchy))
            {
                foreach (Component c in go.m_Components)
                {
                    if (c is Rigidbody rb && !rb.m_Destroyed) bodies[rb] = new List<Collider>();
                    if (c is Collider col && !col.m_Destroyed && col.enabled)
                    {
                        shapes[col] = col.GetWorldShape();
                        colliders.Add(col);
                    }
                }
            }
            foreach (Collider c in colliders)
            {
                Rigidbody rb = c.attachedRigidbody;
                owner[c] = rb;
                if (rb != null && bodies.TryGetValue(rb, out List<Collider> list)) list.Add(c);
            }

            HashSet<(Collider, Collider)> touched = new HashSet<(Collider, Collider)>(new PairEq());
            List<Entry> toSend = new List<Entry>();

            // 2. sweep each body
            foreach (KeyValuePair<Rigidbody, List<Collider>> body in bodies)
            {
                Rigidbody rb = body.Key;
                List<Collider> own = body.Value;
                Vector3 bodyNow = rb.transform.position;
                Transform parentNow = rb.transform.parent;
                // a body seen for the first time or reparented since the last step is not swept:
                // only what it overlaps where it is now counts (as a teleport in Unity)
                bool swept = s_Bodies.TryGetValue(rb, out BodyState st) && st.seenStep == s_Step - 1 && ReferenceEquals(st.parent, parentNow);
                if (st == null) s_Bodies[rb] = st = new BodyState();
                st.seenStep = s_Step;
                st.parent = parentNow;
                if (!swept || own.Count == 0) st.position = bodyNow;
                if (own.Count == 0) continue;

                List<Entry> entries = new List<Entry>();
                foreach (Collider a in own)
                {
                    PhysicsShape aNew = shapes[a];
                    if (!swept || !s_LastShapes.TryGetValue(a, out PhysicsShape aOld)) aOld = aNew;
                    Vector3 move = aNew.center - aOld.center;
                    Vector3 p0 = aOld.LeadingPoint(move), p1 = aNew.LeadingPoint(move);
                    foreach (Collider b in colliders)
                    {
                        Rigidbody bBody = owner[b];
                        if (ReferenceEquals(bBody, rb) || (rb.isKinematic && (bBody == null || bBody.isKinematic))) continue;
                        PhysicsShape bNew = shapes[b];
                        if (!swept || !s_LastShapes.TryGetValue(b, out PhysicsShape bOld)) bOld = bNew;
                        Vector3 q0 = bOld.ToLocal(p0), q1 = bNew.ToLocal(p1);
                        if (!bNew.SegmentLocal(q0, q1, out float t, out Vector3 ln)) continue;
                        entries.Add(new Entry { a = a, b = b, t = t, segLength = (p1 - p0).magnitude, point = bNew.ToWorld(q0 + (q1 - q0) * t), normal = bNew.DirToWorld(ln).normalized });
                    }
                }
                entries.Sort((x, y) => x.t.CompareTo(y.t));

                // stop at the first static contact
                Vector3 moved = bodyNow - st.position;
                float limit = float.MaxValue;
                if (swept && !rb.isKinematic && moved.sqrMagnitude > 1E-12f)
                {
                    foreach (Entry e in entries)
                    {
                        if (owner[e.b] != null || s_Contacts.Contains((e.a, e.b))) continue;   // already resting in it: no new stop
                        limit = e.t + (e.segLength > 1E-6f ? ContactSkin / e.segLength : 1f);
                        if (limit < 1f)
                        {
                            rb.transform.position = st.position + moved * limit;
                            bodyNow = rb.transform.position;
                        }
                        break;
                    }
                }
                foreach (Entry e in entries.TakeWhile(e => e.t <= limit))
                {
                    if (touched.Add((e.a, e.b))) toSend.Add(e);
                }
                // contacts already made persist while the two shapes' world bounds still overlap
                // (so a body resting in, or carried along with, what it hit gets no new Enter)
                foreach ((Collider x, Collider y) in s_Contacts)
                {
                    Collider a = own.Contains(x) ? x : own.Contains(y) ? y : null;
                    Collider b = ReferenceEquals(a, x) ? y : x;
                    if (a != null && shapes.TryGetValue(b, out PhysicsShape bShape) && a.GetWorldShape().GetBounds().Intersects(bShape.GetBounds())) touched.Add((x, y));
                }
                st.position = bodyNow;
            }

            // 3. remember shapes (after any stop) for the next step
            s_LastShapes.Clear();
            foreach (Collider c in colliders)
            {
                s_LastShapes[c] = owner[c] != null && bodies.ContainsKey(owner[c]) ? c.GetWorldShape() : shapes[c];
            }
            foreach (Rigidbody rb in s_Bodies.Keys.Where(k => s_Bodies[k].seenStep != s_Step).ToList()) s_Bodies.Remove(rb);
            HashSet<(Collider, Collider)> previous = s_Contacts;
            s_Contacts = touched;

            // 4. OnCollisionEnter in order of entry
            foreach (Entry e in toSend.Where(e => !previous.Contains((e.a, e.b))))
            {
                if (e.a == null || e.b == null) continue;
                GameObject ra = Receiver(e.a, owner), rb = Receiver(e.b, owner);
                if (ra.activeInHierarchy) ra.SendMessage("OnCollisionEnter", MakeCollision(e.b, owner[e.b], e.point, e.normal));
                if (e.a != null && e.b != null && rb.activeInHierarchy && !ReferenceEquals(ra, rb)) rb.SendMessage("OnCollisionEnter", MakeCollision(e.a, owner[e.a], e.point, e.normal * -1f));
            }
        }

        static GameObject Receiver(Collider c, Dictionary<Collider, Rigidbody> owner)
        {
            return owner[c] != null ? owner[c].gameObject : c.gameObject;
        }

        static Collision MakeCollision(Collider other, Rigidbody otherBody, Vector3 point, Vector3 normal)
        {
            return new Collision { m_Collider = other, m_Rigidbody = otherBody, contacts = new[] { new ContactPoint { point = point, normal = normal } } };
        }
    }
}
