/*
 * Marks the buffed entity with the hammer_deflection tag while the buff is active, adding it on
 * apply and removing it on removal, each before the base class runs. The tag string is the only
 * link, so both literals must stay identical.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.particles;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Add available state")]
    internal class AddHammerMeleeDeflection : BuffEffect
    {              
        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            buffTarget.AddTag("hammer_deflection");
            
            base.OnApply(buffTarget, buffDuration);
        }
        
        public override void OnRemoved(Entity buffTarget)
        {
            buffTarget.RemoveTag("hammer_deflection");
            
            base.OnRemoved(buffTarget);
        }
    }
}
