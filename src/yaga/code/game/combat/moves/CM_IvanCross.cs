using UnityEngine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.scriptableobjects.crafting;
using yaga.code.game.user_data;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    /// <summary>
    /// Adds charm-related enhancements to the equipped tool for the duration of the move and
    /// removes them when it ends or is cancelled.
    /// </summary>
    public class CM_IvanCross : CombatMoveScript
    {
        [Header("Charm related enhancements")]
        public string DropGoldCharmID = "personality_selfish_enemies_cross_drop_more_gold";
        public EnhancementDefinition DropGoldCharmEnhancement;

        [Header("Persoanlity related enhancements")]
        public EnhancementDefinition StandardEnhancement;
        public EnhancementDefinition PersonalityRelatedEnhancement_1;


        private Weapon secondaryWeapon;

        public override void OnCombatMoveStart()
        {
            base.OnCombatMoveStart();
            secondaryWeapon = YagaGame.CurrentGame.Player.Inventory.EquippedTool;

            if (secondaryWeapon != null && YagaGame.CurrentGame.Player.Charms.HasPerk(DropGoldCharmID))
            {
                // The enhancement is added by name to the weapon data, so it has to be removed
                // again at end or cancel.
                secondaryWeapon.Data.ForgedEnhancements.Add(DropGoldCharmEnhancement.name);
            }
        }

        public override void OnCanceled()
        {
            if (secondaryWeapon == null) return;
            if (StandardEnhancement)
            {
                secondaryWeapon.Data.ForgedEnhancements.Remove(StandardEnhancement.name);
            }

            if (PersonalityRelatedEnhancement_1)
            {
                secondaryWeapon.Data.ForgedEnhancements.Remove(PersonalityRelatedEnhancement_1.name);
            }

            // Removal checks the perk again, so the perk must not change during the move or the
            // added enhancement stays.
            if (YagaGame.CurrentGame.Player.Charms.HasPerk(DropGoldCharmID) && DropGoldCharmEnhancement != null)
            {
                secondaryWeapon.Data.ForgedEnhancements.Remove(DropGoldCharmEnhancement.name);
            }
        }

        public override void OnCombatMoveEnd()
        {
            if (secondaryWeapon == null) return;
            if (StandardEnhancement)
            {
                secondaryWeapon.Data.ForgedEnhancements.Remove(StandardEnhancement.name);
            }
            if (PersonalityRelatedEnhancement_1)
            {
                secondaryWeapon.Data.ForgedEnhancements.Remove(PersonalityRelatedEnhancement_1.name);
            }
            if (YagaGame.CurrentGame.Player.Charms.HasPerk(DropGoldCharmID) && DropGoldCharmEnhancement != null)
            {
                secondaryWeapon.Data.ForgedEnhancements.Remove(DropGoldCharmEnhancement.name);
            }
        }
    }
}
