// Stand-in for the Unity engine's serialisation rules and Instantiate: the copy gets the original's serialised
// fields (public, or private with [SerializeField]), with references inside the copied hierarchy pointed at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
    internal static class Serialized
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>The fields that the engine serialises on a type, base classes included.</summary>
        internal static FieldInfo[] Fields(Type type)
        {
            if (cache.TryGetValue(type, out FieldInfo[] fields)) return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType))
                        list.Add(f);
            return cache[type] = list.ToArray();
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Jagged arrays and lists of arrays or lists pass this test, unlike Unity, which does
            // not serialise nested containers.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t) || t.IsGenericTypeDefinition) return false;
            return t.IsSerializable && !typeof(IDictionary).IsAssignableFrom(t);
        }

        /// <summary>
        /// What the engine's deserialiser leaves in a serialised field that holds nothing: an empty
        /// string, list or array, and a new instance of a serialisable class, also inside a
        /// serialisable struct (to a depth of seven).
        /// </summary>
        internal static void FillDefaults(object target, int depth = 0)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                Type t = f.FieldType;
                if (t.IsValueType && !t.IsPrimitive && !t.IsEnum && depth < 7)
                {
                    object boxed = f.GetValue(target);
                    FillDefaults(boxed, depth + 1);
                    f.SetValue(target, boxed);
                }
                if (f.GetValue(target) != null || typeof(Object).IsAssignableFrom(t) || t.IsValueType) continue;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (depth < 7)
                {
                    // Nesting stops at depth seven here, while Unity's serialisation depth limit
                    // is ten levels.
                    object value = New(t);
                    FillDefaults(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        internal static object New(Type t) =>
            t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : FormatterServices.GetUninitializedObject(t);
    }

    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Serialized.New(so.GetType());
                copy.name = so.name + "(Clone)";
                CopyFields(so, copy, new Dictionary<object, object>());
                copy.Wake();
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject root = CopyHierarchy(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);

            Transform rt = root.transform;
            if (parent != null)
            {
                rt.parentTransform = parent;
                parent.children.Add(rt);
                if (!worldSpace && position == null) { }
                else if (position == null) { rt.position = source.transform.position; rt.rotation = source.transform.rotation; }
            }
            if (position != null) rt.position = position.Value;
            if (rotation != null) rt.rotation = rotation.Value;

            foreach (GameObject g in root.SelfAndDescendants(true).ToList())
            {
                g.sceneName = SceneRegistry.ActiveSceneName;
                SceneRegistry.Register(g);
            }
            Lifecycle.RefreshActivation(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CopyHierarchy(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, true) { tag = source.tag, layer = source.layer, isAsset = false, hideFlags = source.hideFlags };
            if (!source.activeSelf) copy.SetActiveSilently(false);
            foreach (Component c in source.components)
            {
                if (c.destroyed) continue;
                Component cc;
                if (c is Transform t)
                {
                    if (t.GetType() != typeof(Transform)) copy.AddComponent(t.GetType());
                    copy.transformComponent.CopyFrom(t);
                    cc = copy.transformComponent;
                }
                else
                {
                    cc = (Component)Serialized.New(c.GetType());
                    cc.gameObject = copy;
                    copy.components.Add(cc);
                    if (c is Behaviour b) ((Behaviour)cc).SetEnabledSilently(b.enabled);
                }
                map[c] = cc;
            }
            map[source] = copy;
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyHierarchy(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Serialized.Fields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map));
        }

        static object CopyValue(object value, Type type, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            if (value is Array array)
            {
                Type element = t.GetElementType();
                Array copy = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), element, map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = t.GetGenericArguments()[0];
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) copy.Add(CopyValue(item, element, map));
                return copy;
            }
            if (!Serialized.IsSerializable(t)) return null;
            object clone = Serialized.New(t);
            CopyFields(value, clone, map);
            return clone;
        }
    }
}
