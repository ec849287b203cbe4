// Stand-in for Unity's player loop messages (the Unity engine cannot run here): Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, deferred Destroy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        // Awoken scene behaviours in the order they woke (Update order).
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        // Objects Destroy marked, destroyed at the end of the frame.
        internal static readonly List<Object> s_Pending = new List<Object>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> s_Methods = new Dictionary<(Type, string, bool), MethodInfo>();

        internal static void Reset()
        {
            foreach (MonoBehaviour mb in s_Behaviours) mb.m_Destroyed = true;
            s_Behaviours.Clear();
            s_Pending.Clear();
        }

        /// <summary>Brings every behaviour under go in line with its object's active state.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go.m_Destroyed || go.m_IsAsset) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) Sync(mb);
            }
            foreach (Transform ch in go.m_Transform.m_Children.ToArray()) Refresh(ch.m_GameObject);
        }

        /// <summary>Awake once when first active in the scene; OnEnable/OnDisable as (active and enabled) changes.</summary>
        internal static void Sync(MonoBehaviour mb)
        {
            GameObject go = mb.m_GameObject;
            if (mb.m_Destroyed || go == null || go.m_IsAsset) return;
            if (go.IsLive && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                s_Behaviours.Add(mb);
                Send(mb, "Awake");
                if (mb.m_Destroyed) return;
            }
            bool should = go.IsLive && mb.m_Enabled;
            if (should != mb.m_EnabledCalled)
            {
                mb.m_EnabledCalled = should;
                Send(mb, should ? "OnEnable" : "OnDisable");
            }
            if (!go.IsLive) Coroutines.StopAll(mb);
        }

        /// <summary>Start for behaviours not started yet (and those they make active), then Update of every started, active and enabled one.</summary>
        internal static void StartAndUpdate()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                List<MonoBehaviour> toStart = s_Behaviours.Where(mb => !mb.m_Started && mb.m_EnabledCalled && !mb.m_Destroyed).ToList();
                if (toStart.Count == 0) break;
                foreach (MonoBehaviour mb in toStart)
                {
                    if (mb.m_Started || !mb.m_EnabledCalled || mb.m_Destroyed) continue;
                    mb.m_Started = true;
                    Send(mb, "Start");
                }
            }
            SendAll("Update");
        }

        internal static void SendAll(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && mb.m_EnabledCalled && !mb.m_Destroyed) Send(mb, message);
            }
        }

        /// <summary>
        /// Calls the most derived method of that name (any visibility) below MonoBehaviour: with no
        /// parameter, or with value as its one parameter. An exception is logged and the frame goes on.
        /// </summary>
        internal static void Send(MonoBehaviour mb, string message, object value = null)
        {
            var key = (mb.GetType(), message, value == null);
            if (!s_Methods.TryGetValue(key, out MethodInfo mi))
            {
                for (Type t = mb.GetType(); mi == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && !m.IsGenericMethodDefinition && m.GetParameters().Length <= (value == null ? 0 : 1));
                }
                s_Methods[key] = mi;
            }
            if (mi == null) return;
            try
            {
                mi.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, mi.GetParameters().Length == 1 ? new[] { value } : null, null);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }

        /// <summary>End of frame: destroys what Destroy marked (and what their OnDestroy marks).</summary>
        internal static void ProcessDestroys()
        {
            for (int pass = 0; pass < 10 && s_Pending.Count > 0; pass++)
            {
                Object[] due = s_Pending.ToArray();
                s_Pending.Clear();
                foreach (Object o in due) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            Component c = obj as Component;
            if (go != null) DestroyGameObject(go);
            else if (c != null) DestroyComponents(new List<Component> { c });
            else obj.m_Destroyed = true;
        }

        // OnDisable for all, then OnDestroy for all, then gone.
        static void DestroyComponents(List<Component> comps)
        {
            foreach (MonoBehaviour mb in comps.OfType<MonoBehaviour>())
            {
                if (mb.m_Destroyed || !mb.m_EnabledCalled) continue;
                mb.m_EnabledCalled = false;
                Send(mb, "OnDisable");
            }
            foreach (MonoBehaviour mb in comps.OfType<MonoBehaviour>())
            {
                if (!mb.m_Destroyed && mb.m_Awoken) Send(mb, "OnDestroy");
            }
            foreach (Component c in comps)
            {
                c.m_Destroyed = true;
                c.m_GameObject.m_Components.Remove(c);
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null) continue;
                Coroutines.StopAll(mb);
                s_Behaviours.Remove(mb);
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(go, tree);
            Transform t = go.m_Transform;
            List<Component> comps = tree.SelectMany(g => g.m_Components).ToList();
            DestroyComponents(comps.Where(c => !(c is Transform)).ToList());
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            else GameObject.s_Roots.Remove(go);
            foreach (GameObject g in tree)
            {
                g.m_Transform.m_Destroyed = true;
                g.m_Destroyed = true;
            }
        }

        static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform ch in go.m_Transform.m_Children.ToArray()) CollectTree(ch.m_GameObject, tree);
        }
    }
}
