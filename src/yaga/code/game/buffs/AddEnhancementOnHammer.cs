/*
 * Forges an extra enhancement into the currently equipped hammer for the duration of the buff.
 * OnApply adds the ID and builds a closure over that hammer's enhancement list. OnRemoved takes
 * the closure, clears the field and runs it, so removal targets the hammer equipped at apply time
 * even if another is equipped later.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;
using yaga.code.game.behaviours;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Add Enhancement")]
    internal class AddEnhancementOnHammer : BuffEffect
    {
        public string EnhancementID;    

        /// <summary>
        /// Null when no hammer was equipped at apply time, and again after removal has run.
        /// </summary>
        private System.Action _removeFromAppliedHammer;

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);

            var equippedTool = YagaGame.CurrentGame.Player.Inventory.EquippedHammer;
            if(equippedTool == null)
                return;

            equippedTool.Data.ForgedEnhancements.Add(EnhancementID);

            var forgedEnhancements = equippedTool.Data.ForgedEnhancements;
            _removeFromAppliedHammer = () =>
            {
                foreach (var ench in forgedEnhancements)
                {
                    if(ench == EnhancementID)
                    {
                        // Only the first matching entry is removed, so a duplicate ID that was
                        // already present stays; returning right after Remove keeps the loop from
                        // advancing over a changed collection.
                        forgedEnhancements.Remove(ench);
                        return;
                    }
                }
            };
        }
        
        public override void OnRemoved(Entity buffTarget)
        {
            base.OnRemoved(buffTarget);
            
            var removeFromAppliedHammer = _removeFromAppliedHammer;
            // Cleared before running so a second OnRemoved call finds null and does nothing.
            _removeFromAppliedHammer = null;
            if(removeFromAppliedHammer == null)
                return;
            
            removeFromAppliedHammer();
        }
    }
}
