/*
 * Posts a stun of Duration to the bearer itself each time StunInterval of game time accumulates,
 * driven by Update buff events.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.behaviours;
using yaga.code.game.user_data;
using yaga.code.game.utils;
using yaga.code.game.combat.datatypes;

namespace yaga.code.game.buffs.passives
{
    /// <summary>
    /// Stuns the target at a fixed interval
    /// </summary>
    [AddComponentMenu("Yaga/Buffs/Buff - Stunned")]
    class PeriodicStun : BuffEffect
    {

            
        private float elapsedTime = 0; 

        [Header("Stun duration to be applied at each tick")]
        public float Duration = 1;
            
        [Header("Frequency on applying stun")]
        public float StunInterval = 2;

            
        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            base.OnBuffEvent(eventId, buffTarget, other);
            if (eventId == BuffEvent.Update)
            {
                this.elapsedTime += YagaTime.GetElapsedGameTime(buffTarget);
                if(this.elapsedTime >= StunInterval)
                {
                    buffTarget.PostSelfEvent(GameEvents.OnStunned, new StunnedEventArgs 
                    {
                        Duration = Duration
                    });
                    // The remainder carries over instead of resetting to 0, which keeps the rhythm
                    // steady. For example, an interval of 2 with 2.3 elapsed leaves 0.3, so the
                    // next stun comes 1.7 later. A single long frame still produces only one stun.
                    this.elapsedTime = this.elapsedTime % StunInterval;
                }
            }
        }


    }
}
