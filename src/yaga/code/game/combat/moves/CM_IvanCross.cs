/*
 * Adds enhancements to the player's equipped tool for the length of the move. At start, if a tool
 * is equipped and the player's charms have the DropGoldCharmID perk, the gold-drop enhancement's
 * name goes into the tool's ForgedEnhancements and is recorded in addedEnhancements. Cancel and
 * end each take back only names this move recorded, checking the standard, personality and
 * gold-drop enhancements in turn.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.scriptableobjects.crafting;
using yaga.code.game.user_data;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    public class CM_IvanCross : CombatMoveScript
    {
        [Header("Charm related enhancements")]
        public string DropGoldCharmID = "personality_selfish_enemies_cross_drop_more_gold";
        public EnhancementDefinition DropGoldCharmEnhancement;

        [Header("Persoanlity related enhancements")]
        public EnhancementDefinition StandardEnhancement;
        public EnhancementDefinition PersonalityRelatedEnhancement_1;


        private Weapon secondaryWeapon;
        // What this move added to the tool, so that only those are taken off again.
        private readonly List<string> addedEnhancements = new List<string>();

        public override void OnCombatMoveStart()
        {
            base.OnCombatMoveStart();
            secondaryWeapon = YagaGame.CurrentGame.Player.Inventory.EquippedTool;

            // The tool is checked first, so with none equipped the perk is not queried and nothing
            // is recorded.
            if (secondaryWeapon != null && YagaGame.CurrentGame.Player.Charms.HasPerk(DropGoldCharmID))
            {
                secondaryWeapon.Data.ForgedEnhancements.Add(DropGoldCharmEnhancement.name);
                // Recording the name here is what lets cancel or end take it off the tool later.
                addedEnhancements.Add(DropGoldCharmEnhancement.name);
            }
        }

        public override void OnCanceled()
        {
            // A move that started with no tool recorded nothing, so there is nothing to undo.
            if (secondaryWeapon == null) return;
            // addedEnhancements.Remove returns false when this move never recorded the name, which
            // skips the removal from the tool.
            if (StandardEnhancement && addedEnhancements.Remove(StandardEnhancement.name))
            {
                secondaryWeapon.Data.ForgedEnhancements.Remove(StandardEnhancement.name);
            }

            if (PersonalityRelatedEnhancement_1 && addedEnhancements.Remove(PersonalityRelatedEnhancement_1.name))
            {
                secondaryWeapon.Data.ForgedEnhancements.Remove(PersonalityRelatedEnhancement_1.name);
            }

            // Only what the move added is removed, so an enhancement forged on the tool stays.
            if (DropGoldCharmEnhancement != null && addedEnhancements.Remove(DropGoldCharmEnhancement.name))
            {
                secondaryWeapon.Data.ForgedEnhancements.Remove(DropGoldCharmEnhancement.name);
            }
        }

        public override void OnCombatMoveEnd()
        {
            // Cancel and end run the same undo steps. Each name leaves addedEnhancements as it is
            // undone, so a move that gets both takes nothing off twice. Example: one gold-drop
            // name recorded at start is removed by the cancel; the end then finds the list empty
            // and changes nothing.
            if (secondaryWeapon == null) return;
            if (StandardEnhancement && addedEnhancements.Remove(StandardEnhancement.name))
            {
                secondaryWeapon.Data.ForgedEnhancements.Remove(StandardEnhancement.name);
            }
            if (PersonalityRelatedEnhancement_1 && addedEnhancements.Remove(PersonalityRelatedEnhancement_1.name))
            {
                secondaryWeapon.Data.ForgedEnhancements.Remove(PersonalityRelatedEnhancement_1.name);
            }
            if (DropGoldCharmEnhancement != null && addedEnhancements.Remove(DropGoldCharmEnhancement.name))
            {
                secondaryWeapon.Data.ForgedEnhancements.Remove(DropGoldCharmEnhancement.name);
            }
        }
    }
}
