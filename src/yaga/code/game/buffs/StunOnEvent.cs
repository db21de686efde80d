/*
 * When the configured Event fires, rolls against StunProbability. On success it posts a STUN event
 * carrying StunDuration to the other entity, unless that entity already has the Stunned state.
 */
using UnityEngine;
using yaga.code.game.behaviours;
using yaga.code.engine;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Stun on event")]
    class StunOnEvent : BuffEffect
    {
        public BuffEvent Event;
        [Range(0, 1)]
        public float StunProbability = 0.05f;
        public float StunDuration = 3;

        override public void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            if (Event == eventId)
            {
                // The float Range is inclusive. At probability 0.05, a roll of 0.05 or less stuns.
                var er = UnityEngine.Random.Range(0f, 1f);
                if (er <= StunProbability)
                {
                    var otherCharState = other.GetComponent<CharacterState>();
                    if (otherCharState.HasActiveState(LifecycleState.Stunned))
                    {
                        // Returning here also skips the base effect's handling of this event.
                        return;
                    }
                    other.PostSelfEvent((uint)EventIDs.STUN, new StunnedEventArgs
                    {
                        Duration = StunDuration
                    });
                }
            }
            base.OnBuffEvent(eventId, buffTarget, other);
        }
    }
}
