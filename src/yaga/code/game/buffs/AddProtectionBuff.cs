/*
 * Protects the buffed entity from one lifecycle state by removing that state from the entity's
 * available states on apply and adding it back on removal. OnRemoved fetches CharacterState again
 * instead of relying on the cached field, then clears the field.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.particles;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Add protection from state")]
    internal class AddProtectionBuff : BuffEffect
    {   
        public LifecycleState ProtectionAgainst;
        private CharacterState state;  
               
        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            state = buffTarget.GetComponent<CharacterState>();
            // Done before base.OnApply, so the protection is in place before the base class runs.
            state.RemoveFromAvailableStates(ProtectionAgainst);
            
            base.OnApply(buffTarget, buffDuration);
        }
        
        public override void OnRemoved(Entity buffTarget)
        {
            state = buffTarget.GetComponent<CharacterState>();
            state.AddToAvailableStates(ProtectionAgainst);
            state = null;
                    
            base.OnRemoved(buffTarget);
        }
    }
}
