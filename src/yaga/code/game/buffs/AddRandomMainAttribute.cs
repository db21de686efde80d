/*
 * Grants a random stat modifier when the buff is applied and removes it by RuntimeUniqueId when
 * the buff ends.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.enemies;
using yaga.code.game.forge;
using yaga.code.game.npcs;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Add Random Stats")]
    internal class AddRandomMainAttribute : BuffEffect
    {
        public int MultiplierToBeAdded;
        public int BonusToBeAdded;
        
        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            
            // Integer Random.Range excludes the upper bound, so the roll is 0, 1 or 2, and the
            // cast picks the Stat value with that number. The choice is made once per application.
            var rndRoll = Random.Range(0, 3);
            var charStats = buffTarget.GetComponent<CharacterStats>();
            if (charStats)
            {
                // Keyed by RuntimeUniqueId so OnRemoved removes this exact modifier whichever stat
                // was rolled.
                charStats.AddStatMod(RuntimeUniqueId, (Stat)rndRoll , MultiplierToBeAdded, BonusToBeAdded);
            }
        }
        
        public override void OnRemoved(Entity buffTarget)
        {
            buffTarget.GetComponent<CharacterStats>().RemoveStatMod(RuntimeUniqueId);
                        
            base.OnRemoved(buffTarget);
        }
    }
}
