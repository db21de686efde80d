/*
 * Pulls every entity within EffectRadius towards the bearer whenever a combat move flagged as a
 * magic item starts. Rather than registering an entity listener, it polls persistent
 * OnCombatMoveStarted events on each Update buff event under a fixed id. Each pull is sent to the
 * hit entity as a pushback whose direction points back at the bearer.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    internal class PullEnemiesOnMagicUse : BuffEffect
    {
        public float EffectRadius = 5;
        public float PullDistance = 1;
        public LayerMask CollisionLayer;
        /// <summary>
        /// Identifies this buff to ProcessPersistentEvents, and as a const it is the same for every
        /// instance of the class.
        /// </summary>
        private const string UniqueId = "PullEnemiesOnMagicUse";
        private Entity buffTarget;

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            this.buffTarget = buffTarget;
        }

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            if (eventId == BuffEvent.Update)
            {
                Globals.Instance.Events.ProcessPersistentEvents(GameEvents.OnCombatMoveStarted, UniqueId, this.OnCombatMoveStarted);
            }
            base.OnBuffEvent(eventId, buffTarget, other);
        }
        private void OnCombatMoveStarted(YagaEventArgs eventArgs)
        {
            // Nothing is pulled until OnApply has stored the bearer.
            if(this.buffTarget == null)
            {
                return;
            }
            var args = eventArgs as CombatMoveEventArgs;
            if (args.Settings.IsMagicItem)
            {
                var hits = Physics2D.OverlapCircleAll(buffTarget.transform.position, EffectRadius, this.CollisionLayer);
                if (hits.Length > 0 )
                {
                    
                    foreach (var hitCollider in hits)
                    {
                        var hitEntity = hitCollider.GetComponent<Entity>();
                        if (hitEntity)
                        {
                            // PushDirection runs from the enemy to the bearer, which turns the
                            // pushback into a pull. For example, an enemy at (3,0) with the bearer
                            // at the origin gets direction (-1,0) and moves PullDistance closer.
                            hitEntity.PostSelfEvent(GameEvents.OnPushback, new PushbackEventArgs
                            {
                                Distance = PullDistance,
                                PusherPosition = this.buffTarget.transform.position,
                                PushbackCurve = Globals.Instance.GameFeelTweakables.PushbackCurve,
                                PusherWeight = this.buffTarget.GetComponent<CharacterStats>()[Stat.Weight],
                                PushbackType = PushbackType.Normal,
                                PushDirection = (this.buffTarget.transform.position - hitCollider.transform.position).normalized
                            });
                        }
                    }

                  
                    
                }
            }
        }

    }
}
