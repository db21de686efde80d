/*
 * Lets the Rusalka grab the current target at the Peak event and deal damage over time while a
 * tickle loop lasts. A successful grab spawns vines on the target, cancels and flushes its moves,
 * adds a Speed stat mod, plays its blushing loop and listens to its events. The hold breaks when
 * the target starts a dodge or instant melee move, when the Rusalka is hit, or when the move ends.
 * Each break removes the stat mod when stats were found and plays the vines' death animation.
 */
using System;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.map_generation;
using yaga.code.game.spline;
using yaga.code.game.utils;
using static yaga.code.game.Strings;
using random = UnityEngine.Random;

namespace yaga.code.game.combat.moves
{
    internal class CM_RusalkaTickle : CombatMoveScript
    {
        public float DamagePerSecond = 10f;
        public GameObject VFXVinesPrefab;

        private Entity enemy;
        private GameObject VFXInstance;
        /// <summary>
        /// Key under which the Speed mod is added to the target's stats and later removed.
        /// </summary>
        private string StatsUniqueId = "CM_RusalkaTickle";
        private CharacterStats enemyStats;
        /// <summary>
        /// Gates the damage in OnUpdate and the cleanup in OnCombatMoveEnd. The break paths clear
        /// it first, so move end doesn't repeat cleanup they already did.
        /// </summary>
        bool isTickling;

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);
            if (eventName != "Peak")
            {
                return;
            }
            // TickleIvan returns false when there is no target, when the target has no Entity, or
            // when it is beyond settings.EffectiveActionRange. In that case tickle_end plays and
            // no damage is dealt.
            if (TickleIvan())
            {
                isTickling = true;
                ChangeEntityAnimation("tickle_loop", loop: true);
            }
            else
            {
                ChangeEntityAnimation("tickle_end");
            }
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            if(isTickling)
            {
                if ((bool)enemyStats)
                {
                    // Damage is scaled by this frame's game time, so the rate holds at any frame
                    // rate: 10 per second over a 0.02 s frame deals 0.2.
                    var damageAmmount = DamagePerSecond * YagaTime.GetElapsedGameTime(sourceEntity);
                    enemyStats.DealDamage(damageAmmount, false, sourceEntity);
                }
            }
        }

        private bool TickleIvan()
        {
            if (! state.CurrentTarget)
            {
                return false;
            }
            enemy = state.CurrentTarget.GetComponent<Entity>();

            if (!enemy)
            {
                return false;
            }

            // enemy and enemyStats are assigned before the range check, so they can be set even
            // when the grab fails. OnUpdate still deals no damage, because isTickling stays false.
            enemyStats = enemy.GetComponent<CharacterStats>();
            Vector3 vector = (sourceEntity.transform.position - state.CurrentTarget.position);
            float num = vector.magnitude;

            if (num > settings.EffectiveActionRange)
            {
                return false;
            }

            VFXInstance = VFXVinesPrefab.Spawn(enemy.transform.position);
            var enemyCombatMove = enemy.GetComponent<CombatMoves>();
            // Cancelling the active move and flushing buffered ones stops the target from carrying
            // on with a move already under way when the hold begins.
            enemyCombatMove.ForceCancelActiveMove();
            enemyCombatMove.FlushBufferedMoves();
            enemyStats.AddStatMod(StatsUniqueId, Stat.Speed);
            enemy.PostSelfEvent((uint)EntityEvents.AnimationChanging, new AnimationChangingEventArgs
            {
                AnimationName = "blushing",
                Loop = true,
                TimeScale = 1f
            });
            enemy.RegisterForEvents(IvanEvents);
            return true;
        }

        public override void OnDestroy()
        {
            if (enemy != null)
            {
                enemy.UnregisterFromEvents(IvanEvents);
            }
            base.OnDestroy();
        }

        public override void OnCombatMoveEnd()
        {
            base.OnCombatMoveEnd();
            if (isTickling)
            {
                if ((bool)enemyStats)
                {
                    enemyStats.RemoveStatMod(StatsUniqueId);
                }
                // The target goes back to idle only if it is alive and not running a move of its
                // own, so a new move's animation is not overwritten.
                if ((bool)enemy && !enemy.IsDead && !enemy.GetComponent<CombatMoves>().HasActiveMove())
                {
                    enemy.ChangeAnimation("idle", true);
                }
                if ((bool)VFXInstance)
                {
                    var vfxEntity = VFXInstance.GetComponent<Entity>();
                    vfxEntity.PostSelfEvent((uint)EntityEvents.AnimationChanging, new AnimationChangingEventArgs
                    {
                        AnimationName = "death",
                        Loop = false,
                        TimeScale = 1f
                    });
                }
            }
            isTickling = false;
        }

        private void IvanEvents(uint eventId, YagaEventArgs eventArgs)
        {
            if (eventId == YagaEvents.CombatMoveStarted)
            {
                if (eventArgs is CombatMoveEventArgs combatMoveEventArgs)
                {
                    // Only these four move names break the hold; any other move the target starts
                    // leaves it in place.
                    if (combatMoveEventArgs.Settings.Name == "IvanDodge" || combatMoveEventArgs.Settings.Name == "IvanMeleeInstant1" || combatMoveEventArgs.Settings.Name == "IvanMeleeInstant2" || combatMoveEventArgs.Settings.Name == "IvanMeleeInstant3")
                    {
                        isTickling = false;
                        enemyStats.RemoveStatMod(StatsUniqueId);
                        ChangeEntityAnimation("tickle_end");
                        if ((bool)VFXInstance)
                        {
                            var vfxEntity = VFXInstance.GetComponent<Entity>();
                            vfxEntity.PostSelfEvent((uint)EntityEvents.AnimationChanging, new AnimationChangingEventArgs
                            {
                                AnimationName = "death",
                                Loop = false,
                                TimeScale = 1f
                            });
                        }
                    }
                }
            }
        }

        public override void OnSourceEntityEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSourceEntityEvent(eventId, eventArgs);
            // Being hit breaks the hold the same way the target's escape does, but plays
            // tickle_stagger instead of tickle_end.
            if (eventId == YagaEvents.Hit)
            {
                isTickling = false;
                if ((bool)enemyStats)
                {
                    enemyStats.RemoveStatMod(StatsUniqueId);
                }
                ChangeEntityAnimation("tickle_stagger");
                if ((bool)VFXInstance)
                {
                    var vfxEntity = VFXInstance.GetComponent<Entity>();
                    vfxEntity.PostSelfEvent((uint)EntityEvents.AnimationChanging, new AnimationChangingEventArgs
                    {
                        AnimationName = "death",
                        Loop = false,
                        TimeScale = 1f
                    });
                }
            }
        }
    }
}
