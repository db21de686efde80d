/*
 * Makes a pushed-back character deal pure damage to whatever it touches, and ends the buff once a
 * touch happens after the pushback is over. OnApply caches the target's CharacterState.
 * OnBuffEvent drives two flags, and CheckExpired reports the second one so the buff system can
 * drop the effect.
 */
using UnityEngine;
using Physics2D = UnityEngine.Physics2D;
using RaycastHit2D = UnityEngine.RaycastHit2D;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.particles;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Add damage to pushback buff")]
    internal class AddDamageToPushBack : BuffEffect
    {
        public float               Damage = 10;
        
        private CharacterState buffTargetState;
        /// <summary>
        /// Set by the first touch that lands during a pushback; expiry is only possible after it.
        /// </summary>
        private bool startedDamaging = false;
        /// <summary>
        /// Returned by CheckExpired; set when a touch happens outside pushback after damage has
        /// already been dealt.
        /// </summary>
        private bool removeBuff      = false;
        
        
        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            buffTargetState = buffTarget.GetComponent<CharacterState>();
        }
        
        public override void OnRemoved(Entity buffTarget)
        {
            base.OnRemoved(buffTarget);
        }
        
        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            if (eventId == BuffEvent.HasTouchedOther)
            {
                // Trace: a touch while PushedBack or FocusedPushback is active deals Damage (10 by
                // default) to the touched entity, and a later touch with neither state active
                // expires the buff. A touch before any pushback does nothing, and the buff does
                // not expire just because the pushback ended without another touch.
                if (buffTargetState.HasActiveState(LifecycleState.PushedBack) || buffTargetState.HasActiveState(LifecycleState.FocusedPushback))
                {
                    startedDamaging = true;
                    CombatRules.DealPureDamage(other, Damage, Vector2.zero, Vector2.zero, false, false);
                }
                else
                {
                    if (startedDamaging)
                    {
                        removeBuff = true;
                    }
                }
            }
            
            base.OnBuffEvent(eventId, buffTarget, other, null);
        }
        
        public override bool CheckExpired()
        {
            return removeBuff;
        }        
    }
}
