/*
 * Catalog of id and asset-path entries whose assets load on demand from asset bundles. CopyFrom
 * merges another library's entries and stamps each one with a bundle name. GetById finds an entry
 * and loads it through AssetBundleManager, caching by id only the loads that succeed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using UnityEngine;
using Object = UnityEngine.Object;

namespace yaga.code.game.scriptableobjects
{
    [Serializable]
    public class LibraryItem
    {
        public string Id;
        public string AssetPath;
        /// <summary>
        /// Not serialized, so it holds a value only after CopyFrom sets it at runtime.
        /// </summary>
        [NonSerialized]
        public string AssetBundleName;
    }

    /// <summary>
    /// Collection of content types library
    /// is able to compare them by item property
    /// </summary>
    [Serializable]
    public class ResourceContentTypeLibrary<T> where T : Object
    {
        public string path;
        public List<LibraryItem> Items;

        private Dictionary<string, T> cachedObjects;

        public void CopyFrom(ResourceContentTypeLibrary<T> other, string assetBundleName)
        {
            if (other == null)
            {
                return;
            }

            if (other.Items == null)
            {
                return;
            }

            if (Items == null)
            {
                Items = new List<LibraryItem>(other.Items.Count);
            }

            foreach (var item in other.Items)
            {
                // LibraryItem is a class, so this stamps the bundle name on the instance the other
                // library also holds.
                item.AssetBundleName = assetBundleName;
                Items.Add(item);
            }
        }

        protected virtual string GetAssetId(T item)
        {
            return item.name;
        }

        public T GetById(string id)
        {
            // The first entry with the id wins; an unknown id gives null.
            var item = this.Items.Find(x => x != null && x.Id == id);
            return this.LoadItemAsset(item);
        }

        private T LoadItemAsset(LibraryItem item)
        {
            if (item == null)
            {
                return null;
            }

            if (cachedObjects == null)
            {
                cachedObjects = new Dictionary<string, T>();
            }

            // Failed loads are not cached, so a later call for the same id tries again.
            if (!cachedObjects.TryGetValue(item.Id, out var obj))
            {
                // Only the file name of AssetPath is passed to the bundle loader, not the full
                // path.
                obj = AssetBundleManager.LoadAsset<T>(item.AssetBundleName, System.IO.Path.GetFileName(item.AssetPath), out var error);
                if (obj != null)
                {
                    cachedObjects.Add(item.Id, obj);
                }
                else
                {
                    Debug.LogError($"Failed to load [{item.AssetPath}] from [{item.AssetBundleName}]: {error}");
                }
            }

            return obj;
        }

        public IEnumerator PreloadAssets()
        {
            foreach (var item in Items)
            {

            }

            yield break;
        }

        public void ClearList()
        {
            if (Items != null)
            {
                Items.Clear();
            }
        }
    }
}
