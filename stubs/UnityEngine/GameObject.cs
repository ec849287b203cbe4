// Stand-in for UnityEngine's GameObject (the Unity engine cannot run here): components, activation, tags and layers, Find.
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
        int m_Layer;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            if (components != null)
            {
                foreach (Type t in components) AddComponent(t);
            }
        }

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

        public int layer
        {
            get { return m_Layer; }
            set { m_Layer = value; }
        }

        public string tag
        {
            get { return m_Tag; }
            set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public bool CompareTag(string tag) { return m_Tag == tag; }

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

        public bool isStatic { get; set; }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            if (componentType == typeof(Transform)) return m_Transform;
            if (componentType == typeof(RectTransform))
            {
                return MakeRectTransform();
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            Serialization.InitDefaults(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !m_IsAsset) Lifecycle.Added(mb);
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
            old.m_Children.Clear();
            if (old.m_Parent != null)
            {
                int i = old.m_Parent.m_Children.IndexOf(old);
                old.m_Parent.m_Children[i] = rt;
            }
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
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && c is T) return (T)(object)c;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
            {
                if (c.m_Destroyed) continue;
                for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                {
                    if (t.Name == type || t.FullName == type) return c;
                }
            }
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && c is T) results.Add((T)(object)c);
            }
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        /// <summary>Depth first, this object first; inactive objects only with includeInactive.</summary>
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            Component c = GetComponentInChildren(typeof(T), includeInactive);
            return c == null ? default(T) : (T)(object)c;
        }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            return FindInChildren(this, type, includeInactive);
        }

        static Component FindInChildren(GameObject go, Type type, bool includeInactive)
        {
            if (!includeInactive && !go.m_ActiveSelf) return null;
            Component c = go.GetComponent(type);
            if (c != null) return c;
            foreach (Transform ch in go.m_Transform.m_Children.ToArray())
            {
                c = FindInChildren(ch.m_GameObject, type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        /// <summary>Depth first, this object first; inactive objects only with includeInactive.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            if (!includeInactive && !activeInHierarchy) return;
            CollectInChildren(this, includeInactive, result);
        }

        public void GetComponentsInChildren<T>(List<T> result) { GetComponentsInChildren(false, result); }

        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> all = new List<Component>();
            GetComponentsInChildren(includeInactive, all);
            return all.FindAll(c => type.IsInstanceOfType(c)).ToArray();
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

        public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
                T c = t.m_GameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
                list.AddRange(t.m_GameObject.GetComponents<T>());
            }
            return list.ToArray();
        }

        // ---- messages ----

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        /// <summary>Calls methodName (any visibility, 0 or 1 parameter) on every enabled MonoBehaviour of this active object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (IsLive)
            {
                foreach (Component c in m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_Destroyed || !mb.enabled) continue;
                    if (Lifecycle.SendTo(mb, methodName, value)) received = true;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (Transform t in m_Transform.GetComponentsInChildren<Transform>())
            {
                t.m_GameObject.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            }
        }

        // ---- scene queries ----

        /// <summary>All live (not destroyed) scene objects, roots first in order, depth first. Prefab assets are not included.</summary>
        internal static IEnumerable<GameObject> SceneObjects
        {
            get
            {
                List<GameObject> all = new List<GameObject>();
                foreach (GameObject root in s_Roots.ToArray())
                {
                    Collect(root, all);
                }
                return all;
            }
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            if (go.m_Destroyed) return;
            all.Add(go);
            foreach (Transform ch in go.m_Transform.m_Children.ToArray())
            {
                Collect(ch.m_GameObject, all);
            }
        }

        /// <summary>The first active scene object of that name, or at that path ("a/b/c"; "/a/b" starts at a root).</summary>
        public static GameObject Find(string name)
        {
            List<GameObject> found = FindAllActive(name);
            if (found.Count == 0) return null;
            // a path that starts at a root wins
            return found.OrderBy(Depth).First();
        }

        /// <summary>Active scene objects matching a name or a path ("a/b" matches any b under an a), in hierarchy order.</summary>
        internal static List<GameObject> FindAllActive(string name)
        {
            List<GameObject> found = new List<GameObject>();
            if (string.IsNullOrEmpty(name)) return found;
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in SceneObjects)
                {
                    if (go.m_Name == name && go.activeInHierarchy) found.Add(go);
                }
                return found;
            }
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in SceneObjects)
            {
                if (!go.activeInHierarchy || go.m_Name != parts[parts.Length - 1]) continue;
                // walk up matching the path from its end
                Transform t = go.m_Transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0; i--)
                {
                    t = t.m_Parent;
                    if (t == null || t.m_GameObject.m_Name != parts[i]) { ok = false; break; }
                }
                if (ok && fromRoot && t.m_Parent != null) ok = false;
                if (ok) found.Add(go);
            }
            return found;
        }

        internal static int Depth(GameObject go)
        {
            int d = 0;
            for (Transform t = go.m_Transform.m_Parent; t != null; t = t.m_Parent) d++;
            return d;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in SceneObjects)
            {
                if (go.activeInHierarchy && go.m_Tag == tag) return go;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in SceneObjects)
            {
                if (go.activeInHierarchy && go.m_Tag == tag) list.Add(go);
            }
            return list.ToArray();
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
