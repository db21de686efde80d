/*
 * Stuns the hit entity by posting a Stunned event to it, with the duration taken from the attack's
 * damage values.
 */
using yaga.code.engine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components.attackdata;
using yaga.code.game.healing;
using yaga.code.game.utils;
using UnityEngine;

namespace yaga.code.game.combat.damagereffects
{
    [CreateAssetMenu(menuName = "Yaga/Damager Effects/Stun")]
    public class DamagerStun : DamagerEffect
    {
        public override void Apply(Entity target, AttackData attackData, Vector2 direction, AttackValues damageValues)
        {
            // The event goes only to the target, which decides itself how to handle the stun.
            target.PostSelfEvent((uint)GameEvents.Stunned, 
                new StunnedEventArgs { Duration = damageValues.StunDuration });
        }
    }
}
