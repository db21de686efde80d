/*
 * Each time the buff holder kills another entity, posts a global FrameFreeze event with
 * SlowTimeScale and SlowTimeDuration. Every buff event is then forwarded to the base handler.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    
    [AddComponentMenu("Yaga/Buffs/Buff - Slow time on kill")]
    internal class SlowTimeOnKill : BuffEffect
    {
        [Range(0f,1f)]
        public float SlowTimeScale = 0.25f;
        public float SlowTimeDuration = 2.0f;

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null,
            HitResultsEventArgs hitResults = null)
        {
            if (eventId == BuffEvent.HasKilledOther)
            {
                // Each kill posts its own event, so several kills close together each send a
                // separate slow-down request.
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
