/*
 * Deals Damage as pure damage to the buff target once every DamageInterval of the target's game
 * time, counted through combat ticks. OnApply restarts the count.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.utils;

namespace yaga.code.game.buffs.passives
{
    [AddComponentMenu("Yaga/Buffs/Buff - Damage Over Time")]
    class DamageOverTime: BuffEffect
    {
        [Header("Damage applied at each tick")]
        public float Damage = 2f;
        [Header("Frequency on applying damage")]
        public float DamageInterval = 0.5f;
        public bool ForceDamage = false;

        private float elapsedTime = 0f;

        public override void OnBuffEvent(global::BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            base.OnBuffEvent(eventId, buffTarget, other);

            if (eventId == BuffEvent.CombatTick)
            {
                elapsedTime += YagaTime.GetElapsedGameTime(buffTarget);
                if (elapsedTime >= DamageInterval)
                {
                    DealDamage(buffTarget);
                    // The remainder carries over, so long ticks keep the rate: with an interval of
                    // 0.5 and a total of 1.2, one hit is dealt and 0.2 is kept. Only one hit is
                    // dealt per tick, even if several intervals have passed.
                    elapsedTime %= DamageInterval;
                }
            }
        }

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            // Reset so a reapplied effect starts a fresh interval.
            elapsedTime = 0f;
        }

        void DealDamage(Entity target)
        {
            CombatRules.DealPureDamage(target, Damage, forceDamage:ForceDamage);
        }
    }
}
