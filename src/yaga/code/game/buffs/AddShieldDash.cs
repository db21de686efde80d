/*
 * Enables shield dash on the buffed entity for the buff's lifetime. Apply and removal both post
 * the same ENABLE_SHIELD_DASH event to the entity itself, after the base class runs. Only the
 * ShieldDashEnabled flag tells them apart: true on apply, false on removal.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.audio;
using yaga.code.game.combat;
using yaga.code.game.particles;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Add Shield Dash")]
    internal class AddShieldDash : BuffEffect
    {
        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            
            buffTarget.PostSelfEvent(CombatEvents.ENABLE_SHIELD_DASH, new AddShieldDashEventArgs{ShieldDashEnabled = true});
        }
        
        public override void OnRemoved(Entity buffTarget)
        {
            base.OnRemoved(buffTarget);
            
            buffTarget.PostSelfEvent(CombatEvents.ENABLE_SHIELD_DASH, new AddShieldDashEventArgs{ShieldDashEnabled = false});       
        }
    }
}
