// Stand-in for UnityEngine's Transform (the Unity engine cannot run here): hierarchy, local TRS under the parent, world pose.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        internal Transform() { }

        // ---- local ----

        internal virtual Vector3 GetLocalPositionInternal() { return m_LocalPosition; }
        internal virtual void SetLocalPositionInternal(Vector3 v) { m_LocalPosition = v; }

        public Vector3 localPosition
        {
            get { return GetLocalPositionInternal(); }
            set { SetLocalPositionInternal(value); }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        // ---- world ----

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        internal Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        /// <summary>Product of the scales up the hierarchy (rotation ignored).</summary>
        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return m_Parent == null ? v : m_Parent.TransformPoint(v);
        }

        Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = Quaternion.Inverse(m_LocalRotation) * ((m_Parent == null ? p : m_Parent.InverseTransformPoint(p)) - localPosition);
            return new Vector3(Divide(q.x, m_LocalScale.x), Divide(q.y, m_LocalScale.y), Divide(q.z, m_LocalScale.z));
        }

        static float Divide(float v, float s) { return s == 0f ? 0f : v / s; }

        public void LookAt(Transform target) { LookAt(target.position); }

        /// <summary>Points forward at worldPosition (nothing happens when it is this position).</summary>
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude >= 1e-12f) rotation = Quaternion.LookRotation(dir, Vector3.up);
        }

        /// <summary>Moves along the local axes.</summary>
        public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }

        /// <summary>Rotates about the local axes.</summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) { m_LocalRotation *= Quaternion.Euler(xAngle, yAngle, zAngle); }

        // ---- hierarchy ----

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        /// <summary>Moves under p (null = scene root, last). worldPositionStays keeps the world pose, else the local values stay.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_Parent)) return;
            GameObject go = m_GameObject;
            bool liveBefore = go.IsLive;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            else if (!go.m_IsAsset) GameObject.s_Roots.Remove(go);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
            else if (!go.m_IsAsset) GameObject.s_Roots.Add(go);
            if (worldPositionStays)
            {
                rotation = wr;
                m_LocalScale = p == null ? ws : new Vector3(Divide(ws.x, p.lossyScale.x), Divide(ws.y, p.lossyScale.y), Divide(ws.z, p.lossyScale.z));
                position = wp;
            }
            if (go.IsLive != liveBefore) Lifecycle.Refresh(go);
        }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index) { return m_Children[index]; }

        /// <summary>The child at that path of names ("a/b/c"), inactive ones included; null when none.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.m_Children.Find(ch => !ch.m_Destroyed && ch.m_GameObject.m_Name == part);
                if (t == null) return null;
            }
            return t;
        }

        public int GetSiblingIndex()
        {
            return m_Parent != null ? m_Parent.m_Children.IndexOf(this) : Math.Max(0, GameObject.s_Roots.IndexOf(m_GameObject));
        }

        public void SetSiblingIndex(int index)
        {
            if (m_Parent != null) Move(m_Parent.m_Children, this, index);
            else if (GameObject.s_Roots.Contains(m_GameObject)) Move(GameObject.s_Roots, m_GameObject, index);
        }

        static void Move<T>(List<T> list, T item, int index)
        {
            list.Remove(item);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), item);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
    }
}
