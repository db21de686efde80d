// Stand-in for the Unity engine's GameObject: components, activation, tags, layers and searches.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformComponent;
        internal string sceneName;
        internal bool isAsset;
        bool activeSelfFlag = true;
        internal bool lastActiveInHierarchy;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asAsset)
        {
            this.name = name;
            isAsset = asAsset;
            transformComponent = new Transform();
            transformComponent.gameObject = this;
            components.Add(transformComponent);
            if (!asAsset)
            {
                sceneName = SceneRegistry.ActiveSceneName;
                SceneRegistry.Register(this);
                lastActiveInHierarchy = true;
            }
        }

        public GameObject gameObject => this;
        public Transform transform => transformComponent;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => !destroyed && !isAsset && activeSelfFlag && (transformComponent.parent == null || transformComponent.parent.gameObject.activeInHierarchy);

        public bool CompareTag(string value) => tag == value;

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            Lifecycle.RefreshActivation(this);
        }

        internal void SetActiveSilently(bool value) => activeSelfFlag = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            // Only the first type of each RequireComponent attribute is added here; Unity also
            // adds the second and third types an attribute names (m_Type1 and m_Type2).
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Serialized.FillDefaults(component);
            if (component is Transform newTransform)
            {
                newTransform.CopyFrom(transformComponent);
                transformComponent.ReplaceWith(newTransform);
                components[components.IndexOf(transformComponent)] = newTransform;
                newTransform.gameObject = this;
                transformComponent = newTransform;
                return newTransform;
            }
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy) Lifecycle.Awaken(component);
            return component;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

        public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponents<T>());
        }

        public Component[] GetComponents(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public Component GetComponentInChildren(Type type, bool includeInactive = false) =>
            SelfAndDescendants(includeInactive).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            SelfAndDescendants(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>(includeInactive));
        }

        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched too, and the first match up the chain is returned;
            // Unity's GetComponentInParent without includeInactive passes over components on
            // inactive objects.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null && !found.Equals(null)) return found;
            }
            return default;
        }

        internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy && !isAsset) yield break;
            yield return this;
            foreach (Transform child in transformComponent.children.ToArray())
                foreach (GameObject g in child.gameObject.SelfAndDescendants(includeInactive))
                    yield return g;
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            // options is ignored, so with RequireReceiver and no receiver nothing is reported,
            // unlike Unity, which logs an error.
            foreach (GameObject g in SelfAndDescendants(false).ToList())
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb) Messages.Send(mb, methodName);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in SceneRegistry.RootObjects())
                    if (root.name == parts[0] && root.activeInHierarchy)
                    {
                        Transform found = root.transform.Find(parts[1]);
                        if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
                    }
                return null;
            }
            return SceneRegistry.AllGameObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        /// <summary>
        /// A tag that no object carries gives an empty array here, even when the tag is not defined
        /// in the project, whereas Unity throws a UnityException for an undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            SceneRegistry.AllGameObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        internal override void DestroyNow() => Lifecycle.DestroyGameObject(this);
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    /// <summary>The loaded scenes' root objects, as the engine holds them.</summary>
    public static class SceneRegistry
    {
        public const string DontDestroyOnLoadScene = "DontDestroyOnLoad";
        public static string ActiveSceneName = "Main";
        static readonly List<GameObject> all = new List<GameObject>();

        internal static void Register(GameObject go) => all.Add(go);

        internal static void Unregister(GameObject go) => all.Remove(go);

        internal static IEnumerable<GameObject> AllGameObjects() => all.Where(g => !g.destroyed).ToList();

        public static IEnumerable<GameObject> RootObjects() => all.Where(g => !g.destroyed && g.transform.parent == null).ToList();

        public static IEnumerable<GameObject> RootObjects(string scene) => RootObjects().Where(g => g.sceneName == scene);
    }
}
