// Stand-in for Unity's serialization rules (the Unity engine cannot run here): which fields Instantiate copies and scripts start with.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>Serialized members as Unity has them: public instance fields and private ones marked
    /// [SerializeField] (not static, readonly, const or [NonSerialized]) of a serializable type:
    /// primitives, enums, string, engine structs, UnityEngine.Object references, arrays and List&lt;T&gt;
    /// of these, [Serializable] classes/structs.</summary>
    internal static class Serialization
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        static bool IsEngineType(Type t)
        {
            return t.Assembly == typeof(Object).Assembly;
        }

        internal static FieldInfo[] Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] result)) return result;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != typeof(object) && t != typeof(Object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool marked = f.IsDefined(typeof(SerializeField), true);
                    if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && !marked) || f.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
                    if (IsSerializableType(f.FieldType)) list.Add(f);
                }
            }
            return s_Fields[type] = list.ToArray();
        }

        internal static bool IsListType(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        internal static bool IsSerializableType(Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsEngineType(t)) return true;
            Type elem = t.IsArray ? t.GetElementType() : IsListType(t) ? t.GetGenericArguments()[0] : null;
            if (elem != null) return !elem.IsArray && !IsListType(elem) && IsSerializableType(elem);
            return t.IsSerializable && !t.IsAbstract && !t.IsGenericType && !(t.Namespace ?? "").StartsWith("System");
        }

        /// <summary>As Unity does for script components: null strings, arrays, lists and [Serializable] class fields get empty values.</summary>
        internal static void InitDefaults(object obj, int depth = 0)
        {
            if (IsEngineType(obj.GetType()) || depth > 7) return;
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                Type t = f.FieldType;
                if (t.IsValueType || typeof(Object).IsAssignableFrom(t) || f.GetValue(obj) != null) continue;
                bool plainClass = !t.IsArray && !IsListType(t) && t != typeof(string);
                if (plainClass && (t.IsAbstract || IsEngineType(t) || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)) continue;
                object v = t == typeof(string) ? string.Empty : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t, true);
                if (plainClass) InitDefaults(v, depth + 1);
                f.SetValue(obj, v);
            }
        }
    }
}
