// Stand-in for Unity's serialization rules (the Unity engine cannot run here): which fields a view sets and Instantiate copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>Serialized members as Unity has them: public instance fields and private ones marked
    /// [SerializeField] (not static, readonly, const or [NonSerialized]) of a serializable type:
    /// primitives, enums, string, engine structs, UnityEngine.Object references, arrays and List&lt;T&gt;
    /// of these, [Serializable] classes/structs. Engine component types (this assembly) also copy
    /// their public settable properties.</summary>
    internal static class Serialization
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, PropertyInfo[]> s_Props = new Dictionary<Type, PropertyInfo[]>();

        // properties whose getter makes new state (or that are identity, not data)
        static readonly HashSet<string> s_SkipProps = new HashSet<string>
        {
            "name", "tag", "hideFlags", "enabled", "useGUILayout", "runInEditMode", "material", "materials", "mesh",
            "gameObject", "transform", "parent", "position", "rotation", "eulerAngles", "forward", "up", "right", "hasChanged"
        };

        internal static bool IsEngineType(Type t)
        {
            return t.Assembly == typeof(Object).Assembly;
        }

        static bool IsBoundary(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ValueType);
        }

        internal static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] result;
            if (s_Fields.TryGetValue(type, out result)) return result;
            List<FieldInfo> list = new List<FieldInfo>();
            bool engine = IsEngineType(type);
            for (Type t = type; !IsBoundary(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                    bool marked = f.IsDefined(typeof(SerializeField), true);
                    if (!f.IsPublic && !marked) continue;
                    if (f.IsDefined(typeof(CompilerGeneratedAttribute), false) && !marked) continue;
                    if (!IsSerializableType(f.FieldType, engine)) continue;
                    list.Add(f);
                }
            }
            result = list.ToArray();
            s_Fields[type] = result;
            return result;
        }

        /// <summary>Public settable properties of engine component types (copied by Instantiate).</summary>
        internal static PropertyInfo[] EngineProperties(Type type)
        {
            PropertyInfo[] result;
            if (s_Props.TryGetValue(type, out result)) return result;
            List<PropertyInfo> list = new List<PropertyInfo>();
            if (IsEngineType(type))
            {
                for (Type t = type; !IsBoundary(t) && t != typeof(Transform); t = t.BaseType)
                {
                    foreach (PropertyInfo p in t.GetProperties(Declared))
                    {
                        if (p.GetIndexParameters().Length != 0 || s_SkipProps.Contains(p.Name)) continue;
                        MethodInfo g = p.GetGetMethod(false), s = p.GetSetMethod(false);
                        if (g == null || s == null || g.IsStatic) continue;
                        if (p.IsDefined(typeof(ObsoleteAttribute), true)) continue;
                        if (!IsSerializableType(p.PropertyType, true)) continue;
                        list.Add(p);
                    }
                }
            }
            result = list.ToArray();
            s_Props[type] = result;
            return result;
        }

        internal static bool IsListType(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        internal static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            if (IsListType(t)) return t.GetGenericArguments()[0];
            return null;
        }

        internal static bool IsSerializableType(Type t, bool engine)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType(), engine);
            if (IsListType(t)) return IsSerializableElement(t.GetGenericArguments()[0], engine);
            if (IsEngineType(t)) return true;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            if (t.IsGenericType) return false;
            return t.IsSerializable && !t.IsAbstract;
        }

        static bool IsSerializableElement(Type e, bool engine)
        {
            if (e.IsArray || IsListType(e)) return false;
            return IsSerializableType(e, engine);
        }

        /// <summary>As Unity does for script components: null strings, arrays, lists and [Serializable] class fields get empty values.</summary>
        internal static void InitDefaults(object obj)
        {
            if (obj == null || IsEngineType(obj.GetType())) return;
            InitDefaults(obj, 0);
        }

        static void InitDefaults(object obj, int depth)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                Type t = f.FieldType;
                if (t.IsValueType || typeof(Object).IsAssignableFrom(t)) continue;
                if (f.GetValue(obj) != null) continue;
                object v = DefaultFor(t, depth);
                if (v != null) f.SetValue(obj, v);
            }
        }

        internal static object DefaultFor(Type t, int depth)
        {
            if (t == typeof(string)) return string.Empty;
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (IsListType(t)) return Activator.CreateInstance(t);
            if (t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !IsEngineType(t))
            {
                object o = NewInstance(t);
                if (o != null) InitDefaults(o, depth + 1);
                return o;
            }
            return null;
        }

        internal static object NewInstance(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
