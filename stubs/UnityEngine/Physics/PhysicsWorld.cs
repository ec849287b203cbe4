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
//   A body seen for the first time, reparented, or placed through Rigidbody.position/rotation since the
//   last step is not swept: only what its colliders' centres are inside counts (a teleport).
// - Collision pairs need a non-kinematic body on one side (a kinematic body gets nothing from static
//   colliders, as Unity); trigger pairs (either collider isTrigger) only need a body.
// - A non-kinematic body that moved and entered a static (no Rigidbody) non-trigger collider is stopped
//   there: its transform is moved back to ContactSkin past the first contact, and colliders entered
//   further along that segment are not reached this step. Nothing else moves bodies (no gravity/forces).
// - Messages go through GameObject.SendMessage(..., DontRequireReceiver), in order of entry:
//   OnCollisionEnter(Collision)/OnCollisionExit(Collision) to the body's object and to the other side's
//   object (its Rigidbody's object if it has one); OnTriggerEnter/Stay/Exit(Collider) likewise.
//   contacts[0].point = where the segment entered B, normal = B's face normal there (pointing out of B;
//   negated for B's own message).
// - Layers are not filtered (src uses no layer collision matrix).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class PhysicsWorld
    {
        /// <summary>How far (world units) past the first static contact a stopped body may reach; colliders
        /// entered within it (e.g. nested target rings sharing a face) are all hit in the same step.</summary>
        public static float ContactSkin = 0.05f;

        sealed class BodyState
        {
            public Vector3 position;
            public Transform parent;
            public int seenStep;
        }

        struct Entry
        {
            public Collider a, b;
            public Rigidbody body;
            public float t;
            public Vector3 point, normal;
            public bool trigger;
            public float segLength;
            public Vector3 move;
        }

        static readonly Dictionary<Collider, PhysicsShape> s_LastShapes = new Dictionary<Collider, PhysicsShape>();
        static readonly Dictionary<Rigidbody, BodyState> s_Bodies = new Dictionary<Rigidbody, BodyState>();
        static readonly HashSet<Rigidbody> s_Teleported = new HashSet<Rigidbody>();
        // Unordered collider pairs in contact, value = true for trigger pairs
        static Dictionary<PairKey, bool> s_Contacts = new Dictionary<PairKey, bool>();
        static int s_Step;

        struct PairKey : IEquatable<PairKey>
        {
            public readonly Collider x, y;
            public PairKey(Collider a, Collider b)
            {
                if (a.GetInstanceID() <= b.GetInstanceID()) { x = a; y = b; } else { x = b; y = a; }
            }
            public bool Equals(PairKey o) { return ReferenceEquals(x, o.x) && ReferenceEquals(y, o.y); }
            public override bool Equals(object o) { return o is PairKey && Equals((PairKey)o); }
            public override int GetHashCode() { return x.GetInstanceID() * 7919 ^ y.GetInstanceID(); }
        }

        /// <summary>Forgets all bodies, poses and contacts.</summary>
        public static void Reset()
        {
            s_LastShapes.Clear();
            s_Bodies.Clear();
            s_Teleported.Clear();
            s_Contacts.Clear();
            s_Step = 0;
        }

        internal static void Teleported(Rigidbody rb) { s_Teleported.Add(rb); }

        static bool IsLive(Object o) { return o != null; }

        /// <summary>One physics step (see the file comment).</summary>
        public static void Step()
        {
            s_Step++;
            // 1. current shapes of all live colliders, bodies with their colliders
            Dictionary<Collider, PhysicsShape> shapes = new Dictionary<Collider, PhysicsShape>();
            Dictionary<Collider, Rigidbody> owner = new Dictionary<Collider, Rigidbody>();
            List<Collider> colliders = new List<Collider>();
            Dictionary<Rigidbody, List<Collider>> bodies = new Dictionary<Rigidbody, List<Collider>>();
            List<Rigidbody> bodyOrder = new List<Rigidbody>();
            foreach (GameObject go in new List<GameObject>(GameObject.SceneObjects))
            {
                if (!IsLive(go) || !go.activeInHierarchy) continue;
                foreach (Rigidbody rb in go.GetComponents<Rigidbody>())
                {
                    if (!IsLive(rb) || !rb.detectCollisions || bodies.ContainsKey(rb)) continue;
                    bodies[rb] = new List<Collider>();
                    bodyOrder.Add(rb);
                }
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    if (!IsLive(c) || !c.enabled) continue;
                    shapes[c] = c.GetWorldShape();
                    colliders.Add(c);
                }
            }
            foreach (Collider c in colliders)
            {
                Rigidbody rb = c.attachedRigidbody;
                owner[c] = rb;
                List<Collider> list;
                if (rb != null && bodies.TryGetValue(rb, out list)) list.Add(c);
            }

            Dictionary<PairKey, bool> touched = new Dictionary<PairKey, bool>();
            List<Entry> toSend = new List<Entry>();

            // 2. sweep each body
            foreach (Rigidbody rb in bodyOrder)
            {
                List<Collider> own = bodies[rb];
                BodyState st;
                Vector3 bodyNow = rb.transform.position;
                Transform parentNow = rb.transform.parent;
                // a body seen for the first time, reparented or teleported since the last step is not swept:
                // only what it overlaps where it is now counts (as a teleport in Unity)
                bool swept = s_Bodies.TryGetValue(rb, out st) && st.seenStep == s_Step - 1 && !s_Teleported.Contains(rb)
                    && ReferenceEquals(st.parent, parentNow);
                if (st == null)
                {
                    st = new BodyState();
                    s_Bodies[rb] = st;
                }
                st.seenStep = s_Step;
                st.parent = parentNow;
                if (!swept) st.position = bodyNow;
                if (own.Count == 0) { st.position = bodyNow; continue; }

                List<Entry> entries = new List<Entry>();
                foreach (Collider a in own)
                {
                    PhysicsShape aNew = shapes[a];
                    PhysicsShape aOld;
                    if (!swept || !s_LastShapes.TryGetValue(a, out aOld)) aOld = aNew;
                    Vector3 move = aNew.center - aOld.center;
                    Vector3 p0 = aOld.LeadingPoint(move), p1 = aNew.LeadingPoint(move);
                    float segLen = (p1 - p0).magnitude;
                    foreach (Collider b in colliders)
                    {
                        Rigidbody bBody = owner[b];
                        if (ReferenceEquals(bBody, rb)) continue;
                        bool trigger = a.isTrigger || b.isTrigger;
                        if (!trigger)
                        {
                            bool dynamicSide = !rb.isKinematic || (bBody != null && !bBody.isKinematic);
                            if (!dynamicSide) continue;
                        }
                        PhysicsShape bNew = shapes[b];
                        PhysicsShape bOld;
                        if (!swept || !s_LastShapes.TryGetValue(b, out bOld)) bOld = bNew;
                        Vector3 q0 = bOld.ToLocal(p0), q1 = bNew.ToLocal(p1);
                        float t;
                        Vector3 ln;
                        if (!bNew.SegmentLocal(q0, q1, out t, out ln)) continue;
                        Entry e = new Entry();
                        e.a = a; e.b = b; e.body = rb; e.t = t; e.trigger = trigger; e.segLength = segLen; e.move = p1 - p0;
                        e.point = bNew.ToWorld(q0 + (q1 - q0) * t);
                        e.normal = bNew.DirToWorld(ln).normalized;
                        entries.Add(e);
                    }
                }
                entries.Sort((x, y) => x.t.CompareTo(y.t));

                // stop at the first static solid contact
                Vector3 moved = bodyNow - st.position;
                float limit = float.MaxValue;
                if (swept && !rb.isKinematic && moved.sqrMagnitude > 1E-12f)
                {
                    foreach (Entry e in entries)
                    {
                        if (e.trigger || owner[e.b] != null) continue;
                        PairKey k = new PairKey(e.a, e.b);
                        if (s_Contacts.ContainsKey(k)) continue; // already resting in it: no new stop
                        float skin = e.segLength > 1E-6f ? ContactSkin / e.segLength : 1f;
                        limit = e.t + skin;
                        if (limit < 1f)
                        {
                            rb.transform.position = st.position + moved * limit;
                            bodyNow = rb.transform.position;
                        }
                        break;
                    }
                }
                foreach (Entry e in entries)
                {
                    if (e.t > limit) break;
                    PairKey k = new PairKey(e.a, e.b);
                    if (touched.ContainsKey(k)) continue;
                    touched[k] = e.trigger;
                    toSend.Add(e);
                }
                // contacts already made persist while the two shapes' world bounds still overlap
                // (so a body resting in, or carried along with, what it hit gets no new Enter)
                HashSet<Collider> ownSet = new HashSet<Collider>(own);
                foreach (KeyValuePair<PairKey, bool> kv in s_Contacts)
                {
                    if (touched.ContainsKey(kv.Key)) continue;
                    Collider a = ownSet.Contains(kv.Key.x) ? kv.Key.x : (ownSet.Contains(kv.Key.y) ? kv.Key.y : null);
                    if (a == null) continue;
                    Collider b = ReferenceEquals(a, kv.Key.x) ? kv.Key.y : kv.Key.x;
                    PhysicsShape bShape;
                    if (!shapes.TryGetValue(b, out bShape)) continue;
                    if (!a.GetWorldShape().GetBounds().Intersects(bShape.GetBounds())) continue;
                    touched[kv.Key] = kv.Value;
                    if (kv.Value)
                    {
                        Entry e = new Entry();
                        e.a = a; e.b = b; e.body = rb; e.trigger = true;
                        toSend.Add(e);
                    }
                }
                st.position = bodyNow;
            }

            // 3. remember shapes (after any stop) for the next step
            s_LastShapes.Clear();
            foreach (Collider c in colliders)
            {
                Rigidbody rb = owner[c];
                s_LastShapes[c] = (rb != null && bodies.ContainsKey(rb)) ? c.GetWorldShape() : shapes[c];
            }
            List<Rigidbody> gone = new List<Rigidbody>();
            foreach (KeyValuePair<Rigidbody, BodyState> kv in s_Bodies) if (kv.Value.seenStep != s_Step) gone.Add(kv.Key);
            foreach (Rigidbody rb in gone) s_Bodies.Remove(rb);
            s_Teleported.Clear();

            Dictionary<PairKey, bool> previous = s_Contacts;
            s_Contacts = touched;

            // 4. messages: enter/stay in order of entry, then exits
            float dt = Time.deltaTime;
            foreach (Entry e in toSend)
            {
                PairKey k = new PairKey(e.a, e.b);
                bool wasIn = previous.ContainsKey(k);
                if (!IsLive(e.a) || !IsLive(e.b)) continue;
                if (e.trigger)
                {
                    string msg = wasIn ? "OnTriggerStay" : "OnTriggerEnter";
                    SendTrigger(msg, e.a, e.b, owner);
                }
                else if (!wasIn)
                {
                    // the body's velocity this step (B taken as still)
                    Vector3 vel = dt > 0f ? e.move / dt : Vector3.zero;
                    SendCollision("OnCollisionEnter", e, owner, vel);
                }
            }
            foreach (KeyValuePair<PairKey, bool> kv in previous)
            {
                if (touched.ContainsKey(kv.Key)) continue;
                Collider x = kv.Key.x, y = kv.Key.y;
                if (!IsLive(x) || !IsLive(y) || !x.gameObject.activeInHierarchy || !y.gameObject.activeInHierarchy) continue;
                Rigidbody ox = x.attachedRigidbody, oy = y.attachedRigidbody;
                if (kv.Value)
                {
                    Dictionary<Collider, Rigidbody> ow = new Dictionary<Collider, Rigidbody>();
                    ow[x] = ox; ow[y] = oy;
                    SendTrigger("OnTriggerExit", x, y, ow);
                }
                else
                {
                    Entry e = new Entry();
                    e.a = x; e.b = y; e.body = ox;
                    e.point = y.ClosestPoint(x.bounds.center);
                    e.normal = Vector3.zero;
                    Dictionary<Collider, Rigidbody> ow = new Dictionary<Collider, Rigidbody>();
                    ow[x] = ox; ow[y] = oy;
                    SendCollision("OnCollisionExit", e, ow, Vector3.zero);
                }
            }
        }

        static GameObject Receiver(Collider c, Dictionary<Collider, Rigidbody> owner)
        {
            Rigidbody rb;
            if (owner.TryGetValue(c, out rb) && rb != null) return rb.gameObject;
            return c.gameObject;
        }

        static void SendTrigger(string msg, Collider a, Collider b, Dictionary<Collider, Rigidbody> owner)
        {
            GameObject ra = Receiver(a, owner), rb = Receiver(b, owner);
            if (ra != null && ra.activeInHierarchy) ra.SendMessage(msg, b, SendMessageOptions.DontRequireReceiver);
            if (IsLive(a) && rb != null && rb.activeInHierarchy && !ReferenceEquals(ra, rb)) rb.SendMessage(msg, a, SendMessageOptions.DontRequireReceiver);
        }

        static void SendCollision(string msg, Entry e, Dictionary<Collider, Rigidbody> owner, Vector3 relVel)
        {
            Rigidbody ownA, ownB;
            owner.TryGetValue(e.a, out ownA);
            owner.TryGetValue(e.b, out ownB);
            // the body's side: it hit B
            Collision forA = new Collision();
            forA.m_Collider = e.b;
            forA.m_Rigidbody = ownB;
            forA.m_RelativeVelocity = relVel;
            forA.m_Contacts = new[] { new ContactPoint { m_Point = e.point, m_Normal = e.normal, m_ThisCollider = e.a, m_OtherCollider = e.b } };
            // B's side: it was hit by A
            Collision forB = new Collision();
            forB.m_Collider = e.a;
            forB.m_Rigidbody = ownA;
            forB.m_RelativeVelocity = relVel * -1f;
            forB.m_Contacts = new[] { new ContactPoint { m_Point = e.point, m_Normal = e.normal * -1f, m_ThisCollider = e.b, m_OtherCollider = e.a } };

            GameObject ra = Receiver(e.a, owner), rb = Receiver(e.b, owner);
            if (ra != null && ra.activeInHierarchy) ra.SendMessage(msg, forA, SendMessageOptions.DontRequireReceiver);
            if (IsLive(e.a) && IsLive(e.b) && rb != null && rb.activeInHierarchy && !ReferenceEquals(ra, rb)) rb.SendMessage(msg, forB, SendMessageOptions.DontRequireReceiver);
        }
    }
}
