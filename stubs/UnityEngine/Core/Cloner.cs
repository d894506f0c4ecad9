// Stand-in for Unity's Instantiate (engine not rebuilt): copies a hierarchy, its components and their fields, remapping
// references that point inside the copied hierarchy to the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // An original that is neither a GameObject nor a Component logs an error and gives
            // null in this stub, unlike Unity, whose Instantiate also copies assets such as
            // ScriptableObjects.
            if ((object)source == null)
            {
                Debug.LogError("Instantiate is only supported for GameObjects and Components here: " + original.name);
                return null;
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CopyTree(source, null, map, pairs);
            foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);

            Transform t = copy.transform, s = source.transform;
            copy.name = source.name + "(Clone)";
            t.localPosition = position ?? s.position;
            t.localRotation = rotation ?? s.rotation;
            t.localScale = s.localScale;

            foreach (var pair in pairs)
                if (pair.Value is MonoBehaviour b) Engine.AwakeOrDefer(b);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map,
            List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.self = source.self;
            map[source] = copy;
            Transform t = copy.transform, s = source.transform;
            if ((object)parent != null) { t.parentRaw = parent; parent.children.Add(t); }
            t.localPosition = s.localPosition;
            t.localRotation = s.localRotation;
            t.localScale = s.localScale;
            map[s] = t;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                Engine.Attach(copy, n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in s.children) CopyTree(child.gameObject, t, map, pairs);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            // Every instance field is copied, private and non-serialized ones included, and
            // objects of other types, such as a Dictionary, end up shared by the original and the
            // copy; Unity's Instantiate copies only the fields it serializes, so the others start
            // fresh in the copy.
            foreach (FieldInfo f in Fields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        // Instance fields of every class up to (not including) the engine's own Object/Component/Behaviour/MonoBehaviour.
        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] fields)) return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                 && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Flags))
                    if (!f.IsLiteral) list.Add(f);
            fieldCache[type] = fields = list.ToArray();
            return fields;
        }

        // Engine objects are remapped into the copy; arrays, lists and [Serializable] classes of the game are copied;
        // anything else is shared.
        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v is Delegate || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out object mapped)) return mapped;
            if (v is Object) return v;
            Type type = v.GetType();
            if (v is Array a)
            {
                if (a.Rank != 1) return a.Clone();
                Array copy = Array.CreateInstance(type.GetElementType(), a.Length);
                map[v] = copy;
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                map[v] = list;
                foreach (object item in (IList)v) list.Add(CopyValue(item, map));
                return list;
            }
            if (type.IsSerializable && !(type.Namespace ?? "").StartsWith("System"))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                map[v] = copy;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(Flags))
                        if (!f.IsLiteral) f.SetValue(copy, CopyValue(f.GetValue(v), map));
                return copy;
            }
            return v;
        }
    }
}
