/*
 * Buff effect for when its holder is hit by an entity that carries every tag in FilterTagList. In
 * that case it restores willpower and stamina by a fraction of the damage taken, as long as the
 * holder still has some willpower.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.user_data;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - pushback on event")]
    class RegenHealthWhenHitByTag : BuffEffect
    {
        public TagList FilterTagList;
        [Range(0f, 1f)]
        public float PercentOfDamageToRestore;
        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            if(eventId == BuffEvent.WasHit)
            {
                if (other != null && other.HasAllTags(FilterTagList))
                {
                    if (hitResults != null)
                    {
                        CharacterStats stats = buffTarget.GetComponent<CharacterStats>();
                        if (stats.CurrentWillpower > 0)
                        {
                            // For example, with 0.25 and 40 damage taken, 10 is passed to
                            // RecoverWillpowerAndStamina.
                            float willpower = this.PercentOfDamageToRestore * hitResults.DamageTaken;
                            stats.RecoverWillpowerAndStamina(willpower);
                        }
                    }
                }
            }
            base.OnBuffEvent(eventId, buffTarget, other);
        }
    }
}
