/*
 * Drains the target's stamina continuously while the buff lasts by recovering a negative amount on
 * each combat tick.
 */
using UnityEngine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Drain Stat")]
    class DrainStamina : BuffEffect
    {
        public float DrainRate = 1f;
        CharacterStats stats;

        public override void OnBuffEvent(global::BuffEvent eventId, engine.Entity buffTarget, engine.Entity other = null, engine.HitResultsEventArgs hitResults = null)
        {
            if(eventId == BuffEvent.CombatTick)
            {
                // The drain scales with the target's elapsed game time, so DrainRate is a rate per
                // unit of game time. A rate of 2 over a 0.25 tick takes 0.5 stamina.
                stats.RecoverStamina(-DrainRate * YagaTime.GetElapsedGameTime(buffTarget));
            }
            base.OnBuffEvent(eventId, buffTarget, other, null);
        }

        public override void OnApply(engine.Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            stats = buffTarget.GetComponent<CharacterStats>();
        }

        public override void OnRemoved(engine.Entity buffTarget)
        {
            // Drops the stats reference when the buff ends; OnApply fetches it again if the buff
            // is reapplied.
            stats = null;
            base.OnRemoved(buffTarget);
        }
    }
}
