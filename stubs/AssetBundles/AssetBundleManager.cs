// Stand-in for the AssetBundle Manager (AssetBundles): a bundle is the folder data/bundles/<bundle>/ and
// its assets are the files in it, read by the engine stand-in's asset reader (an asset named with its
// extension, "x.prefab", is the file x.json). Loading a bundle or an asset takes a frame, as the
// library's operations finish in a later frame; a bundle with no folder fails with an error. A scene's
// bundle is its scene, loaded through SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AssetBundles
{
    public class LoadedAssetBundle
    {
        /// <summary>
        /// Holds no AssetBundle and no reference count, unlike the library's LoadedAssetBundle,
        /// which wraps the loaded AssetBundle and counts the references to it.
        /// </summary>
        internal LoadedAssetBundle() { }
    }

    /// <summary>An operation that a coroutine can yield: it resumes once IsDone.</summary>
    public abstract class AssetBundleLoadOperation : IEnumerator
    {
        public object Current => null;
        public bool MoveNext() => !IsDone();
        public void Reset() { }
        public abstract bool IsDone();
    }

    public class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
    {
        internal readonly string bundle, asset;
        internal readonly Type type;
        internal readonly int startFrame = Time.frameCount;
        internal UnityEngine.Object loaded;
        bool done;

        public event Action<AssetBundleLoadAssetOperation> completed;

        internal AssetBundleLoadAssetOperation(string bundle, string asset, Type type)
        {
            this.bundle = bundle;
            this.asset = asset;
            this.type = type;
        }

        public override bool IsDone() => done;

        public T GetAsset<T>() where T : UnityEngine.Object => loaded as T;

        internal void Finish()
        {
            done = true;
            completed?.Invoke(this);
        }
    }

    public class AssetBundleLoadLevelOperation : AssetBundleLoadOperation
    {
        readonly AsyncOperation operation;

        internal AssetBundleLoadLevelOperation(AsyncOperation operation) { this.operation = operation; }

        public override bool IsDone() => operation.isDone;
    }

    public static class AssetBundleManager
    {
        static readonly Dictionary<string, LoadedAssetBundle> loadedBundles = new Dictionary<string, LoadedAssetBundle>();
        static readonly Dictionary<string, string> downloadingErrors = new Dictionary<string, string>();
        static readonly Dictionary<string, int> downloading = new Dictionary<string, int>();
        static readonly List<AssetBundleLoadAssetOperation> inProgress = new List<AssetBundleLoadAssetOperation>();

        static AssetBundleManager() => EngineLoop.Updated += Update;

        /// <summary>The bundle once loaded, else null; error tells why a load failed.</summary>
        public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, ref string error)
        {
            if (downloadingErrors.TryGetValue(assetBundleName, out string failed))
            {
                error = failed;
                return null;
            }
            return loadedBundles.TryGetValue(assetBundleName, out LoadedAssetBundle bundle) ? bundle : null;
        }

        /// <summary>Starts loading the bundle; it is loaded at the next frame.</summary>
        public static void LoadAssetBundle(string assetBundleName)
        {
            // Neither a manifest nor any dependency is involved here, unlike the library, which
            // logs an error unless Initialize has loaded the manifest and loads the bundle's
            // dependencies along with it.
            if (loadedBundles.ContainsKey(assetBundleName) || downloadingErrors.ContainsKey(assetBundleName) || downloading.ContainsKey(assetBundleName)) return;
            downloading[assetBundleName] = Time.frameCount;
        }

        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
        {
            LoadAssetBundle(assetBundleName);
            var operation = new AssetBundleLoadAssetOperation(assetBundleName, assetName, type);
            inProgress.Add(operation);
            return operation;
        }

        /// <summary>Loads the asset at once, the bundle with it if it is not loaded yet.</summary>
        public static T LoadAsset<T>(string assetBundleName, string assetName, out string error) where T : UnityEngine.Object
        {
            error = null;
            if (!loadedBundles.ContainsKey(assetBundleName) && !downloadingErrors.ContainsKey(assetBundleName)) OpenBundle(assetBundleName);
            if (GetLoadedAssetBundle(assetBundleName, ref error) == null) return null;
            var asset = (T)ReadAsset(assetBundleName, assetName, typeof(T));
            if (asset == null) error = "There is no asset with name \"" + assetName + "\" in " + assetBundleName;
            return asset;
        }

        public static YieldInstruction LoadSceneAsync(string assetBundleName, string levelName, bool isAdditive, bool allowSceneActivation) =>
            LoadScene(levelName, isAdditive, allowSceneActivation);

        public static AssetBundleLoadOperation LoadLevelAsync(string assetBundleName, string levelName, bool isAdditive, bool allowSceneActivation) =>
            new AssetBundleLoadLevelOperation(LoadScene(levelName, isAdditive, allowSceneActivation));

        static AsyncOperation LoadScene(string levelName, bool isAdditive, bool allowSceneActivation)
        {
            AsyncOperation operation = SceneManager.LoadSceneAsync(levelName, isAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single);
            operation.allowSceneActivation = allowSceneActivation;
            return operation;
        }

        static void OpenBundle(string name)
        {
            downloading.Remove(name);
            if (Directory.Exists(Path.Combine(Assets.DataRoot, "bundles", name))) loadedBundles[name] = new LoadedAssetBundle();
            else downloadingErrors[name] = "There is no asset bundle " + name + " (data/bundles/" + name + "/)";
        }

        static UnityEngine.Object ReadAsset(string bundle, string asset, Type type)
        {
            string path = "bundles/" + bundle + "/" + asset;
            if (!File.Exists(Assets.FileOf(path)) && Path.HasExtension(asset)) path = "bundles/" + bundle + "/" + Path.GetFileNameWithoutExtension(asset);
            return Assets.Load(path, type);
        }

        static void Update()
        {
            foreach (var entry in downloading.Where(d => d.Value < Time.frameCount).ToList()) OpenBundle(entry.Key);
            foreach (AssetBundleLoadAssetOperation operation in inProgress.ToArray())
            {
                if (operation.startFrame >= Time.frameCount) continue;
                string error = null;
                if (GetLoadedAssetBundle(operation.bundle, ref error) == null && error == null) continue;
                inProgress.Remove(operation);
                if (error == null) operation.loaded = ReadAsset(operation.bundle, operation.asset, operation.type);
                operation.Finish();
            }
        }
    }
}
