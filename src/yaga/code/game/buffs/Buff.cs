/*
 * A buff instance that forwards buff events to every BuffEffect component on its object and tracks
 * its own expiry. OnApply first rolls Probability. On success it collects the effects, applies
 * them and starts the lifetime countdown. Until that happens, effects is null, and OnEvent and
 * OnRemoved do nothing. Each Update event subtracts elapsed game time, and any effect whose
 * CheckExpired returns true also ends the buff; the holder reads IsAlive to remove it.
 */
using System;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    public class Buff : MonoBehaviour
    {
        /// <summary>
        /// A unique ID for this buff - see 'Buffs' class for more information
        /// </summary>
        [HideInInspector]
        public string Id;
        
        public TagList                Tags;
        public float Lifetime;
        public EffectType EffectType;
        
        private BuffEffect[] effects;
        private bool         expired;

        [Range(0f, 1f)] public float Probability = 1.0f;
        public bool SingleInstanceBuff = true;

        private float timeTillDeath  = -1;

        public bool IsAlive => !expired;

        public void ResetBuff()
        {
            timeTillDeath = Lifetime;
            expired       = false;
        }

        public void OnEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            if ( effects == null )
            {
                return;
            }

            if ( eventId == BuffEvent.Update )
            {
                timeTillDeath -= YagaTime.GetElapsedGameTime();
                // A Lifetime of 0 means no timeout. Otherwise a Lifetime of 2 expires on the first
                // update after more than 2 s of game time. This assignment resets expired before
                // the effects below can OR in theirs.
                expired =  (Lifetime != 0f && timeTillDeath < 0);
            }

            for ( var i = 0; i < effects.Length; i++ )
            {
                effects[ i ].OnBuffEvent(eventId, buffTarget, other, hitResults);
                // Effect expiry is OR-ed in, so one expired effect ends the whole buff.
                expired |= effects[ i ].CheckExpired();
            }
        }

        public void OnApply(Entity buffTarget)
        {
            var random = UnityEngine.Random.Range(0.0f, 1.0f);
            // With Probability 0.25, rolls of 0.25 and above fail. About three in four
            // applications then mark the buff expired without running any effect.
            if (random >= Probability)
            {
                expired = true;
                return;
            }
            
            // Effects are gathered again on every apply, so a reapplied buff reruns each effect's
            // OnApply and restarts its countdown below.
            effects = gameObject.GetComponents< BuffEffect >();
            for ( var i = 0; i < effects.Length; i++ )
            {
                effects[ i ].OnApply(buffTarget, Lifetime);
            }

            timeTillDeath = Lifetime;
            expired       = false;
        }

        public void OnRemoved(Entity buffTarget)
        {
            if ( effects == null )
            {
                return;
            }

            for ( var i = 0; i < effects.Length; i++ )
            {
                effects[ i ].OnRemoved(buffTarget);
            }
        }
    }
}
