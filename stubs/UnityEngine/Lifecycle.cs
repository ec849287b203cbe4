// Stand-in for Unity's player loop messages (the Unity engine cannot run here): Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        // Awoken scene behaviours in the order they woke (Update order).
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static int s_NextOrder;

        sealed class PendingDestroy
        {
            public Object obj;
            public float due;
        }

        static readonly List<PendingDestroy> s_Pending = new List<PendingDestroy>();

        static readonly Dictionary<string, MethodInfo> s_MessageCache = new Dictionary<string, MethodInfo>();
        static readonly Dictionary<string, MethodInfo[]> s_SendCache = new Dictionary<string, MethodInfo[]>();

        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void Reset()
        {
            foreach (MonoBehaviour mb in s_Behaviours) mb.m_Destroyed = true;
            s_Behaviours.Clear();
            s_Pending.Clear();
        }

        // ---- activation ----

        /// <summary>A MonoBehaviour was just added to a scene object.</summary>
        internal static void Added(MonoBehaviour mb)
        {
            Sync(mb);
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
            foreach (Transform ch in go.m_Transform.m_Children.ToArray())
            {
                Refresh(ch.m_GameObject);
            }
        }

        /// <summary>Awake once when first active in the scene; OnEnable/OnDisable as (active and enabled) changes.</summary>
        internal static void Sync(MonoBehaviour mb)
        {
            GameObject go = mb.m_GameObject;
            if (mb.m_Destroyed || go == null || go.m_IsAsset) return;
            bool live = go.IsLive;
            if (live && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                mb.m_Order = s_NextOrder++;
                s_Behaviours.Add(mb);
                Send(mb, "Awake");
                if (mb.m_Destroyed) return;
                live = go.IsLive;
            }
            bool should = live && mb.m_Enabled;
            if (should && !mb.m_EnabledCalled)
            {
                mb.m_EnabledCalled = true;
                Send(mb, "OnEnable");
            }
            else if (!should && mb.m_EnabledCalled)
            {
                mb.m_EnabledCalled = false;
                Send(mb, "OnDisable");
            }
            if (!go.IsLive) Coroutines.StopAll(mb);
        }

        // ---- frame ----

        /// <summary>Start for behaviours not started yet, then Update of every started, active and enabled one.</summary>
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
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && mb.m_EnabledCalled && !mb.m_Destroyed) Send(mb, "Update");
            }
        }

        internal static void LateUpdate()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && mb.m_EnabledCalled && !mb.m_Destroyed) Send(mb, "LateUpdate");
            }
        }

        // ---- messages ----

        /// <summary>Sends a lifecycle message (no parameter); an exception is logged and the frame goes on.</summary>
        internal static void Send(MonoBehaviour mb, string message)
        {
            MethodInfo mi = FindMessage(mb.GetType(), message);
            if (mi == null) return;
            Call(mb, mi, null);
        }

        static void Call(MonoBehaviour mb, MethodInfo mi, object[] args)
        {
            object result;
            try
            {
                result = mi.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex, mb);
                return;
            }
            IEnumerator routine = result as IEnumerator;
            if (routine != null && mb.m_GameObject != null && mb.m_GameObject.IsLive)
            {
                Coroutines.Start(mb, routine, mi.Name);
            }
        }

        static MethodInfo FindMessage(Type type, string message)
        {
            string key = type.AssemblyQualifiedName + "|" + message;
            MethodInfo mi;
            if (s_MessageCache.TryGetValue(key, out mi)) return mi;
            mi = FindMethod(type, message, 0);
            s_MessageCache[key] = mi;
            return mi;
        }

        /// <summary>The most derived method of that name (any visibility) below MonoBehaviour; paramCount -1 = 0 or 1.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(AnyInstance))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (paramCount < 0 ? n <= 1 : n == paramCount) return m;
                }
            }
            return null;
        }

        /// <summary>SendMessage to one behaviour: true when it has such a method.</summary>
        internal static bool SendTo(MonoBehaviour mb, string name, object value)
        {
            Type type = mb.GetType();
            string key = type.AssemblyQualifiedName + "|" + name;
            MethodInfo[] candidates;
            if (!s_SendCache.TryGetValue(key, out candidates))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(AnyInstance))
                    {
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
                    }
                }
                candidates = list.ToArray();
                s_SendCache[key] = candidates;
            }
            if (candidates.Length == 0) return false;
            MethodInfo chosen = null;
            foreach (MethodInfo m in candidates)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (value != null && ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value)) { chosen = m; break; }
                if (value == null && ps.Length == 0) { chosen = m; break; }
            }
            if (chosen == null)
            {
                foreach (MethodInfo m in candidates)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 || !ps[0].ParameterType.IsValueType || value != null) { chosen = m; break; }
                }
            }
            if (chosen == null) return false;
            ParameterInfo[] cp = chosen.GetParameters();
            object[] args = null;
            if (cp.Length == 1)
            {
                object arg = value;
                if (arg != null && !cp[0].ParameterType.IsInstanceOfType(arg))
                {
                    try { arg = Convert.ChangeType(arg, cp[0].ParameterType); }
                    catch (Exception) { Debug.LogError("SendMessage " + name + ": bad argument type " + value.GetType().Name); return true; }
                }
                args = new object[] { arg };
            }
            Call(mb, chosen, args);
            return true;
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed. Destroy the GameObject instead.");
                return;
            }
            s_Pending.Add(new PendingDestroy { obj = obj, due = Time.time + Math.Max(0f, t) });
        }

        /// <summary>End of frame: destroys what Destroy marked (and whose delay has passed).</summary>
        internal static void ProcessDestroys()
        {
            for (int pass = 0; pass < 10 && s_Pending.Count > 0; pass++)
            {
                List<PendingDestroy> due = s_Pending.Where(p => Time.time >= p.due - Coroutines.Epsilon).ToList();
                if (due.Count == 0) break;
                s_Pending.RemoveAll(p => due.Contains(p));
                foreach (PendingDestroy p in due) DestroyNow(p.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not allowed. Destroy the GameObject instead.");
                    return;
                }
                DestroyComponent(c);
                return;
            }
            obj.m_Destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.m_EnabledCalled)
                {
                    mb.m_EnabledCalled = false;
                    Send(mb, "OnDisable");
                }
                if (mb.m_Awoken) Send(mb, "OnDestroy");
                Coroutines.StopAll(mb);
                s_Behaviours.Remove(mb);
            }
            c.m_Destroyed = true;
            if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(go, tree);
            // OnDisable for all, then OnDestroy for all, then gone
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.m_Destroyed && mb.m_EnabledCalled)
                    {
                        mb.m_EnabledCalled = false;
                        Send(mb, "OnDisable");
                    }
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.m_Destroyed && mb.m_Awoken) Send(mb, "OnDestroy");
                }
            }
            Transform t = go.m_Transform;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            else GameObject.s_Roots.Remove(go);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components)
                {
                    c.m_Destroyed = true;
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        Coroutines.StopAll(mb);
                        s_Behaviours.Remove(mb);
                    }
                }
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
