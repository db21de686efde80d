/*
 * Sometimes heals the buff holder when it kills something: on each HasKilledOther event, a roll
 * against ChanceToHeal posts a HealthRegenerated event of HealAmount lasting 0.1 seconds.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.content;
using yaga.code.game.utils;
using TMPro;
using DamageCalculator = yaga.code.game.combat.CombatRules;
using yaga.code.game.behaviours;
using yaga.code.game.content.orbs;
using static yaga.code.game.Strings;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Heal when killing others")]
    class HealWhenKillOther : BuffEffect
    {
        public float HealAmount = 10;
        [Range(0f, 100f)]
        public float ChanceToHeal = 50;
        public HealWhenKillOther()
        {
        }

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            // The && means the chance is rolled only for kill events.
            if (eventId == BuffEvent.HasKilledOther && MathHelpers.Chance100(ChanceToHeal))
            {               
                buffTarget.PostSelfEvent((int)YagaEvents.HealthRegenerated, new HealthRegenerationEventArgs() { HealthRegenerated = HealAmount, Duration = 0.1f });
            }

            base.OnBuffEvent(eventId, buffTarget, other);
        }
    }
}
