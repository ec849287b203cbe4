// Stand-in for UnityEngine's GameObject (the Unity engine cannot run here): components, activation, layers, Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        // Scene roots in order (prefab assets loaded by Resources are not in it).
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();

        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal string m_Tag = "Untagged";   // set by views; Camera.main looks for "MainCamera"

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            m_Name = name ?? string.Empty;
            m_IsAsset = asset;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset) s_Roots.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public Transform transform { get { return m_Transform; } }

        public int layer { get; set; }

        public bool activeSelf { get { return m_ActiveSelf; } }

        /// <summary>activeSelf of this object and all its parents (for a loaded prefab asset too).</summary>
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                }
                return true;
            }
        }

        /// <summary>Active in a scene: receives lifecycle messages.</summary>
        internal bool IsLive
        {
            get { return !m_Destroyed && !m_IsAsset && activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            if (m_Destroyed || m_IsAsset) return;
            if (m_Transform.m_Parent != null && !m_Transform.m_Parent.m_GameObject.activeInHierarchy) return;
            Lifecycle.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform)) return MakeRectTransform();
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            Serialization.InitDefaults(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !m_IsAsset) Lifecycle.Sync(mb);
            return c;
        }

        /// <summary>Replaces the plain Transform by a RectTransform (keeps hierarchy and pose).</summary>
        internal RectTransform MakeRectTransform()
        {
            RectTransform rt = m_Transform as RectTransform;
            if (rt != null) return rt;
            Transform old = m_Transform;
            rt = new RectTransform();
            rt.m_GameObject = this;
            rt.m_Parent = old.m_Parent;
            rt.m_Children.AddRange(old.m_Children);
            foreach (Transform ch in rt.m_Children) ch.m_Parent = rt;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.SetLocalPositionInternal(old.m_LocalPosition);
            m_Components[m_Components.IndexOf(old)] = rt;
            m_Transform = rt;
            old.m_Destroyed = true;
            return rt;
        }

        public T GetComponent<T>()
        {
            return (T)(object)m_Components.FirstOrDefault(c => !c.m_Destroyed && c is T);
        }

        /// <summary>Depth first, this object first; active objects only.</summary>
        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        /// <summary>Depth first, this object first; inactive objects only with includeInactive.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            if (includeInactive || activeInHierarchy) CollectInChildren(this, includeInactive, result);
            return result.ToArray();
        }

        static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.m_ActiveSelf) return;
            foreach (Component c in go.m_Components)
            {
                if (!c.m_Destroyed && c is T) result.Add((T)(object)c);
            }
            foreach (Transform ch in go.m_Transform.m_Children.ToArray())
            {
                CollectInChildren(ch.m_GameObject, includeInactive, result);
            }
        }

        /// <summary>Calls methodName (any visibility, 0 or 1 parameter) on every enabled MonoBehaviour of this active object; no receiver is fine.</summary>
        internal void SendMessage(string methodName, object value)
        {
            if (!IsLive) return;
            foreach (Component c in m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed && mb.enabled) Lifecycle.Send(mb, methodName, value);
            }
        }

        /// <summary>All live (not destroyed) scene objects, roots first in order, depth first. Prefab assets are not included.</summary>
        internal static IEnumerable<GameObject> SceneObjects
        {
            get
            {
                List<GameObject> all = new List<GameObject>();
                foreach (GameObject root in s_Roots.ToArray()) Collect(root, all);
                return all;
            }
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            if (go.m_Destroyed) return;
            all.Add(go);
            foreach (Transform ch in go.m_Transform.m_Children.ToArray()) Collect(ch.m_GameObject, all);
        }

        /// <summary>The first active scene object of that name, or at that path ("a/b/c"; "/a/b" starts at a root).</summary>
        public static GameObject Find(string name)
        {
            return FindAllActive(name).OrderBy(Depth).FirstOrDefault();
        }

        /// <summary>Active scene objects matching a name or a path ("a/b" matches any b under an a), in hierarchy order.</summary>
        internal static List<GameObject> FindAllActive(string name)
        {
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in SceneObjects)
            {
                if (!go.activeInHierarchy || go.m_Name != parts[parts.Length - 1]) continue;
                // walk up matching the path from its end
                Transform t = go.m_Transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.m_Parent;
                    ok = t != null && t.m_GameObject.m_Name == parts[i];
                }
                if (ok && !(fromRoot && t.m_Parent != null)) found.Add(go);
            }
            return found;
        }

        internal static int Depth(GameObject go)
        {
            int d = 0;
            for (Transform t = go.m_Transform.m_Parent; t != null; t = t.m_Parent) d++;
            return d;
        }
    }
}
