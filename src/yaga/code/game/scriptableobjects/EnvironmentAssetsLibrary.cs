/*
 * Holds one environment pack's assets and answers tag queries over them. GetAssetsList filters
 * Assets by required and excluded tags into a caller list. GetRandomAsset runs the same filter
 * into a private buffer, picks one entry uniformly and clears the buffer again. Box prefabs are
 * looked up separately through a string key built from cell type, size and an optional tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.content;
using yaga.code.game.map_generation;

namespace yaga.code.game.scriptableobjects
{
    [CreateAssetMenu(menuName = "Yaga/Assets/EnvironmentAssetsLibrary")]
    public class EnvironmentAssetsLibrary : ScriptableObject
    {
        public string packId;

        public TagList environmentTags;

        public string BoxAssetsRootPath;
        public List<CellBoxesAssets> CellBoxesAssetsLibrary;

        public string AssetsRootPath;
        public List<YagaContent> Assets;

        private List<YagaContent> internalBufferList;

        [Serializable]
        public class CellBoxesAssets
        {
            public string cellKey;
            public List<YagaContent> prefabs;

            public static string BuildKey(
                MapCellType cellType,
                int size,
                string tag)
            {
                // Output is lowercase. For a cell type X, size 2 and tag Dark the key is
                // map_x_2_dark; without a tag it is map_x_2.
                if (string.IsNullOrEmpty(tag))
                {
                    return "map_" + cellType.ToString().ToLowerInvariant() + "_" + size;
                }

                return "map_" + cellType.ToString().ToLowerInvariant() + "_" + size + "_" + tag.ToLowerInvariant();
            }
        }

        public void GetAssetsList(List<YagaContent> destination, string tag)
        {
            // Wraps the single tag as the only required tag, with no exclusions.
            GetAssetsList(destination, new TagList(new string[] {tag}), null);
        }

        public void GetAssetsList(List<YagaContent> destination, TagList requiredTags, TagList excludedTags = null)
        {
            // The destination is cleared first, so its old contents are replaced, not added to.
            destination.Clear();

            foreach (var asset in Assets)
            {
                if (asset.Tags.HasAndExcludes(requiredTags, excludedTags))
                {
                    destination.Add(asset);
                }
            }
        }

        public YagaContent GetRandomAsset(string tag)
        {
            return GetRandomAsset(new TagList(new string[] {tag}), null);
        }

        public YagaContent GetRandomAsset(TagList requiredTags, TagList excludedTags = null)
        {
            YagaContent result = null;

            // ACHTUNG!!!!!! GetRandomAsset is not thread safe!!
            if (internalBufferList == null)
            {
                // The buffer is created lazily and shared by every call on this instance.
                internalBufferList = new List<YagaContent>();
            }

            GetAssetsList(internalBufferList, requiredTags, excludedTags);
            if (internalBufferList.Count > 0)
            {
                // int Random.Range excludes the max, so the index falls in 0 to Count-1.
                result = internalBufferList[UnityEngine.Random.Range(0, internalBufferList.Count)];
            }

            // Clearing the buffer keeps it from holding asset references between calls.
            internalBufferList.Clear();
            return result;
        }

        public YagaContent GetBoxAsset(MapCellType cellType, int size, string additionalTag)
        {
            var cellKey = CellBoxesAssets.BuildKey(cellType, size, additionalTag);
            // Only an exact match is found, so stored cellKey values must use the lowercase form
            // BuildKey produces.
            var entry = CellBoxesAssetsLibrary.Find(x => x.cellKey == cellKey);
            if (entry == null || entry.prefabs == null || entry.prefabs.Count == 0)
            {
                return null;
            }

            return entry.prefabs[UnityEngine.Random.Range(0, entry.prefabs.Count)];
        }
    }
}
