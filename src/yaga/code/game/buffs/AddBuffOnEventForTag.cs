/*
 * Like the plain event-triggered buff adder, but it also requires the other entity to exist and
 * carry Tag before adding the buff, even when the buff goes to the holder itself.
 */
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.buffs {
    [UnityEngine.AddComponentMenu("Yaga/Buffs/Buff - Add Buff on Event")]
    class AddBuffOnEventForTag : BuffEffect {

        public enum BuffTarget {
            Self, Other,
        }

        public BuffEvent Event;
        public Buff BuffToAdd;
        public float BuffDuration;
        public BuffTarget Target;
        public string Tag;

        /// <summary>
        /// Percentage chance of adding the buff effect
        /// </summary>
        [UnityEngine.Range(0, 100)]
        public float Probability = 100;
        
        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null) {
            if (eventId == Event) {
                // Integer roll from 0 to 99; it fails only above Probability, so 100 always
                // passes.
                if (UnityEngine.Random.Range(0, 100) > Probability) {
                    return;
                }
                var target = Target == BuffTarget.Self ? buffTarget : other;
                // With Target set to Self the tag is still checked on other, so a null or untagged
                // other blocks adding the buff to the holder as well.
                if (other && other.HasTag(Tag) && target != null) {
                    var holder = target.GetComponent<BuffHolder>();
                    if (holder){
                        // A BuffDuration of 0 leaves the buff's own Lifetime in place.
                        holder.AddBuff(BuffToAdd, lifeTime: BuffDuration);
                    }
                }
            }
            base.OnBuffEvent(eventId, buffTarget, other);
        }
    }
}
