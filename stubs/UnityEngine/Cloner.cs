// Stand-in for Unity's Object.Instantiate copy (the Unity engine cannot run here): hierarchy, components, serialized state, inner references remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        /// <summary>Copies original's GameObject into the scene under parent (local values kept); returns the copy of original.</summary>
        internal static Object Instantiate(Object original, Transform parent)
        {
            Component srcComp = original as Component;
            // Only a GameObject or a Component can be copied in this stub. Any other Object, such
            // as a ScriptableObject, fails this cast, whereas Unity's Instantiate copies it. A
            // null original throws NullReferenceException in CopyTree here, where Unity throws
            // ArgumentException.
            GameObject srcGo = srcComp != null ? srcComp.m_GameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<KeyValuePair<Component, Component>> comps = new List<KeyValuePair<Component, Component>>();
            GameObject root = CopyTree(srcGo, null, map, comps);
            foreach (KeyValuePair<Component, Component> p in comps) CopyState(p.Key, p.Value, map);
            root.m_Name = srcGo.m_Name + "(Clone)";

            // into the scene: no lifecycle yet, then parent, then Awake/OnEnable
            IntoScene(root);
            GameObject.s_Roots.Add(root);
            if (parent != null) root.m_Transform.SetParent(parent, false);
            Lifecycle.Refresh(root);
            return map[original];
        }

        static void IntoScene(GameObject go)
        {
            go.m_IsAsset = false;
            foreach (Transform ch in go.m_Transform.m_Children) IntoScene(ch.m_GameObject);
        }

        static GameObject CopyTree(GameObject src, Transform parentCopy, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> comps)
        {
            GameObject g = new GameObject(src.m_Name, true);
            g.layer = src.layer;
            g.m_Tag = src.m_Tag;
            g.m_ActiveSelf = src.m_ActiveSelf;
            Transform st = src.m_Transform;
            Transform t = g.m_Transform;
            RectTransform srt = st as RectTransform;
            if (srt != null)
            {
                RectTransform drt = g.MakeRectTransform();
                drt.anchorMin = srt.anchorMin;
                drt.anchorMax = srt.anchorMax;
                drt.sizeDelta = srt.sizeDelta;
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
            if (src is Behaviour sb) ((Behaviour)dst).m_Enabled = sb.m_Enabled;
            foreach (FieldInfo f in Serialization.Fields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
        }

        /// <summary>Copies a serialized value: Object references remapped into the copy (else shared),
        /// arrays, lists and plain serializable objects copied deeply.</summary>
        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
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
            if (!Serialization.IsSerializableType(t)) return v;
            object inst = Activator.CreateInstance(t, true);
            foreach (FieldInfo f in Serialization.Fields(t))
            {
                f.SetValue(inst, CopyValue(f.GetValue(v), map, depth + 1));
            }
            return inst;
        }
    }
}
