// Stand-in for UnityEngine's Object (the Unity engine cannot run here): names, Destroy, Instantiate, the "destroyed is null" rule.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Object
    {
        internal string m_Name = string.Empty;
        internal bool m_Destroyed;

        public string name
        {
            get { return GetNameInternal(); }
            set { SetNameInternal(value); }
        }

        internal virtual string GetNameInternal() { return m_Name; }
        internal virtual void SetNameInternal(string value) { m_Name = value ?? string.Empty; }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        static bool IsNullOrDestroyed(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNullOrDestroyed(x), yn = IsNullOrDestroyed(y);
            // Here two different destroyed objects compare equal. In Unity they do not: when
            // neither reference is null, Unity compares the objects' instance IDs, so the result
            // is false.
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNullOrDestroyed(exists); }

        /// <summary>Destroys obj at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNullOrDestroyed(obj)) Lifecycle.s_Pending.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Lifecycle.DestroyNow(obj);
        }

        /// <summary>A copy of a GameObject (or of a component's GameObject) in the scene.</summary>
        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, null);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length == 0 ? null : all[0];
        }

        /// <summary>Active objects and enabled components of type T in the scene.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (GameObject go in GameObject.SceneObjects)
            {
                if (!go.activeInHierarchy) continue;
                if (go is T) list.Add(go as T);
                foreach (Component c in go.m_Components)
                {
                    Behaviour b = c as Behaviour;
                    if (!c.m_Destroyed && c is T && (b == null || b.enabled)) list.Add(c as T);
                }
            }
            return list.ToArray();
        }
    }
}
