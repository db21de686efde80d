/*
 * Buff effect that, when its holder is hit in melee by another entity, may deal pure damage back
 * equal to a fraction of the hit's damage. The base handler runs first for every event.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    class ReflectMeleeDamage : BuffEffect
    {
        [Range(0f, 100f)]
        public float ReflectChange = 20f;
        public float DamageMultiplier = 0.5f;
        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            base.OnBuffEvent(eventId, buffTarget, other, hitResults);
            if(eventId == BuffEvent.WasHit)
            {
                if(hitResults != null && hitResults.IsMelee && other != null)
                {
                    // ReflectChange is a percentage roll. With 20 and a multiplier of 0.5, a hit
                    // whose DamageGiven is 40 reflects 20 damage, on about one hit in five.
                    if (MathHelpers.Chance100(ReflectChange))
                    {
                        CombatRules.DealPureDamage(buffTarget, other, hitResults.DamageGiven * DamageMultiplier);
                    }
                }
            }

        }
    }
}
