/*
 * Buff effect that regenerates willpower over time while the holder's bad luck ratio is at or
 * above a trigger threshold. OnApply caches the stats. Each update that finds stats recovers
 * RecoveryMultiplier per second of elapsed game time.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Regenerate Willpower on low luck")]
    class RegenerateWillpowerOnLowLuck : BuffEffect
    {
        private CharacterStats stats;

        public float BadLuckTriggerRation = 0.5f;
        public float RecoveryMultiplier = 1f;
        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            stats = buffTarget.GetComponent<CharacterStats>();
            base.OnApply(buffTarget, buffDuration);
        }
        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            if(eventId == BuffEvent.Update)
            {
                if(stats != null)
                {
                    // For example, with a threshold of 0.5 and a multiplier of 1, a ratio of 0.6
                    // over a 0.02 second frame recovers 0.02 willpower.
                    if(stats.BadLuckRatio >= BadLuckTriggerRation)
                    {
                        stats.RecoverWillpower(RecoveryMultiplier * YagaTime.GetElapsedGameTime(buffTarget));
                    }
                }
            }
            base.OnBuffEvent(eventId, buffTarget, other);
        }
    }
}
