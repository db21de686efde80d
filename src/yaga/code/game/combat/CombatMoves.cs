/*
 * Runs one combat move at a time for an entity and tracks a cooldown for each move.
 * ExecuteCombatMove looks the move up by name in the content holder and refuses it while another
 * move is running, unless forced, or while its cooldown has time left; otherwise it spawns an
 * instance and sets it up. Self events route recovery starts and move requests to virtual hooks
 * and forward animation events to the active move. Any animation start cancels the active move.
 * Cooldowns are updated in OnUpdate and are also started by TriggerCooldown events.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.map_generation;
using yaga.code.game.user_data;
using yaga.code.game.utils;
using static yaga.code.engine.systems.YagaBusSystem;

namespace yaga.code.game.combat
{
    [RequireComponent(typeof(AnimationPlayback))]
    [RequireComponent(typeof(MovementData))]
    public class CombatMoves : YagaBehaviour
    {
        public CombatMove ActiveCombatMove;

        protected AnimationPlayback animationPlayback;
        protected MovementData movementData;

        /// <summary>
        /// Keyed by move name; an entry is created on first use and reset on every later cooldown.
        /// </summary>
        public Dictionary<string, MoveCooldown> Cooldowns;

        /// <summary>
        /// Created once in GetReferences and reused for each OnUpdate's event processing.
        /// </summary>
        FrameEventCallback OnTriggerCooldown_cb;

        public override void GetReferences()
        {
            base.GetReferences();
            OnTriggerCooldown_cb = new FrameEventCallback(OnTriggerCooldown);
            animationPlayback = GetComponent<AnimationPlayback>();
            movementData = GetComponent<MovementData>();

            ActiveCombatMove = null;
            Cooldowns = new Dictionary<string, MoveCooldown>();
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            // update cooldowns
            UpdateCooldowns();

            // Cooldowns from TriggerCooldown events are added after this frame's UpdateCooldowns
            // call, so they are first updated on the next frame.
            Globals.Instance.Events.ProcessPersistentEvents((uint)GlobalEvent.TriggerCooldown, "combat_moves", OnTriggerCooldown_cb);
        }

        void OnTriggerCooldown(YagaEventArgs eventArgs)
        {
            CombatMoveEventArgs e = eventArgs as CombatMoveEventArgs;
            AddCooldown(e.Settings.Name, e.Settings.Cooldown);
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);

            switch ((EntityEvent)eventId)
            {
                case EntityEvent.CombatMove_Start_Recovery:
                    {
                        OnRecoveryStart(eventArgs);
                    }
                    break;
                case EntityEvent.Animation:
                    {
                        OnAnimationEvent(eventArgs);
                    }
                    break;
                case EntityEvent.CombatMove_Request:
                    {
                        OnCombatMoveRequested(eventArgs);
                    }
                    break;
                default:
                    {
                        // Every event not handled above goes to OnSourceEntityEvent, which either
                        // cancels on Animation_Start or passes the event to the active move.
                        OnSourceEntityEvent(eventId, eventArgs);
                    }
                    break;
            }
        }

        void OnSourceEntityEvent(uint eventId, YagaEventArgs eventArgs)
        {
            if((EntityEvent)eventId == EntityEvent.Animation_Start)
            {
                // A newly started animation clears buffered input and ends the running move, so
                // any animation start interrupts it.
                FlushBufferedMoves();
                ForceCancelActiveMove();

                return;
            }

            if (!HasActiveMove())
            {
                return;
            }
            
            ActiveCombatMove.OnSourceEntityEvent(eventId, eventArgs);
        }

        void OnAnimationEvent(YagaEventArgs eventArgs)
        {
            AnimationEventArgs animationEventArgs = eventArgs as AnimationEventArgs;

            if (!HasActiveMove())
            {
                return;
            }

            ActiveCombatMove.OnSourceAnimationEvent(animationEventArgs.AnimationName, animationEventArgs.AnimationEvent, animationEventArgs.FloatParam, animationEventArgs.IntParam, animationEventArgs.StringParam, animationEventArgs.AnimationRawName);
        }

        void UpdateCooldowns()
        {
            foreach (var cooldownName in Cooldowns.Keys)
            {
                Cooldowns[cooldownName].Update(entity);
            }
        }

        /// <summary>
        /// Empty hooks for subclasses; the base class ignores recovery starts and move requests.
        /// </summary>
        protected virtual void OnRecoveryStart(YagaEventArgs eventArgs)
        {

        }

        protected virtual void OnCombatMoveRequested(YagaEventArgs eventArgs)
        {

        }

        public void ExecuteCombatMove(string combatMoveName, string startingAnimation, LayerMask targetMask = default, Transform targetTransform = null,
            bool force = false )
        {
            // With force, a running move is ended before the cooldown check, so a forced call can
            // end the current move and then start nothing.
            if ( force && HasActiveMove())
            {
                ActiveCombatMove.EndCombatMove(false);
            }
            else if(HasActiveMove())
            {
                // discard event
                return;
            }

            // combat move prefab...
            var moveHolder = Globals.Content.CombatMoves.GetById(combatMoveName);
            YagaDebug.Assert(moveHolder != null, "Move Prefab not found in Combat Moves Holder");

            // A move is refused while its cooldown has time left; names with no entry are never in
            // cooldown.
            if (IsCombatMoveInCooldown(combatMoveName))
            {
                return;
            }

            // active move is the instantiated version of the prefab
            ActiveCombatMove = moveHolder.Spawn();
                    

            if (targetTransform != null)
            {
                // Aims the entity by writing the normalized offset to the target into
                // InputDirection before Setup receives movementData.
                movementData.InputDirection = (targetTransform.position - transform.position).normalized;
            }

            ActiveCombatMove.Setup(entity, movementData, startingAnimation, false, targetMask, targetTransform);

            // Moves without ApplyCooldownOnStart get no cooldown here but can still get one from a
            // TriggerCooldown event.
            if (ActiveCombatMove.Settings.ApplyCooldownOnStart)
            {
                AddCooldown(moveHolder.Settings.Name, moveHolder.Settings.Cooldown);
            }
        }

        public bool HasActiveMove()
        {
            return ActiveCombatMove != null;
        }

        public void ForceCancelActiveMove(bool playIdle = false)
        {
            if (!HasActiveMove())
            {
                return;
            }

            ActiveCombatMove.EndCombatMove(playIdle);
        }

        public virtual void FlushBufferedMoves()
        {

        }

        public bool HasActiveMove(string name)
        {
            return (HasActiveMove() && ActiveCombatMove.Settings.Name == name);
        }

        public string CurrentCombatMoveName
        {
            get
            {
                if (ActiveCombatMove == null)
                {
                    return null;
                }

                return ActiveCombatMove.Settings.Name;
            }
        }

        /// <summary>
        /// Returns the active move's Cooldown setting, or -1 when no move is active.
        /// </summary>
        public float CurrentCombatMoveDuration
        {
            get
            {
                if (ActiveCombatMove == null)
                {
                    return -1.0f;
                }

                return ActiveCombatMove.Settings.Cooldown;
            }
        }

        public bool IsCombatMoveInCooldown(string combatMove)
        {
            return Cooldowns.ContainsKey(combatMove) && Cooldowns[combatMove].TimeLeft > 0.0f;
        }

        /// <summary>
        /// A second call for the same name reuses the entry and calls Reset on it, instead of
        /// adding a duplicate key, which Dictionary.Add would reject.
        /// </summary>
        protected void AddCooldown(string moveName, float cooldown)
        {
            if (!Cooldowns.ContainsKey(moveName))
            {
                Cooldowns.Add(moveName, new MoveCooldown());
            }

            Cooldowns[moveName].Reset(cooldown);
        }
    }
}
