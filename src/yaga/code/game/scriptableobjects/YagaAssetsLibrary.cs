/*
 * Serializable content list that can merge another library's content and filter its entries by
 * tags and rarity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.content;
using Object = UnityEngine.Object;

namespace yaga.code.game.scriptableobjects
{
    [Serializable]
    public class YagaAssetsLibrary
    {
        public List<string> pathsToLoad;

        public List<YagaContent> Content;

        public void CopyFrom(YagaAssetsLibrary library)
        {
            if (library == null)
            {
                return;
            }

            if (Content == null)
            {
                Content = new List<YagaContent>(library.Content.Count);
            }

            // Entries are appended without removing duplicates.
            Content.AddRange(library.Content);
        }

        /// <summary>
        /// Both rarity bounds are inclusive and compared by enum order; by default the range is
        /// VeryCommon through VeryRare.
        /// </summary>
        public void GetAssetsList(List<YagaContent> returnList, TagList required, TagList excluded = null,
            Rarity minimumRarity = Rarity.VeryCommon,
            Rarity maximumRarity = Rarity.VeryRare)
        {
            // A missing Content list logs an error and still leaves returnList empty.
            if (Content == null)
            {
                YagaDebug.LogError("Metadata needs to be recreated.");
                returnList.Clear();
                return;
            }

            returnList.Clear();
            foreach (var content in Content)
            {
                if (content.Rarity < minimumRarity || content.Rarity > maximumRarity)
                {
                    continue;
                }

                if (content.Tags.HasAndExcludes(required, excluded))
                {
                    returnList.Add(content);
                }
            }
        }
    }
}
