/*
 * Turns damage taken by the buff target into bad luck. Each WasHit event that carries hit results
 * adds DamageTaken times Multiplier, so 20 damage at the default 0.5 adds 10. OnApply caches the
 * target's CharacterStats.
 */
using UnityEngine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Damage to Bad Luck")]
    class DamageToBadLuck : BuffEffect
    {
        public float Multiplier = .5f;

        CharacterStats buffTargetStats;

        public override void OnApply(engine.Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            buffTargetStats = buffTarget.GetComponent<CharacterStats>();
        }

        public override void OnBuffEvent(global::BuffEvent eventId, engine.Entity buffTarget, engine.Entity other = null, engine.HitResultsEventArgs hitResult = null)
        {
            if (eventId == BuffEvent.WasHit)
            {
                if (hitResult != null)
                {
                    buffTargetStats.IncreaseBadLuck(hitResult.DamageTaken * Multiplier, "Undefined");
                }
            }

            // Base handling runs for every event, with the hit results passed as null.
            base.OnBuffEvent(eventId, buffTarget, other, null);
        }
    }
}
