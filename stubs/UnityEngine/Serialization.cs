// Engine stand-in: Unity's serialization rules (which fields a scene, Instantiate and JsonUtility
// keep), shared by Object.Instantiate, JsonUtility and the host part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serialization
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Public fields and [SerializeField] private fields, base classes first, as Unity keeps them.</summary>
        public static FieldInfo[] SerializedFields(Type type)
        {
            lock (cache)
            {
                if (cache.TryGetValue(type, out var found)) return found;
                var list = new List<FieldInfo>();
                var chain = new List<Type>();
                for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType) chain.Insert(0, t);
                foreach (var t in chain)
                {
                    foreach (var f in t.GetFields(Fields))
                    {
                        if (f.IsInitOnly || f.IsLiteral || f.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
                        if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                        if (f.Name.Contains("k__BackingField")) continue;
                        if (!IsSerializableType(f.FieldType)) continue;
                        list.Add(f);
                    }
                }
                return cache[type] = list.ToArray();
            }
        }

        /// <summary>Types Unity serializes: primitives, enums, strings, engine structs and objects,
        /// [Serializable] classes and structs, and arrays and lists of those.</summary>
        public static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableElement(t.GetGenericArguments()[0]);
            if (t.IsGenericTypeDefinition || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("UnityEngine") && t.IsValueType) return true;
            return t.GetCustomAttribute<SerializableAttribute>(false) != null;
        }

        static bool IsSerializableElement(Type t) => !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializableType(t);

        /// <summary>A plain [Serializable] class (not an engine object, not a collection, not a string).</summary>
        public static bool IsPlainClass(Type t) =>
            t.IsClass && t != typeof(string) && !t.IsArray && !typeof(Object).IsAssignableFrom(t) && !typeof(IList).IsAssignableFrom(t) && IsSerializableType(t);

        public static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments().First();
    }
}
