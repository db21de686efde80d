// Stand-in for the Unity engine's scene management: a scene is the file data/scenes/<name>.json, built by the
// asset reader; a name with no file loads an empty scene. Asynchronous loads and unloads finish at the next
// frame's update, as the engine finishes them a frame or more later.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }

        public string name { get; }
        public bool isLoaded => name != null && SceneManager.loaded.Contains(name);

        public bool IsValid() => isLoaded;
    }

    public static class SceneManager
    {
        internal static readonly List<string> loaded = new List<string> { SceneRegistry.ActiveSceneName };
        static readonly List<Action> pending = new List<Action>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        static SceneManager() => EngineLoop.Updated += RunPending;

        public static Scene GetSceneByName(string name) => loaded.Contains(name) ? new Scene(name) : default;

        /// <summary>
        /// Loads at once, while the engine's synchronous load completes only on the next frame.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Load(sceneName, mode);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var operation = new AsyncOperation();
            Later(operation, () => Load(sceneName, mode));
            return operation;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            // A scene that is loaded may be unloaded here even when it is the last one, which the
            // engine refuses.
            if (!loaded.Contains(sceneName)) return null;
            var operation = new AsyncOperation();
            Later(operation, () => Unload(sceneName));
            return operation;
        }

        static void Later(AsyncOperation operation, Action work)
        {
            Action step = null;
            step = () =>
            {
                if (!operation.allowSceneActivation)
                {
                    pending.Add(step);
                    return;
                }
                work();
                operation.Complete();
            };
            pending.Add(step);
        }

        static void RunPending()
        {
            Action[] due = pending.ToArray();
            pending.Clear();
            foreach (Action step in due) step();
        }

        static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                var old = loaded.Union(SceneRegistry.RootObjects().Select(r => r.sceneName)).Where(n => n != SceneRegistry.DontDestroyOnLoadScene);
                foreach (string scene in old.ToList()) Unload(scene);
            }
            string active = SceneRegistry.ActiveSceneName;
            SceneRegistry.ActiveSceneName = name;
            if (!loaded.Contains(name)) loaded.Add(name);
            if (File.Exists(Assets.FileOf("scenes/" + name))) Assets.BuildScene("scenes/" + name);
            if (mode == LoadSceneMode.Additive) SceneRegistry.ActiveSceneName = active;
            sceneLoaded?.Invoke(new Scene(name), mode);
        }

        static void Unload(string name)
        {
            foreach (GameObject root in SceneRegistry.RootObjects(name)) Object.DestroyImmediate(root);
            if (loaded.Remove(name)) sceneUnloaded?.Invoke(new Scene(name));
        }
    }
}
