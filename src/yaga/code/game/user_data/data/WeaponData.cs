using System;
using System.Collections.Generic;
using System.Linq;
using yaga.code.game.utils;

namespace yaga.code.game.user_data.data
{
    /// <summary>
    /// The saved form of one forged weapon: which weapon, its ore and the enhancements forged into
    /// it. Weapons with the same id, ore and enhancements share a UniqueId and stack in the
    /// inventory.
    /// </summary>
    [Serializable]
    public class WeaponData
    {
        public string WeaponId;
        public string OreId;
        public List<string> ForgedEnhancements = new List<string>();
        public List<string> SpecialEnhancements = new List<string>();
        public string UniqueId;

        /// <summary>
        /// Enhancements that buffs add while they last; they are not saved.
        /// </summary>
        [NonSerialized] public List<string> BuffEnhancements = new List<string>();

        /// <summary>
        /// Reading a save builds the data through this one.
        /// </summary>
        private WeaponData()
        {
        }

        public WeaponData(string weaponId, string oreId, List<string> forgedEnhancements = null, List<string> specialEnhancements = null)
        {
            WeaponId = weaponId;
            OreId = oreId;
            ForgedEnhancements = forgedEnhancements ?? new List<string>();
            SpecialEnhancements = specialEnhancements ?? new List<string>();
            // For example "hammer_ore_iron_enhancement_arrow_head".
            UniqueId = string.Join("_", new[] { weaponId, oreId }.Concat(ForgedEnhancements).Concat(SpecialEnhancements));
        }

        /// <summary>
        /// The ore's effect differs by weapon, so its enhancement is keyed by both, as
        /// "ore_iron_hammer".
        /// </summary>
        public string GetOreEnhancementId()
        {
            return OreId + "_" + WeaponId;
        }

        /// <summary>
        /// Forged, special and buff-given enhancements, in that order; the ore's is not among
        /// them.
        /// </summary>
        public IEnumerable<string> EnumAllEnhancements()
        {
            return ForgedEnhancements.Concat(SpecialEnhancements).Concat(BuffEnhancements);
        }

        public string GetDisplayName()
        {
            return Globals.Content.Weapons.GetById(WeaponId).GetNameWithOre(OreId);
        }

        public string GetUnlockFlag()
        {
            return Globals.Content.Weapons.GetById(WeaponId).GetUnlockFlag();
        }
    }
}
