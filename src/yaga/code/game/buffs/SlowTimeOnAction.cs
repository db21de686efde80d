/*
 * Slows global time whenever the buff receives the BuffEvent chosen in Event, by posting a
 * FrameFreeze event with SlowTimeScale and SlowTimeDuration. Every event still goes on to the base
 * handler.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Slow time on kill")]
    internal class SlowTimeOnAction : BuffEffect
    {
        public BuffEvent Event;
        /// <summary>
        /// A time scale fraction from 0 to 1 in the inspector; the default 0.25 is a quarter of
        /// normal speed.
        /// </summary>
        [Range(0f,1f)]
        public float SlowTimeScale = 0.25f;
        public float SlowTimeDuration = 2.0f;

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null,
            HitResultsEventArgs hitResults = null)
        {
            if (eventId == Event)
            {
                Globals.Instance.Events.PostPersistentEvent((uint) YagaEvent.FrameFreeze,
                    new FrameFreezeEventArgs
                    {
                        Duration = SlowTimeDuration,
                        TimeScale = SlowTimeScale
                    });
            }

            base.OnBuffEvent(eventId, buffTarget, other);
        }
    }
}
