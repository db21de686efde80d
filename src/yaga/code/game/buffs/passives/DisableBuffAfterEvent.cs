/*
 * Marks the buff as expired once the configured event reaches it. CheckExpired reports that flag,
 * which stays set from then on.
 */
using UnityEngine;
using yaga.code.engine;

namespace yaga.code.game.buffs.passives
{
    [AddComponentMenu("Yaga/Buffs/Buff - Disable Buff After Event")]
    class DisableBuffAfterEvent: BuffEffect
    {
        [Header("Disable buff after this event")]
        public BuffEvent Event;

        /// <summary>
        /// Protected so that derived effects can read or set the flag.
        /// </summary>
        protected bool expired = false;

        public override void OnBuffEvent(global::BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            base.OnBuffEvent(eventId, buffTarget, other);
            if (eventId == Event)
            {
                expired = true;
            }
        }

        public override bool CheckExpired()
        {
            return expired;
        }
    }
}
