/*
 * A base charm asset that holds an icon, UI visibility, tags and price, with the asset's name as
 * its identity. Id and GetNameId return that name, and the display name and description are looked
 * up in LocalizedStrings under "<name>.name" and "<name>.desc".
 */
using UnityEngine;

using yaga.code.engine;
using yaga.code.game.buffs;
using yaga.code.game.utils;

namespace yaga.code.game.scriptableobjects
{

    [CreateAssetMenu(menuName = "Yaga/Charms/CharmDefinition")]
    public class CharmDefinition : ScriptableObject {
        [Header("Charm Settings")]
        public Sprite Icon;
        public bool HideInUI;
        public TagList Tags;
        public int Price;

        public string GetDisplayName() {
            return LocalizedStrings.GetString($"{name}.name");
        }

        public string GetDescription() {
            return LocalizedStrings.GetString($"{name}.desc");
        }
        public string GetNameId() {
            return name;
        }
        /// <summary>
        /// Renaming the asset changes the Id and both localization keys together.
        /// </summary>
        public string Id {
            get {
                return name;
            }
        }
    }
}
