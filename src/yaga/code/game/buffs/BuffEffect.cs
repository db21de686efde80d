using UnityEngine;
using yaga.code.engine;


namespace yaga.code.game.buffs {
    /// <summary>
    /// Base class for one behaviour within a Buff; every hook defaults to doing nothing.
    /// </summary>
    abstract class BuffEffect : MonoBehaviour {
        public string Id => gameObject.name;
        /// <summary>
        /// Adds the instance ID so two copies of the same effect stay distinct.
        /// </summary>
        public string RuntimeUniqueId => $"{Id}{GetInstanceID()}";

        public override string ToString() {
            return gameObject.name;
        }

        /// <summary>
        /// Called for every event sent to the buff
        /// </summary>
        /// <param name="eventId">What event are we sending</param>
        /// <param name="buffTarget">The owner of the buff / holder</param>
        /// <param name="other">Any relevant outside entity (e.g. attacker)</param>
        /// <param name="hitResults">Any relevant hit results</param>
        public virtual void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null) {}

        /// <summary>
        /// The effect is added
        /// </summary>
        /// <param name="buffTarget"></param>
        public virtual void OnApply(Entity buffTarget, float buffDuration) {}

        /// <summary>
        /// The effect is removed
        /// </summary>
        /// <param name="buffTarget"></param>
        public virtual void OnRemoved(Entity buffTarget) {}



        /// <summary>
        /// Returning true ends the owning buff on its next event.
        /// </summary>
        public virtual bool CheckExpired() {
            return false;
        }
    }
}
