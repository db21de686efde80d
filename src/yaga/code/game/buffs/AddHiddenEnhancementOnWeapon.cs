/*
 * Adds a hidden enhancement to whichever equipped weapon, hammer or secondary tool, has the
 * configured weapon ID. OnApply writes it into the matching weapons straight away. When the buff
 * reports Applied, OnBuffEvent hands the global event system two event ids, each with a cached
 * callback under one shared key, and those callbacks repeat the write for the weapon equipped at
 * that time. OnRemoved asks the inventory to strip the enhancement by weapon ID.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.particles;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Add Hidden Enhancement")]
    internal class AddHiddenEnhancementOnWeapon : BuffEffect
    {         
        [Strings.YagaProperty("yaga.code.game.Strings+WeaponId.Values")]     public string WeaponTypeToUpgrade;
        public string               EnhancementToBeAdded;

        private YagaBusSystem.FrameEventCallback AddHammerEnhancement_cb;
        private YagaBusSystem.FrameEventCallback AddSecondaryWeaponEnhancement_cb;
        
        private string uniqueName = nameof(AddHiddenEnhancementOnWeapon); 
        

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            // Both callbacks are built before base.OnApply so the same delegate instances exist
            // before OnBuffEvent handles Applied.
            AddHammerEnhancement_cb = AddHammerEnhancement;
            AddSecondaryWeaponEnhancement_cb = AddSecondaryWeaponEnhancement;
            
            base.OnApply(buffTarget, buffDuration);
            
            var hammer = YagaGame.CurrentGame.Player.Inventory.EquippedHammer;
            // Hammer and tool are checked independently; if both have the target ID, both receive
            // the enhancement.
            if (hammer != null && hammer.Id == WeaponTypeToUpgrade)
            {
                hammer.Data.BuffEnhancements.Add(EnhancementToBeAdded);
            }
            
            var secondaryWeapon = YagaGame.CurrentGame.Player.Inventory.EquippedTool;
            if (secondaryWeapon != null && secondaryWeapon.Id == WeaponTypeToUpgrade)
            {
                secondaryWeapon.Data.BuffEnhancements.Add(EnhancementToBeAdded);
            }
        }

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            if (eventId == BuffEvent.Applied)
            {
                // ADD_HAMMER_ENHANCEMENT leads to AddHammerEnhancement and ADD_WEAPON_ENHANCEMENT
                // to AddSecondaryWeaponEnhancement.
                Globals.Instance.Events.ProcessPersistentEvents(combat.moves.CM_StaticEffectManager.ADD_HAMMER_ENHANCEMENT, uniqueName, AddHammerEnhancement_cb);
                Globals.Instance.Events.ProcessPersistentEvents(combat.moves.CM_StaticEffectManager.ADD_WEAPON_ENHANCEMENT, uniqueName, AddSecondaryWeaponEnhancement_cb);

            }
        }
        
        private void AddSecondaryWeaponEnhancement(YagaEventArgs eventArgs)
        {
            // Reads the tool equipped when the event is handled, not the one seen at apply time,
            // so a tool with the same ID equipped later also gets the enhancement.
            var weapon = YagaGame.CurrentGame.Player.Inventory.EquippedTool;
            if (weapon != null && weapon.Id == WeaponTypeToUpgrade)
            {
                weapon.Data.BuffEnhancements.Add(EnhancementToBeAdded);
            }
        }
        
        private void AddHammerEnhancement(YagaEventArgs eventArgs)
        {
            var hammer = YagaGame.CurrentGame.Player.Inventory.EquippedHammer;
            if (hammer != null && hammer.Id == WeaponTypeToUpgrade)
            {
                hammer.Data.BuffEnhancements.Add(EnhancementToBeAdded);
            }
        }
        
        public override void OnRemoved(Entity buffTarget)
        {
            base.OnRemoved(buffTarget);
                        
            // Removal goes through the inventory by weapon ID and enhancement rather than by
            // stored references, so it does not depend on which weapon objects received the entry.
            YagaGame.CurrentGame.Player.Inventory.RemoveBuffEnhacement(WeaponTypeToUpgrade, EnhancementToBeAdded);
        }
    }
}
