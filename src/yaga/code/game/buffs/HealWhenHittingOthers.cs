/*
 * Heals the buff holder each time it hits an entity tagged "enemy". The heal is either the fixed
 * Amount or Percentage of the holder's MaxWillpower, and it is posted to the holder as a
 * HealthRegenerated event lasting 0.1 seconds.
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
using yaga.code.game.user_data;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Heal when hitting others")]
    class HealWhenHittingOthers : BuffEffect
    {
        public bool UsePercentageOfHealth;
        public float Amount = 2;
        [Range(0f, 1f)]
        public float Percentage = 0.25f;
        public HealWhenHittingOthers()
        {
        }

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            if(eventId == BuffEvent.HasHitOther)
            {
                // Hits with no other entity, or on entities without the "enemy" tag, do nothing.
                if(other != null && other.HasTag("enemy"))
                {
                    float healValue = 0;
                    if (UsePercentageOfHealth)
                    {
                        CharacterStats stats = buffTarget.GetComponent<CharacterStats>();
                        // Read fresh on every hit. For example, 80 MaxWillpower at 0.25 heals 20.
                        healValue = stats[Stat.MaxWillpower] * Percentage;
                    }
                    else
                    {
                        healValue = Amount;
                    }
                    buffTarget.PostSelfEvent((int)YagaEvents.HealthRegenerated, new HealthRegenerationEventArgs() { HealthRegenerated = healValue, Duration = 0.1f });
                }
            }

            base.OnBuffEvent(eventId, buffTarget, other);
        }
    }
}
