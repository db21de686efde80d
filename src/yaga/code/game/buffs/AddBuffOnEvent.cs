/*
 * A buff effect that acts when the configured BuffEvent arrives. It rolls against Probability and,
 * on success, adds BuffToAdd with BuffDuration to either the holder or the other entity, provided
 * that entity has a BuffHolder.
 */
using System;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.buffs {
    [UnityEngine.AddComponentMenu("Yaga/Buffs/Buff - Add Buff on Event")]
    class AddBuffOnEvent : BuffEffect {

        public enum BuffTarget {
            Self, Other,
        }

        public BuffEvent Event;
        public Buff BuffToAdd;
        public float BuffDuration;
        public BuffTarget Target;

        /// <summary>
        /// Percentage chance of adding the buff effect
        /// </summary>
        [UnityEngine.Range(0, 100)]
        public float Probability = 100;
        
        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null) {
            if (eventId == Event) {
                // The integer Random.Range gives 0 to 99 and only rolls above Probability fail. So
                // 100 always adds, and 0 still adds on a roll of 0, a 1 in 100 chance.
                if (UnityEngine.Random.Range(0, 100) > Probability) {
                    return;
                }
                var target = Target == BuffTarget.Self ? buffTarget : other;
                if (target != null) {
                    var holder = target.GetComponent<BuffHolder>();
                    if (holder){
                        // A BuffDuration of 0 keeps the buff's own Lifetime, since AddBuff only
                        // overrides a nonzero lifetime.
                        holder.AddBuff(BuffToAdd, lifeTime: BuffDuration);
                    }
                }
            }
            base.OnBuffEvent(eventId, buffTarget, other);
        }
    }
}
