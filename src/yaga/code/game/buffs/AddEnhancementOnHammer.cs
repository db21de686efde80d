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

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);

            var equippedTool = YagaGame.CurrentGame.Player.Inventory.EquippedHammer;
            if(equippedTool == null)
                return;

            // Only the hammer equipped at apply time gets the enhancement.
            equippedTool.Data.ForgedEnhancements.Add(EnhancementID);
        }
        
        public override void OnRemoved(Entity buffTarget)
        {
            base.OnRemoved(buffTarget);
            
            var equippedTool = YagaGame.CurrentGame.Player.Inventory.EquippedHammer;
            if(equippedTool == null)
                return;
            
            foreach (var ench in equippedTool.Data.ForgedEnhancements)
            {
                // Only the first matching entry is removed, so one copy goes per removal even if
                // the ID was added more than once.
                if(ench == EnhancementID)
                {
                    equippedTool.Data.ForgedEnhancements.Remove(ench);
                    // Returning right after Remove keeps the foreach from going on over a list
                    // that was changed.
                    return;
                }
            }
        }
    }
}
