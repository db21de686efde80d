/*
 * Editor context-menu commands that sort the prompt assets by one of three key orders over Action,
 * Usage and Type. Each command then rewrites every asset's DisplayName so it lists the keys in
 * that same order, which makes the inspector list read as grouped by the first key.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.scriptableobjects.datatypes;

namespace yaga.code.game.scriptableobjects
{
    [System.Serializable]
    public class PromptAssetsLibrary : ScriptableObject
    {
        [Header("Prompt visual assets for all controller types and user actions")]
        public List<PromptAsset> Assets;

        [ContextMenu("Sort by Button and Usage")]
        public void SortByButton()
        {
            // Ties on Action fall through to Usage and then to Type; List.Sort is not stable, so
            // entries equal on all three may swap.
            this.Assets.Sort((a, b) =>
            {
                var result = a.Action.CompareTo(b.Action);
                if (result != 0)
                {
                    return result;
                }

                result = a.Usage.CompareTo(b.Usage);
                if (result != 0)
                {
                    return result;
                }

                return a.Type.CompareTo(b.Type);
            });

            foreach (var asset in this.Assets)
            {
                asset.DisplayName = $"{asset.Action} | {asset.Usage} | {asset.Type}";
            }
        }

        [ContextMenu("Sort by InputDevice and Button")]
        public void SortByController()
        {
            // Groups by device Type first, then Action, then Usage.
            this.Assets.Sort((a, b) =>
            {
                var result = a.Type.CompareTo(b.Type);
                if (result != 0)
                {
                    return result;
                }

                result = a.Action.CompareTo(b.Action);
                if (result != 0)
                {
                    return result;
                }

                result = a.Usage.CompareTo(b.Usage);
                return result;
            });

            foreach (var asset in this.Assets)
            {
                asset.DisplayName = $"{asset.Type} | {asset.Action} | {asset.Usage}";
            }
        }

        [ContextMenu("Sort by InputDevice and Usage")]
        public void SortByControllerUsage()
        {
            // Groups by device Type first, then Usage, then Action.
            this.Assets.Sort((a, b) =>
            {
                var result = a.Type.CompareTo(b.Type);
                if (result != 0)
                {
                    return result;
                }

                result = a.Usage.CompareTo(b.Usage);
                if (result != 0)
                {
                    return result;
                }

                result = a.Action.CompareTo(b.Action);
                return result;
            });

            foreach (var asset in this.Assets)
            {
                asset.DisplayName = $"{asset.Type} | {asset.Usage} | {asset.Action}";
            }
        }
    }
}
