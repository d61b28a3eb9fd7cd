// Stand-in for the Unity engine, not the engine: what its serializer does to a component's fields,
// on AddComponent (empty arrays and lists, filled [Serializable] classes) and on Instantiate (copies).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false))
                        yield return f;
                }
            }
        }

        static bool IsSerializableClass(Type t)
            => t.IsClass && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);

        /// <summary>Leaves no serialized array, list, string or [Serializable] class field null.</summary>
        internal static void FillDefaults(object target, int depth)
        {
            if (depth > 7)
                return;
            foreach (var f in SerializedFields(target.GetType()))
            {
                var t = f.FieldType;
                object v = f.GetValue(target);
                if (v == null)
                {
                    if (t.IsArray)
                        v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                        v = Activator.CreateInstance(t);
                    else if (t == typeof(string))
                        v = "";
                    else if (IsSerializableClass(t))
                        v = Activator.CreateInstance(t, true);
                    f.SetValue(target, v);
                }
                if (v != null && IsSerializableClass(t))
                    FillDefaults(v, depth + 1);
            }
        }

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            if (parent != null)
                copy.transform.SetParent(parent, false);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, pair.Value, map);
            foreach (var pair in map)
                if (pair.Value is AudioSource a)
                    a.mPlayOnWake = true;
            Engine.ActiveChanged(copy, false);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.mActiveSelf = source.mActiveSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.localRotation = source.transform.localRotation;
            foreach (var c in source.mComponents)
            {
                if (c is Transform)
                    continue;
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.mGameObject = go;
                go.mComponents.Add(clone);
                map[c] = clone;
            }
            foreach (var child in source.transform.mChildren)
                CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static object Map(object value, Type type, Dictionary<Object, Object> map)
        {
            if (value == null)
                return null;
            if (value is Object o)
                return map.TryGetValue(o, out var clone) ? clone : o;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(Map(array.GetValue(i), type.GetElementType(), map), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                var element = type.GetGenericArguments()[0];
                foreach (var item in list)
                    copy.Add(Map(item, element, map));
                return copy;
            }
            if (IsSerializableClass(value.GetType()))
            {
                var copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        /// <summary>Each serialized field, with references into the cloned hierarchy pointed at the clones.</summary>
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(from.GetType()))
                f.SetValue(to, Map(f.GetValue(from), f.FieldType, map));
        }
    }
}
