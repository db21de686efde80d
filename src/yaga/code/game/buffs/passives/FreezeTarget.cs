/*
 * Freezes the buff holder in place. OnApply acts only when the target can enter Stunned, has
 * willpower above zero, and has both MovementData and PathfinderBehaviour. It then cancels the
 * active move, stops movement, disables the pathfinder after saving its enabled flag, and sets the
 * time scale multiplier to 0. It also posts a status effect and spawns the VFX. While active,
 * every update stops movement again, and taking damage restores the time scale early. OnRemoved
 * undoes these changes only if they were applied.
 */
using UnityEngine;
using System.Collections.Generic;
using yaga.code.engine;
using yaga.code.game.content;
using yaga.code.game.utils;
using TMPro;
using DamageCalculator = yaga.code.game.combat.CombatRules;
using Ionic.Zip;
using yaga.code.game.behaviours;
using yaga.code.game.ui;
using yaga.code.game.content.orbs;
using NodeCanvas.Framework;
using yaga.code.game.components;
using yaga.code.game.combat;
using static yaga.code.game.Strings;

namespace yaga.code.game.buffs.passives
{
    [AddComponentMenu("Yaga/Buffs/Buff - Freeze")]
    class FreezeTarget : BuffEffect
    {
        [YagaProperty(typeof(Strings.VFXNames))]
        [Header("VFX")]
        public string EffectName;
        public List<GameObject> VFX;
        
        private Entity buffTarget;
        private CharacterStats stats;
        private CharacterState state;
        /// <summary>
        /// True only when OnApply passed all checks and changed the target, which is what OnRemoved
        /// tests.
        /// </summary>
        private bool apliedEffect = false;
        private MovementData movementData;
        private behaviours.PathfinderBehaviour pathFinder;

        private bool moveBehaviourState;
        private bool pathFinderState;
        /// <summary>
        /// Set by every OnApply and cleared by OnRemoved, even when the freeze itself was not
        /// applied.
        /// </summary>
        private bool isActive;

        public FreezeTarget()
        {
        }

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            if(eventId == BuffEvent.OnUpdate)
            {
                // If MovementData exists but PathfinderBehaviour does not, apliedEffect stays
                // false while movementData is cached, so updates still halt movement and nothing
                // else changes.
                if (isActive && movementData != null)
                {
                    movementData.StopMovement();
                }
            }
            base.OnBuffEvent(eventId, buffTarget, other, hitResults);
        }

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);

            stats = buffTarget.GetComponent<CharacterStats>();
            state = buffTarget.GetComponent<CharacterState>();

            
            if (state && state.HasAvailableState(LifecycleState.Stunned) && stats && stats.CurrentWillpower > 0f)
            {
                CombatMoves cm = buffTarget.GetComponent<CombatMoves>();

                movementData = buffTarget.GetComponent<MovementData>();
                pathFinder = buffTarget.GetComponent<behaviours.PathfinderBehaviour>();
                
                if (movementData && pathFinder)
                {
                    apliedEffect = true;
                    if (cm != null)
                    {
                        cm.ForceCancelActiveMove(false);
                    }
                    this.buffTarget = buffTarget;
                    this.buffTarget.RegisterForEvents(OnExecutorEvent);
                    movementData.StopMovement();
                    // The pathfinder's previous enabled flag is saved so OnRemoved can restore it.
                    pathFinderState = pathFinder.enabled;
                    pathFinder.enabled = false;
                    // A multiplier of 0 stops the entity's scaled time until removal or damage.
                    buffTarget.TimeScaleMultiplier = 0;
                    Globals.Instance.Events.PostPersistentEvent((int)YagaEvents.ApplyStatusEffect, new StatusEffectEventArgs() { Duration = buffDuration, Entity = buffTarget, EffectName = EffectName, SourceID = GetInstanceID() });
                    foreach (var vfx in VFX)
                    {
                        vfx.Spawn(buffTarget.transform);
                    }
                }

            }

            isActive = true;
        }

        public override void OnRemoved(Entity buffTarget)
        {
            base.OnRemoved(buffTarget);

            if(apliedEffect)
            {
                this.buffTarget.UnregisterFromEvents(OnExecutorEvent);
                // Set back to 1 rather than to a saved value.
                buffTarget.TimeScaleMultiplier = 1;
                if (pathFinder) pathFinder.enabled = pathFinderState; 
                
                Globals.Instance.Events.PostPersistentEvent((int)YagaEvents.RemoveStatusEffect, new RemoveStatusEffectEventArgs() { Entity = buffTarget, EffectName = EffectName, SourceID = GetInstanceID() });
            }
            isActive = false;
        }

        private void OnExecutorEvent(uint eventId, YagaEventArgs eventArgs)
        {
            if(eventId == (uint)YagaEvents.SelfDamaged)
            {
                // Damage restores normal time while the pathfinder stays off and updates keep
                // stopping movement.
                buffTarget.TimeScaleMultiplier = 1;
            }
        }
    }
}
