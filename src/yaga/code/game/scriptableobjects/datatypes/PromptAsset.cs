/*
 * Describes an input prompt: its display name, the UI action it stands for, controller type,
 * usage, and normal and highlighted sprites.
 */
using UnityEngine;
using static yaga.code.game.Strings;

namespace yaga.code.game.scriptableobjects.datatypes
{
    [System.Serializable]
    public class PromptAsset
    {
        public string DisplayName;

        [YagaProperty("yaga.code.game.Strings+UIInteractionsSet.Values")]
        public string Action;
        public SupportedController Type;
        public PromptUsage Usage;
        public Sprite Sprite;
        public Sprite SpriteHighlighted;
    }
}
