/*
 * Turns deflection on for the buffed entity while the buff lasts by posting ENABLE_DEFLECTION to
 * it on apply and DISABLE_DEFLECTION on removal, each before the base class runs. The two events
 * are the only link to the deflection logic, so apply and remove must stay paired.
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
    internal class AddDeflectionWhileBuffActive : BuffEffect
    {   
        private CharacterState state;  
               
        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            buffTarget.PostSelfEvent(CharacterStateEvents.ENABLE_DEFLECTION);
            
            base.OnApply(buffTarget, buffDuration);
        }
        
        public override void OnRemoved(Entity buffTarget)
        {
            buffTarget.PostSelfEvent(CharacterStateEvents.DISABLE_DEFLECTION);
                    
            base.OnRemoved(buffTarget);
        }
    }
}
