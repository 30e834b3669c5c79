// Stand-in for Unity: the copy that Instantiate makes. Every field of each component is copied;
// arrays, lists and [Serializable] classes by value; references into the copied hierarchy are
// pointed at the copy, other references kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        public static GameObject CloneHierarchy(GameObject source, Dictionary<object, object> map)
        {
            var pairs = new List<(Component from, Component to)>();
            GameObject copy = CreateShells(source, null, map, pairs);
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            return copy;
        }

        static GameObject CreateShells(GameObject source, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(true) { name = source.name, tag = source.tag, layer = source.layer, active = source.active };
            map[source] = go;
            foreach (Component c in source.components)
            {
                if (c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachComponent(nc);
                if (nc is Transform t) go.transformRef = t;
                map[c] = nc;
                pairs.Add((c, nc));
            }
            if (parent != null)
            {
                go.transformRef.parentRef = parent;
                parent.children.Add(go.transformRef);
            }
            Host.Register(go);
            foreach (Component c in go.components) Host.RegisterComponent(c);
            foreach (Transform child in source.transform.children)
                CreateShells(child.gameObject, go.transformRef, map, pairs);
            return go;
        }

        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !f.IsInitOnly) list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
                f.SetValue(to, CloneValue(f.GetValue(from), map));
        }

        static object CloneValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type type = value.GetType();
            if (type.IsValueType || value is string || value is Delegate) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(CloneValue(item, map));
                return copy;
            }
            if (type.IsSerializable && type.Namespace?.StartsWith("System") != true)
            {
                // Every field that held the same instance shares one copy. In Unity, without
                // [SerializeReference], each field gets its own separate copy.
                if (map.TryGetValue(value, out object done)) return done;
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
