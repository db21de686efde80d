using UnityEngine;
using yaga.code.game.scriptableobjects.crafting;
using yaga.code.game.user_data.data;
using yaga.code.game.utils;

namespace yaga.code.game.user_data
{
    /// <summary>
    /// A weapon in the inventory: its saved data joined with the definition of its kind.
    /// </summary>
    public class Weapon
    {
        public WeaponData Data;
        public WeaponDefinition Definition;

        /// <summary>
        /// A non-lethal weapon's hits do not kill.
        /// </summary>
        public bool IsLethal = true;

        public Weapon(WeaponData data, WeaponDefinition definition)
        {
            Data = data;
            Definition = definition;
        }

        /// <summary>
        /// The kind of weapon, such as "hammer"; weapons of one kind share it.
        /// </summary>
        public string Id => Data.WeaponId;

        public string DisplayName => Definition.GetNameWithOre(Data.OreId);

        /// <summary>
        /// The menu picture, "ui_hammer_ore_iron" for an iron hammer.
        /// </summary>
        public Sprite UISprite => Globals.Content.WeaponSprites.GetById($"ui_{Data.WeaponId}_{Data.OreId}");

        /// <summary>
        /// The picture attached to the character's skeleton, "hammer_ore_iron" for an iron hammer.
        /// </summary>
        public Sprite SpineSprite => Globals.Content.WeaponSprites.GetById($"{Data.WeaponId}_{Data.OreId}");
    }
}
