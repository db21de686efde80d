// Stand-in for the Unity engine's asset database: Resources.Load reads the assets from data/ as JSON.
// An asset is a ScriptableObject or a prefab (a GameObject hierarchy), written as
//   { "$type": "TypeName", "field": value, ... }                       a ScriptableObject
//   { "$type": "GameObject", "name": "...", "tag": "...", "layer": "...", "active": true,
//     "components": [ { "$type": "TypeName", "field": value } ], "children": [ ... ] }  a prefab
// A field that holds an engine object takes an asset path ("items/hammer"), a path inside the same
// prefab or scene ("#Root/Child"), or an inline asset; a path with no file gives a blank placeholder
// (missing art: a Sprite, a Texture) named after it. Serialisable classes are JSON objects ("$type" picks a subclass).
// A LayerMask is its number ({"m_Mask": 256}) or the names of its layers (["Enemy", "Player"]).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance) => Assets.Load(path, systemTypeInstance);

        /// <summary>
        /// An empty body: Unity frees the asset's memory here, while this stub releases nothing and
        /// the asset stays cached under its path.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
    }

    internal static class Assets
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static string dataRoot;

        /// <summary>The data/ folder of the repository that the program runs from.</summary>
        internal static string DataRoot
        {
            get
            {
                if (dataRoot != null) return dataRoot;
                foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                    for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                        if (Directory.Exists(Path.Combine(dir.FullName, "data")) && Directory.Exists(Path.Combine(dir.FullName, "src")))
                            return dataRoot = Path.Combine(dir.FullName, "data");
                return dataRoot = Path.Combine(Directory.GetCurrentDirectory(), "data");
            }
        }

        internal static string FileOf(string path) => Path.Combine(DataRoot, path + ".json");

        internal static Object Load(string path, Type type)
        {
            if (loaded.TryGetValue(path, out Object asset) && Object.Alive(asset)) return Fit(asset, type);
            string file = FileOf(path);
            if (!File.Exists(file))
            {
                // Unity returns null for every path with no asset; here only these types do, and
                // any other type gets a placeholder instead.
                if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Object))
                    return null;
                asset = (Object)Serialized.New(type);
                asset.name = Path.GetFileName(path);
            }
            else
            {
                var reader = new Reader();
                asset = reader.ReadAsset(JToken.Parse(File.ReadAllText(file)), Path.GetFileName(path), a => loaded[path] = a);
            }
            loaded[path] = asset;
            return Fit(asset, type);
        }

        static Object Fit(Object asset, Type type)
        {
            if (asset == null || type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        /// <summary>Builds the root objects that a scene file lists, then wakes them as a scene load does.</summary>
        internal static List<GameObject> BuildScene(string path)
        {
            var reader = new Reader();
            var roots = ((JArray)JToken.Parse(File.ReadAllText(FileOf(path)))["roots"]).Select(r => reader.ReadGameObject((JObject)r, null, null)).ToList();
            reader.Finish();
            foreach (GameObject root in roots)
            {
                foreach (GameObject g in root.SelfAndDescendants(true).ToList())
                {
                    g.isAsset = false;
                    g.sceneName = SceneRegistry.ActiveSceneName;
                    SceneRegistry.Register(g);
                }
            }
            foreach (GameObject root in roots) Lifecycle.RefreshActivation(root);
            return roots;
        }

        internal static Type FindType(string name)
        {
            Type found = null;
            foreach (Assembly a in Assemblies())
            {
                found = a.GetType(name);
                if (found != null) return found;
            }
            var matches = Assemblies().SelectMany(a => SafeTypes(a)).Where(t => t.Name == name || t.FullName == name).ToList();
            if (matches.Count == 1) return matches[0];
            throw new InvalidDataException(matches.Count == 0 ? "no type " + name : "type name " + name + " is ambiguous: " + string.Join(", ", matches.Select(m => m.FullName)));
        }

        static IEnumerable<Type> SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        static List<Assembly> Assemblies()
        {
            try { Assembly.Load("Game"); } catch (IOException) { }
            return AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && (a.GetName().Name == "Game" || a.GetName().Name == "Stubs")).ToList();
        }

        /// <summary>Reads one asset or scene: objects first, then their fields, so that paths inside it resolve.</summary>
        internal sealed class Reader
        {
            readonly List<Action> fill = new List<Action>();
            readonly List<GameObject> roots = new List<GameObject>();

            /// <summary>Registers the asset before filling its fields, so assets that refer to each other load once.</summary>
            internal Object ReadAsset(JToken token, string name, Action<Object> register)
            {
                Object asset = ReadInline((JObject)token, name);
                register(asset);
                Finish();
                return asset;
            }

            Object ReadInline(JObject obj, string name)
            {
                string typeName = (string)obj["$type"];
                if (typeName == "GameObject") return ReadGameObject(obj, null, name);
                Type type = FindType(typeName);
                var asset = (Object)Serialized.New(type);
                asset.name = (string)obj["name"] ?? name;
                fill.Add(() => { Fill(asset, obj); (asset as ScriptableObject)?.Wake(); });
                return asset;
            }

            internal void Finish()
            {
                for (int i = 0; i < fill.Count; i++) fill[i]();
                fill.Clear();
            }

            internal GameObject ReadGameObject(JObject obj, Transform parent, string name)
            {
                var go = new GameObject((string)obj["name"] ?? name ?? "GameObject", true);
                if (obj["tag"] != null) go.tag = (string)obj["tag"];
                if (obj["layer"] != null) go.layer = obj["layer"].Type == JTokenType.Integer ? (int)obj["layer"] : LayerMask.NameToLayer((string)obj["layer"]);
                if (obj["active"] != null) go.SetActiveSilently((bool)obj["active"]);
                if (parent != null)
                {
                    go.transform.parentTransform = parent;
                    parent.children.Add(go.transform);
                }
                else roots.Add(go);
                foreach (JObject c in (obj["components"] as JArray ?? new JArray()).Cast<JObject>())
                {
                    Type type = FindType((string)c["$type"]);
                    Component component;
                    if (typeof(Transform).IsAssignableFrom(type))
                    {
                        if (type != typeof(Transform)) go.AddComponent(type);
                        component = go.transform;
                    }
                    else
                    {
                        foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                            if (go.GetComponent(req.m_Type0) == null && !((JArray)obj["components"]).Any(o => req.m_Type0.IsAssignableFrom(FindType((string)o["$type"]))))
                                AddSilently(go, req.m_Type0);
                        component = AddSilently(go, type);
                    }
                    if (c["enabled"] != null && component is Behaviour b) b.SetEnabledSilently((bool)c["enabled"]);
                    fill.Add(() => Fill(component, c));
                }
                foreach (JObject child in (obj["children"] as JArray ?? new JArray()).Cast<JObject>()) ReadGameObject(child, go.transform, null);
                return go;
            }

            static Component AddSilently(GameObject go, Type type)
            {
                if (typeof(Transform).IsAssignableFrom(type)) return go.AddComponent(type);
                var component = (Component)Serialized.New(type);
                component.gameObject = go;
                go.components.Add(component);
                return component;
            }

            void Fill(object target, JObject obj)
            {
                if (target is Transform t)
                {
                    if (obj["localPosition"] != null) t.localPosition = (Vector3)Value(obj["localPosition"], typeof(Vector3));
                    if (obj["localScale"] != null) t.localScale = (Vector3)Value(obj["localScale"], typeof(Vector3));
                    if (obj["localEulerAngles"] != null) t.localEulerAngles = (Vector3)Value(obj["localEulerAngles"], typeof(Vector3));
                }
                FieldInfo[] fields = Serialized.Fields(target.GetType());
                foreach (JProperty p in obj.Properties())
                {
                    if (p.Name.StartsWith("$") || p.Name == "enabled" || (target is Object && p.Name == "name")) continue;
                    FieldInfo f = fields.FirstOrDefault(x => x.Name == p.Name)
                        ?? fields.FirstOrDefault(x => x.GetCustomAttributes<Serialization.FormerlySerializedAsAttribute>().Any(a => a.oldName == p.Name));
                    // A key with no matching field logs a warning and is skipped, except on a
                    // Transform; Unity drops serialised data for a field that no longer exists
                    // without a word.
                    if (f != null) f.SetValue(target, Value(p.Value, f.FieldType));
                    else if (!(target is Transform)) Debug.LogWarning("data: " + target.GetType().Name + " has no serialised field " + p.Name);
                }
                Serialized.FillDefaults(target);
            }

            object Value(JToken token, Type type)
            {
                if (token.Type == JTokenType.Null) return null;
                if (typeof(Object).IsAssignableFrom(type)) return Reference(token, type);
                if (type == typeof(LayerMask) && token is JArray layerNames) return (LayerMask)LayerMask.GetMask(layerNames.Select(n => (string)n).ToArray());
                if (type.IsEnum) return token.Type == JTokenType.String ? Enum.Parse(type, ((string)token).Replace("|", ","), true) : Enum.ToObject(type, (long)token);
                if (type == typeof(string) || type.IsPrimitive) return token.ToObject(type);
                if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
                {
                    Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                    var items = ((JArray)token).Select(i => Value(i, element)).ToList();
                    if (type.IsArray)
                    {
                        Array array = Array.CreateInstance(element, items.Count);
                        for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                        return array;
                    }
                    var list = (IList)Activator.CreateInstance(type);
                    foreach (object item in items) list.Add(item);
                    return list;
                }
                var jobj = (JObject)token;
                Type actual = jobj["$type"] != null ? FindType((string)jobj["$type"]) : type;
                object value = Serialized.New(actual);
                Fill(value, jobj);
                return value;
            }

            Object Reference(JToken token, Type type)
            {
                if (token is JObject inline)
                {
                    Object made = ReadInline(inline, null);
                    return made is GameObject g && typeof(Component).IsAssignableFrom(type) ? g.GetComponent(type) : made;
                }
                string path = (string)token;
                if (!path.StartsWith("#")) return Load(path, type);
                string[] parts = path.Substring(1).Split(new[] { '/' }, 2);
                GameObject root = roots.FirstOrDefault(r => r.name == parts[0]);
                Transform found = root == null ? null : parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                if (found == null) throw new InvalidDataException("data: no object at " + path);
                if (type == typeof(GameObject) || type == typeof(Object)) return found.gameObject;
                return found.GetComponent(type) ?? throw new InvalidDataException("data: no " + type.Name + " at " + path);
            }
        }
    }
}
