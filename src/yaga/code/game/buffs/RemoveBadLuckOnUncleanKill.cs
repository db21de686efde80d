/*
 * Buff effect that reduces its holder's bad luck by a fixed amount each time it kills an entity
 * tagged unclean. OnApply caches the holder's stats, which the kill handler uses. Every event is
 * passed on to the base handler.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Bad Luck removed when killing unclean")]
    class RemoveBadLuckOnUncleanKill : BuffEffect
    {
        private CharacterStats stats;
        public float BadLuckAmount = 50f;
        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            stats = buffTarget.GetComponent<CharacterStats>();
        }

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            if(eventId == BuffEvent.HasKilledOther)
            {
                if(other != null)
                {
                    // Only this tag counts, so kills of other entities leave bad luck unchanged.
                    if (other.HasTag("unclean"))
                    {
                        stats.DecreaseBadLuck(BadLuckAmount);
                    }
                }
            }
            base.OnBuffEvent(eventId, buffTarget, other);
        }
    }
}
