// Stand-in for Unity's Object.Instantiate copy (the Unity engine cannot run here): hierarchy, components, serialized state, inner references remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        sealed class RefEq : IEqualityComparer<Object>
        {
            public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, bool setPose, Vector3 pos, Quaternion rot)
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if (srcComp != null) srcGo = srcComp.m_GameObject;
            if (srcGo == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(new RefEq());
            List<KeyValuePair<Component, Component>> comps = new List<KeyValuePair<Component, Component>>();
            GameObject root = CopyTree(srcGo, null, map, comps);
            foreach (KeyValuePair<Component, Component> p in comps) CopyState(p.Key, p.Value, map);
            root.m_Name = srcGo.m_Name + "(Clone)";

            // into the scene: no lifecycle yet, then parent and pose, then Awake/OnEnable
            SetAsset(root, false);
            GameObject.s_Roots.Add(root);
            Transform rt = root.m_Transform;
            if (parent != null)
            {
                rt.SetParent(parent, false);
                if (worldStays && !setPose)
                {
                    rt.rotation = srcGo.m_Transform.rotation;
                    rt.position = srcGo.m_Transform.position;
                }
            }
            if (setPose)
            {
                rt.rotation = rot;
                rt.position = pos;
            }
            Lifecycle.Refresh(root);
            if (srcComp != null)
            {
                Object mapped;
                return map.TryGetValue(srcComp, out mapped) ? mapped : null;
            }
            return root;
        }

        static void SetAsset(GameObject go, bool asset)
        {
            go.m_IsAsset = asset;
            foreach (Transform ch in go.m_Transform.m_Children) SetAsset(ch.m_GameObject, asset);
        }

        static GameObject CopyTree(GameObject src, Transform parentCopy, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> comps)
        {
            GameObject g = new GameObject(src.m_Name, true);
            g.layer = src.layer;
            g.tag = src.tag;
            g.isStatic = src.isStatic;
            g.m_ActiveSelf = src.m_ActiveSelf;
            Transform st = src.m_Transform;
            Transform t = g.m_Transform;
            RectTransform srt = st as RectTransform;
            if (srt != null)
            {
                RectTransform drt = g.MakeRectTransform();
                drt.m_AnchorMin = srt.m_AnchorMin;
                drt.m_AnchorMax = srt.m_AnchorMax;
                drt.m_Pivot = srt.m_Pivot;
                drt.m_SizeDelta = srt.m_SizeDelta;
                drt.m_AnchoredPosition = srt.m_AnchoredPosition;
                t = drt;
            }
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            if (parentCopy != null)
            {
                t.m_Parent = parentCopy;
                parentCopy.m_Children.Add(t);
            }
            map[src] = g;
            map[st] = t;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = g;
                g.m_Components.Add(nc);
                map[c] = nc;
                comps.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (Transform ch in st.m_Children)
            {
                if (!ch.m_GameObject.m_Destroyed) CopyTree(ch.m_GameObject, t, map, comps);
            }
            return g;
        }

        static void CopyState(Component src, Component dst, Dictionary<Object, Object> map)
        {
            Behaviour sb = src as Behaviour;
            if (sb != null) ((Behaviour)dst).m_Enabled = sb.m_Enabled;
            Type type = src.GetType();
            foreach (FieldInfo f in Serialization.Fields(type))
            {
                f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
            }
            foreach (PropertyInfo p in Serialization.EngineProperties(type))
            {
                try
                {
                    p.SetValue(dst, CopyValue(p.GetValue(src), map, 0));
                }
                catch (Exception)
                {
                    // a property that cannot be read or written here is left as constructed
                }
            }
        }

        /// <summary>Copies a serialized value: Object references remapped into the copy (else shared),
        /// arrays, lists and plain serializable objects copied deeply.</summary>
        internal static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            Object o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map != null && map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (depth > 8 || v is Delegate) return v;
            Array arr = v as Array;
            if (arr != null)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (Serialization.IsListType(t))
            {
                IList src = (IList)v;
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object e in src) copy.Add(CopyValue(e, map, depth + 1));
                return copy;
            }
            if (!Serialization.IsSerializableType(t, true)) return v;
            object inst = Serialization.NewInstance(t);
            if (inst == null) return v;
            foreach (FieldInfo f in Serialization.Fields(t))
            {
                f.SetValue(inst, CopyValue(f.GetValue(v), map, depth + 1));
            }
            return inst;
        }
    }
}
