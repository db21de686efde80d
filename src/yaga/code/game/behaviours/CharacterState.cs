/*
 * Keeps a character's lifecycle as a bitmask of LifecycleState flags and drives it from two
 * sources: self events routed through OnSelfEvent, which add or clear flags and start timed
 * effects, and OnUpdate, which each frame advances stun, pushback, charge, tired, invisibility and
 * fear and then settles idle versus running from MovementData. AvailableStates gates most
 * transitions, so a character can be stunned, pushed, staggered and so on only if its mask allows
 * it. Entering stun, pushback or death switches off the input, behaviour tree, movement and
 * pathfinding components, and leaving them switches those back on. Clearing a flag through
 * RemoveStates posts StateRemoved for it, while SetState replaces the whole mask silently and also
 * sets the entity's dead flag. GetReferences must run before updates or events, because the
 * handlers read the components it caches.
 */
using System;
using NodeCanvas.BehaviourTrees;
using NodeCanvas.Framework;
using Rewired;
using Spine;
using Spine.Unity;
using UnityEngine;
using Enum = System.Enum;

using yaga.code.engine;
using yaga.code.engine.animation_system;
using yaga.code.engine.systems;
using yaga.code.engine.unityextensions;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.map_generation;
using yaga.code.game.map_generation.datatypes;
using yaga.code.game.utils;
using Color = UnityEngine.Color;
using Event = yaga.code.game.utils.Event;
using Object = System.Object;
using Vector2 = UnityEngine.Vector2;
using yaga.code.engine.audio;
using yaga.code.game.behaviours.dialogue;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// Besides the lifecycle mask, this component receives Unity's 2D collision message and
    /// forwards contacts with other entities as a Collision self event.
    /// </summary>
    public class CharacterState : YagaBehaviour
    {

        /// <summary>
        /// Prefab spawned as a child named vfx_pushback the first time a pushback lands; later
        /// pushbacks reuse that child, and death or the end of a pushback stop its particles. When
        /// null, pushbacks run with no particle effect.
        /// </summary>
        [Header("Visual Effects")]
        public GameObject PushbackVFX;

        /// <summary>
        /// With HasDeathDialogueOption false, death cancels combat moves, plays DeathAnimation and
        /// disables colliders and movement. With it true, death either posts TriggerDeathDialogue
        /// at once or, when DelayDeathDialogueDeathTrigger is set, only requests the wounded
        /// animation and posts nothing.
        /// </summary>
        [Header("Death Dialogue")]
        public bool HasDeathDialogueOption;
        public bool DelayDeathDialogueDeathTrigger;
        /// <summary>
        /// Copied into the EnableBossDialogueArgs posted when death triggers the dialogue
        /// immediately.
        /// </summary>
        [Header("Boss Dialogue Movement Type")]
        public BossMovementType MovementType;

        /// <summary>
        /// Requested by OnDeath on the ordinary death path only; it is not used when a death
        /// dialogue is configured.
        /// </summary>
        [Header("Death")] 
        [SpineAnimation()]
        public string DeathAnimation = "death";

        /// <summary>
        /// Flags this character may enter. It is checked by the parryable, fear, running, shield
        /// dash, stagger, stun, pushback, tired and charged paths; dodge, deflect, flight,
        /// underground, invisibility, attack and idle flags are set without consulting it. It can
        /// change at runtime through AddToAvailableStates and RemoveFromAvailableStates.
        /// </summary>
        [Header("States")]
        [EnumFlag] 
        public LifecycleState AvailableStates;
        
        /// <summary>
        /// Cached in GetReferences and may be absent, so most uses test it before calling into it.
        /// </summary>
        private CombatMoves combatMoves;
        /// <summary>
        /// Protected so subclasses can read it. CheckIdleRunStates tolerates its absence, but the
        /// pushback, stun and weight code expect it to exist.
        /// </summary>
        protected MovementData movementData;

        /// <summary>
        /// Receives the underground, invisibility and hurtbox flags; a disabled hurtbox blocks
        /// stun, and zero willpower blocks stagger.
        /// </summary>
        private CharacterStats characterStats;

        /// <summary>
        /// Stun clock: time accumulated since the stun began, compared with the length from the
        /// Stunned event. A duration of zero or less gives the stun no expiry, so it then ends only
        /// through RemoveStun or RemoveStunState.
        /// </summary>
        private float timelapseStun;
        private float stunDuration;

        /// <summary>
        /// Pushback progress: a unit direction, the total distance already scaled by the weight
        /// factor, the distance covered so far, and the curve giving speed as a function of the
        /// covered fraction.
        /// </summary>
        private Vector2 pushbackDirection;
        private float pushbackTotalDistance;
        private float pushbackCurrentDistance;
        private ScaledCurve pushbackCurve;

        /// <summary>
        /// Weight of the latest pusher; kept because GetWeightFactor reads it both when the push
        /// starts and on every frame of it.
        /// </summary>
        private float pusherWeight;

        /// <summary>
        /// Invisibility counts up from zero towards the event's duration.
        /// </summary>
        private float invisibilityElapsed;
        private float invisibilityDuration;
        
        /// <summary>
        /// Both count down; a value at or below zero means the timer is idle and its update returns
        /// at once.
        /// </summary>
        private float chargedTimer;
        private float tiredTimer;

        /// <summary>
        /// Kept across pushbacks so a new hit does not start another copy of the sound while the
        /// previous one is still playing.
        /// </summary>
        private AudioEventInstance pushbackSoundEvent;

        /// <summary>
        /// Bitmask of active flags; several can be set together, for example Attacking with
        /// Parryable.
        /// </summary>
        public LifecycleState State { get; private set; }

        /// <summary>
        /// Caches sibling components; any of them may be missing, which later code tests through
        /// Unity's implicit bool conversion.
        /// </summary>
        public override void GetReferences()
        {
            base.GetReferences();
            combatMoves = GetComponent<CombatMoves>();
            movementData = GetComponent<MovementData>();
            characterStats = GetComponent<CharacterStats>();
        }

        /// <summary>
        /// Starts from a mask holding only Idle, which through SetState also clears the entity's
        /// dead flag.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            SetState(LifecycleState.Idle);
        }

        /// <summary>
        /// Timed effects run first so that any expiring this frame have cleared their flags before
        /// CheckIdleRunStates chooses between idle and run; a pushback that finishes now has
        /// already removed PushedBack when that check runs.
        /// </summary>
        public override void OnUpdate()
        {
            base.OnUpdate();
            UpdateAfraidState();
            UpdateStunState();
            UpdatePushbackState();
            UpdateChargedState();
            UpdateTiredState();
            UpdateInvisibilityState();
            CheckIdleRunStates();
        }

        // Explicitly check for idle/run states
        private void CheckIdleRunStates()
        {
            // Without MovementData there is no desired speed to read, so idle and run are left
            // untouched.
            if (!movementData)
            {
                return;
            }
            
            // Disallow idle/run states under the following circumstances
            Vector2 desiredSpeed = movementData.DesiredSpeed;
            if (HasAnyActiveState(LifecycleState.Attacking, LifecycleState.Dead, LifecycleState.PushedBack, LifecycleState.FocusedPushback, LifecycleState.Stunned))
            {
                return;
            }

            // Check idle/run states
            if (desiredSpeed != Vector2.zero)
            {
                // Passes start true only on the first moving frame, while Running is not yet set;
                // later moving frames pass false, which leaves the flags alone but requests the
                // run animation again every frame.
                CharacterUpdateRunningHandler(!(HasActiveState(LifecycleState.Running)));
            }

            // Switches to idle once, on the first frame with zero desired speed while Idle is not
            // yet active.
            if (desiredSpeed == Vector2.zero && !HasActiveState(LifecycleState.Idle))
            {
                CharacterHasStoppedHandler();
            }
        }

        /// <summary>
        /// Maps each event id to its handler; ids not listed, along with ByPassStagger and
        /// ShieldDash, change nothing here. Handlers cast the arguments with as, so each id expects
        /// its matching args type.
        /// </summary>
        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            switch (eventId)
            {
                case (uint)CombatEvents.CombatMoveStarted:
                    CombatMoveStartedHandler(eventArgs);
                    break;
                case (uint)CombatEvents.CombatMoveEnded:
                    CombatMoveEndedHandler(eventArgs);
                    break;
                case (uint)CharacterEvents.HurtboxChanged:
                    HurtboxChangedHandler(eventArgs);
                    break;
                case (uint)CharacterEvents.CollidersChanged:
                    CollidersChangedHandler(eventArgs);
                    break;
                case (uint)CharacterEvents.Stunned:
                    StunEventHandler(eventArgs);
                    break;
                case (uint)CharacterEvents.RemoveStun:
                    OnRemoveStun(eventArgs);
                    break;
                case (uint)CharacterEvents.Pushback:
                    PushbackEventHandler(eventArgs);
                    break;
                case (uint)CharacterEvents.InvisibilityEnabled:
                    OnInvisibilityEnabled(eventArgs);
                    break;
                case (uint)CharacterEvents.UndergroundEnabled:
                    OnUndergroundEnabled(eventArgs);
                    break;
                case (uint)CharacterEvents.Feared:
                    FearedHandler(eventArgs);
                    break;
                case (uint)CharacterEvents.StartDodge:
                    StartDodgeHandler(eventArgs);
                    break;
                case (uint)CharacterEvents.EndDodge:
                    EndDodgeHandler(eventArgs);
                    break;
                case (uint)CharacterEvents.Hit:
                    OnHit(eventArgs);
                    break;
                case (uint)CharacterEvents.StartDeflecting:
                    StartDeflectingHandler(eventArgs);
                    break;
                case (uint)CharacterEvents.EndDeflecting:
                    EndDeflectingHandler(eventArgs);
                    break;
                case (uint)CharacterEvents.Tired:
                    TiredStartedHandler(eventArgs);
                    break;
                case (uint)CharacterEvents.Charged:
                    ChargedStartedHandler(eventArgs);
                    break;
                case (uint)CharacterEvents.StartFlying:
                    StartFlyingHandler(eventArgs);
                    break;
                case (uint)CharacterEvents.EndFlying:
                    EndFlyingHandler(eventArgs);
                    break;
                case (uint)CharacterEvents.Parryable:
                    ParryableHandler(eventArgs);
                    break;
                case (uint)CharacterEvents.AddShieldDash:
                    AddShieldDashHandler(eventArgs);
                    break;
                case (uint)CharacterEvents.Stagger:
                    StaggerHandler(eventArgs);
                    break;
                case (uint)CharacterEvents.ByPassStagger:
                    break;
                case (uint)CharacterEvents.ShieldDash:
                    break;
            }
        }

        /// <summary>
        /// Sets or clears Parryable from the args flag; while it is active OnHit will not start a
        /// stagger.
        /// </summary>
        private void ParryableHandler(YagaEventArgs eventArgs)
        {
            if (!HasAvailableState(LifecycleState.Parryable))
            {
                return;
            }
            ParryableEventArgs data = eventArgs as ParryableEventArgs;
            if (data.Enabled)
            {
                AddStates(LifecycleState.Parryable);
            }
            else
            {
                RemoveStates(LifecycleState.Parryable);
            }
        }

        /// <summary>
        /// Only the flag is set here; UpdateAfraidState does the fleeing each frame. Clearing fear
        /// switches the AI back on unless the character has died meanwhile, so a dead character
        /// stays inert.
        /// </summary>
        private void FearedHandler(YagaEventArgs eventArgs)
        {
            if (!HasAvailableState(LifecycleState.Afraid))
            {
                return;
            }
            FearedEventArgs data = eventArgs as FearedEventArgs;
            if (data.Enabled)
            {
                AddStates(LifecycleState.Afraid);
            }
            else
            {
                RemoveStates(LifecycleState.Afraid);
                
                if (!HasActiveState(LifecycleState.Dead))
                {
                    EnableAIComponents();
                }
            }
        }

        /// <summary>
        /// Dodge, deflect and flight are plain on and off flags with no availability check or
        /// timer.
        /// </summary>
        private void StartDodgeHandler(YagaEventArgs eventArg)
        {
            AddStates(LifecycleState.Dodging);
        }

        private void EndDodgeHandler(YagaEventArgs eventArg)
        {
            RemoveStates(LifecycleState.Dodging);
        }

        private void StartDeflectingHandler(YagaEventArgs eventArg)
        {
            AddStates(LifecycleState.Deflecting);
        }

        private void EndDeflectingHandler(YagaEventArgs eventArg)
        {
            RemoveStates(LifecycleState.Deflecting);
        }

        private void StartFlyingHandler(YagaEventArgs eventArg)
        {
            AddStates(LifecycleState.Flying);
        }

        private void EndFlyingHandler(YagaEventArgs eventArg)
        {
            RemoveStates(LifecycleState.Flying);
        }

        /// <summary>
        /// Keeps the CharacterStats underground value and the Underground flag in step with the
        /// enabled value from the args.
        /// </summary>
        private void OnUndergroundEnabled(YagaEventArgs eventArgs)
        {
            UndergroundEventArgs data = eventArgs as UndergroundEventArgs;

            if (characterStats)
            {
                characterStats.IsUnderground = data.Enabled;
            }
            
            if (data.Enabled)
            {
                AddStates(LifecycleState.Underground);
            }
            else
            {
                RemoveStates(LifecycleState.Underground);
            }
        }

        /// <summary>
        /// Restarts the invisibility clock on every event, so a second event during invisibility
        /// replaces the remaining time with the new duration instead of adding to it.
        /// </summary>
        private void OnInvisibilityEnabled(YagaEventArgs eventArgs)
        {
            InvisibilityEventArgs data = eventArgs as InvisibilityEventArgs;

            EnableInvisibility(true);

            AddStates(LifecycleState.Invisible);
            invisibilityElapsed = 0f;
            invisibilityDuration = data.Duration;
        }

        /// <summary>
        /// Hides the character by switching off its MeshRenderer when enabled is true and shows it
        /// again when false, alongside the IsInvisible stat.
        /// </summary>
        private void EnableInvisibility(bool enabled)
        {
            if (characterStats)
            {
                characterStats.IsInvisible = enabled;
            }
            
            MeshRenderer rendererComponent = GetComponent<MeshRenderer>();
            rendererComponent.enabled = !enabled;
        }

        /// <summary>
        /// Refuses while a combat move is running or after death, since those control the
        /// animation; otherwise swaps Running for Idle and requests the idle animation.
        /// </summary>
        private void CharacterHasStoppedHandler()
        {
            // If we have a CombatMove, or are dead, return
            if (combatMoves != null && combatMoves.HasActiveMove() || HasActiveState(LifecycleState.Dead))
            {
                return;
            }

            AddStates(LifecycleState.Idle);
            RemoveStates(LifecycleState.Running);

            YagaEventsHelper.ChangeAnimation(entity, "idle", true, 1f, false);
        }

        /// <summary>
        /// Used after a stun or pushback ends to drop straight back into Running; the next
        /// CheckIdleRunStates switches to idle if the desired speed is then zero.
        /// </summary>
        private void CharacterStartedRunningHandler()
        {
            CharacterUpdateRunningHandler(true);
        }

        /// <summary>
        /// Same guards as stopping plus the Running availability check. With start false nothing in
        /// the mask changes and only the run animation is requested again.
        /// </summary>
        private void CharacterUpdateRunningHandler(bool start)
        {
            // If we have a CombatMove, or cannot be running, or are dead, return
            if (combatMoves != null && combatMoves.HasActiveMove() || !HasAvailableState(LifecycleState.Running) || HasActiveState(LifecycleState.Dead))
            {
                return;
            }

            if (start)
            {
                AddStates(LifecycleState.Running);
                RemoveStates(LifecycleState.Idle);
            }

            YagaEventsHelper.ChangeAnimation(entity, "run", true, 1f, true);
        }

        /// <summary>
        /// Can be overridden. SetState(Dead) replaces the entire mask, dropping every other flag
        /// without StateRemoved events, and marks the entity dead before any branch runs.
        /// </summary>
        public virtual void OnDeath()
        {
            SetState(LifecycleState.Dead);

            DisableAIComponents();

            if (movementData)
            {
                // Zeroes the input direction so no leftover steering input remains once the AI
                // components are off.
                movementData.InputDirection = Vector2.zero;
            }

            // Ordinary death path: the active move is cancelled and buffered moves flushed before
            // the death animation is requested and the character disabled.
            if (!HasDeathDialogueOption)
            {
                // Cancel combat moves upon death
                CombatMoves combatMoveComp = GetComponent<CombatMoves>();
                if (combatMoveComp)
                {
                    combatMoveComp.ForceCancelActiveMove(false);
                    combatMoveComp.FlushBufferedMoves();
                }
                // Play Death Animation
                YagaEventsHelper.ChangeAnimation(entity, DeathAnimation, false, 1f, false);

                DisableCharacter();
            }
            else if(!DelayDeathDialogueDeathTrigger)
            {
                // Posted as a persistent event carrying this entity, its MovementType and the room
                // that contains its transform.
                Globals.Instance.Events.PostPersistentEvent((uint) CharacterEvents.TriggerDeathDialogue,
                    new EnableBossDialogueArgs()
                    {
                        BossEntity = entity,
                        MovementType = MovementType,
                        room = YagaRoom.GetParentRoom(transform)
                    });
            }
            else
            {
                // Delayed case: colliders and movement stay on, the wounded animation is
                // requested, and nothing is posted.
                YagaEventsHelper.ChangeAnimation(entity, "wounded", true, 1f, false);
            }

            // Clear Pushback Particles
            Transform pushbackFx = transform.Find("vfx_pushback");
            // Runs on every death path, so a pushback effect still emitting at the moment of death
            // is stopped.
            if (pushbackFx != null)
            {
                ParticleSystem pushbackParticles = pushbackFx.GetComponent<ParticleSystem>();
                if (pushbackParticles)
                {
                    pushbackParticles.Stop();
                }
            }
        }

        /// <summary>
        /// Turns off the entity's colliders and movement; the ordinary death path calls it, and
        /// EnableCharacter reverses it on revival.
        /// </summary>
        public void DisableCharacter()
        {
            // Disable Collider
            entity.CollidersEnable(false);
            entity.MovementEnable(false);
        }

        private void EnableCharacter()
        {
            // Enable Collider
            entity.CollidersEnable(true);
            entity.MovementEnable(true);
        }

        /// <summary>
        /// Starting any combat move clears idle, running, charged and tired. The charged and tired
        /// timers keep counting, and at expiry RemoveStates finds the flag already gone and skips
        /// it without posting.
        /// </summary>
        private void CombatMoveStartedHandler(YagaEventArgs eventArgs)
        {
            AddStates(LifecycleState.Attacking);
            RemoveStates(LifecycleState.Idle, LifecycleState.Running, LifecycleState.Charged, LifecycleState.Tired);
        }

        /// <summary>
        /// Ending a move always returns to Idle. The move named Staggered is the one OnHit starts,
        /// so its end is what clears the Staggered flag.
        /// </summary>
        private void CombatMoveEndedHandler(YagaEventArgs eventArgs)
        {
            RemoveStates(LifecycleState.Attacking);
            AddStates(LifecycleState.Idle);
            
            CombatMoveEndedEventArgs combatArgs = eventArgs as CombatMoveEndedEventArgs;
            if (combatArgs.Name == "Staggered")
            {
                StaggerEventArgs staggerArgs = new StaggerEventArgs();
                staggerArgs.StaggerState = false;
                StaggerHandler(staggerArgs);
            }
        }

        /// <summary>
        /// Stores the inverse of the enabled value; a disabled hurtbox makes both stun and stun
        /// removal ignore their events.
        /// </summary>
        private void HurtboxChangedHandler(YagaEventArgs eventArgs)
        {
            var data = eventArgs as CollidersChangedEventArgs;

            if (characterStats)
            {
                characterStats.IsHurtboxDisabled = !Convert.ToBoolean(data.Enabled);
            }
        }

        /// <summary>
        /// Forwards the collider toggle to the entity; unlike HurtboxChanged it touches no stats.
        /// </summary>
        private void CollidersChangedHandler(YagaEventArgs eventArgs)
        {
            var data = eventArgs as CollidersChangedEventArgs;

            entity.CollidersEnable(data.Enabled);
        }

        /// <summary>
        /// Ends a stun early under the same guards that starting one uses.
        /// </summary>
        private void OnRemoveStun(YagaEventArgs eventArgs)
        {
            if (!HasAvailableState(LifecycleState.Stunned) || characterStats && characterStats.IsHurtboxDisabled || entity.IsDead)
            {
                return;
            }

            RemoveStunState();
        }

        /// <summary>
        /// Follows the args flag, gated on ShieldDashing being available.
        /// </summary>
        private void AddShieldDashHandler(YagaEventArgs eventArgs)
        {
            AddShieldDashEventArgs data = eventArgs as AddShieldDashEventArgs;

            if (!HasAvailableState(LifecycleState.ShieldDashing))
            {
                return;
            }

            if (data.ShieldDashEnabled)
            {
                AddStates(LifecycleState.ShieldDashing);
            }
            else
            {
                RemoveStates(LifecycleState.ShieldDashing);
            }
        }

        /// <summary>
        /// Called both from events and directly by OnHit and CombatMoveEndedHandler with locally
        /// built args.
        /// </summary>
        private void StaggerHandler(YagaEventArgs eventArgs)
        {
            StaggerEventArgs data = eventArgs as StaggerEventArgs;

            if (!HasAvailableState(LifecycleState.Staggered))
            {
                return;
            }

            if (data.StaggerState)
            {
                AddStates(LifecycleState.Staggered);
            }
            else
            {
                RemoveStates(LifecycleState.Staggered);
            }
        }

        /// <summary>
        /// Cancels the active move and requests the idle animation before marking the stun. The
        /// clock restarts on every accepted stun, so a new stun replaces the remaining time rather
        /// than extending it.
        /// </summary>
        private void StunEventHandler(YagaEventArgs eventArgs)
        {   
            if (!HasAvailableState(LifecycleState.Stunned) || characterStats && characterStats.IsHurtboxDisabled || entity.IsDead)
            {
                return;
            }

            if (combatMoves)
            {
                combatMoves.ForceCancelActiveMove(false);
            }

            YagaEventsHelper.ChangeAnimation(entity, "idle", true, 1f, true);

            StunnedEventArgs data = eventArgs as StunnedEventArgs;

            timelapseStun = 0f;
            stunDuration = data.Duration;
            AddStates(LifecycleState.Stunned);
            
            DisableAIComponents();
            
            // Announces the stun as a status effect with its full duration, which may be zero or
            // less for a stun with no expiry.
            Globals.Instance.Events.PostPersistentEvent((uint) CharacterEvents.StatusEffect,
                new StatusEffectEventArgs()
                {
                    EffectName = "stunned",
                    Duration = stunDuration,
                    Entity = entity
                });
        }

        /// <summary>
        /// Rejects a push whose kind is not available, or any push once dead. Otherwise records
        /// direction, scaled distance and curve, sets the matching flag and starts sound and
        /// particles; the movement itself happens in UpdatePushbackState.
        /// </summary>
        private void PushbackEventHandler(YagaEventArgs eventArgs)
        {
            PushbackEventArgs data = eventArgs as PushbackEventArgs;

            if (data.PushbackType == PushbackType.Normal && !HasAvailableState(LifecycleState.PushedBack) ||
                data.PushbackType == PushbackType.Focused && !HasAvailableState(LifecycleState.FocusedPushback) || 
                HasActiveState(LifecycleState.Dead))
            {
                return;
            }

            // An attack in progress keeps its animation; otherwise the idle animation is
            // requested.
            if (!HasActiveState(LifecycleState.Attacking))
            {
                YagaEventsHelper.ChangeAnimation(entity, "idle", true, 1f, false);
            }

            pusherWeight = data.PusherWeight;
            
            // An explicit direction takes priority; without one the push points from the pusher's
            // position towards this character.
            if (data.PushDirection != Vector2.zero)
            {
                pushbackDirection = data.PushDirection.normalized;
            }
            else
            {
                pushbackDirection = ((Vector2)transform.position - data.PusherPosition).normalized;                
            }

            pushbackTotalDistance = data.Distance;

            // Example: pusher weight 3 against own weight 1 gives 3, clamped to 2, so a 4 unit
            // push becomes 8 units.
            float weightFactor = GetWeightFactor();
            pushbackTotalDistance *= weightFactor;

            pushbackCurrentDistance = 0f;
            pushbackCurve = data.PushbackCurve;

            if (data.PushbackType == PushbackType.Normal)
            {
                AddStates(LifecycleState.PushedBack);
            }
            else
            {
                AddStates(LifecycleState.FocusedPushback);
            }

            // A valid instance is replaced only once it has stopped, after being released; while
            // it still plays, the new push starts no second sound. An instance that is not valid
            // simply gets a new one.
            if (pushbackSoundEvent.isValid())
            {
                if (pushbackSoundEvent.isStopped())
                {
                    pushbackSoundEvent.release();
                    pushbackSoundEvent = YagaAudioHelper.TryPlaySoundWithID("event:/sfx/Pushedback", gameObject, true, true);
                }
            }
            else
            {
                pushbackSoundEvent = YagaAudioHelper.TryPlaySoundWithID("event:/sfx/Pushedback", gameObject, true, true);
            }

            // handle pushback vfx
            if (PushbackVFX != null)
            {
                // spawn vfx if none exists
                Transform pushbackFx = transform.Find("vfx_pushback");
                // The name set below is what later Find calls look up, so the effect is spawned
                // only when no child of that name exists.
                if (pushbackFx == null)
                {
                    pushbackFx = PushbackVFX.Spawn().transform;
                    pushbackFx.SetParent(transform);
                    pushbackFx.localPosition = Vector3.zero;
                    pushbackFx.gameObject.name = "vfx_pushback";
                }

                // Start Particles
                ParticleSystem particleSystem = pushbackFx.GetComponent<ParticleSystem>();
                if (particleSystem)
                {
                    particleSystem.Play();
                }
            }
        }

        /// <summary>
        /// Overwrites any running countdown with the new duration rather than adding to it;
        /// ChargedStartedHandler does the same for the charged timer.
        /// </summary>
        private void TiredStartedHandler(YagaEventArgs eventArgs)
        {
            TiredEventArgs data = eventArgs as TiredEventArgs;

            if (!HasAvailableState(LifecycleState.Tired))
            {
                return;
            }

            AddStates(LifecycleState.Tired);
            tiredTimer = data.Duration;
        }

        private void ChargedStartedHandler(YagaEventArgs eventArgs)
        {
            ChargedEventArgs data = eventArgs as ChargedEventArgs;

            if (!HasAvailableState(LifecycleState.Charged))
            {
                return;
            }

            AddStates(LifecycleState.Charged);
            chargedTimer = data.Duration;
        }

        /// <summary>
        /// Starts a stagger only when real damage was taken, willpower remains, no stagger is
        /// running, the attacker is known, the active move does not forbid staggers, Parryable is
        /// off and Staggered is available.
        /// </summary>
        private void OnHit(YagaEventArgs eventArgs)
        {
            HitResultsEventArgs data = eventArgs as HitResultsEventArgs;

            if(data.DamageTaken <= 0f)
            {
                return;
            }

            if (characterStats != null && characterStats.CurrentWillpower <= 0f)
            {
                return;
            }

            // Do not add the state again, otherwise he will stay frozen
            if(HasActiveState(LifecycleState.Staggered))
            {
                return;
            }
            
            if(data.Attacker == null)
            {
                return;
            }

            CombatMoves combatMoves = GetComponent<CombatMoves>();
            if(combatMoves != null && combatMoves.ActiveCombatMove != null && combatMoves.ActiveCombatMove.Settings.NoStaggerDuringCM)
            {
                return;
            }

            if(HasActiveState(LifecycleState.Parryable))
            {
                return;
            }

            if(combatMoves != null && HasAvailableState(LifecycleState.Staggered))
            {
                // The stagger runs as a combat move named Staggered; CombatMoveEndedHandler clears
                // the flag when that move ends.
                combatMoves.ExecuteCombatMove("Staggered", "stagger", default(LayerMask), null, true);

                StaggerEventArgs staggerArgs = new StaggerEventArgs();
                staggerArgs.StaggerState = true;
                StaggerHandler(staggerArgs);
            }
        }

        /// <summary>
        /// Uses the entity's elapsed game time and expires on greater or equal: with a duration of
        /// 0.5 and frames of 0.2 it ends on the third frame, at 0.6.
        /// </summary>
        private void UpdateInvisibilityState()
        {
            if (!HasActiveState(LifecycleState.Invisible))
            {
                return;
            }

            invisibilityElapsed += YagaTime.GetElapsedGameTime(entity);

            if (invisibilityElapsed >= invisibilityDuration)
            {
                RemoveStates(LifecycleState.Invisible);
                EnableInvisibility(false);
            }
        }

        /// <summary>
        /// Heals a fraction of max willpower, so a maximum of 100 with the default 0.5 heals 50,
        /// then starts the revive combat move with a mask holding just the Enemy layer bit. Dead
        /// stays set; OnReviveDone clears it afterwards.
        /// </summary>
        public void Revive(float healthQuantity = 0.5f)
        {
            CharacterStats characterStats = GetComponent<CharacterStats>();
            
            if (characterStats)
            {
                characterStats.HealUp(characterStats[Stat.MaxWillpower] * healthQuantity, true);
            }

            if (combatMoves)
            {
                int layerMask = 1 << LayerMask.NameToLayer("Enemy");
                combatMoves.ExecuteCombatMove("IvanRevive", "revive", layerMask, null, true);
            }
        }

        /// <summary>
        /// Undoes death: AI components and character back on, and SetState(Idle) replaces the mask,
        /// clearing Dead and the entity's dead flag.
        /// </summary>
        public void OnReviveDone()
        {
            EnableAIComponents();
            EnableCharacter();
            SetState(LifecycleState.Idle);
        }

        #region UTILS
        /// <summary>
        /// True only when every bit of the queried value is in AvailableStates, so a combined value
        /// needs all of its flags.
        /// </summary>
        public bool HasAvailableState(LifecycleState state)
        {
            return (AvailableStates & state) == state;
        }

        /// <summary>
        /// Same all-bits test against the active mask.
        /// </summary>
        public bool HasActiveState(LifecycleState state)
        {
            return (State & state) == state;
        }
        
        /// <summary>
        /// True as soon as any one flag is active; an empty list gives false.
        /// </summary>
        public bool HasAnyActiveState(params LifecycleState[] states)
        {
            foreach (LifecycleState state in states)
            {
                if (HasActiveState(state))
                {
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Widens the set of enterable flags; it does not activate any of them.
        /// </summary>
        public void AddToAvailableStates(params LifecycleState[] states)
        {
            foreach (LifecycleState state in states)
            {
                AvailableStates |= state;
            }
        }

        /// <summary>
        /// Narrows the set of enterable flags; a flag already active stays active.
        /// </summary>
        public void RemoveFromAvailableStates(params LifecycleState[] states)
        {
            foreach (LifecycleState state in states)
            {
                AvailableStates &= ~state;
            }
        }

        /// <summary>
        /// Sets flags with no event and no availability check; callers test availability first
        /// where it matters.
        /// </summary>
        private void AddStates(params LifecycleState[] states)
        {
            foreach (LifecycleState state in states)
            {
                State |= state;
            }
        }

        /// <summary>
        /// Clears only flags that are set and posts StateRemoved once for each, so listing a flag
        /// twice or removing an inactive one sends nothing extra.
        /// </summary>
        private void RemoveStates(params LifecycleState[] states)
        {
            foreach (LifecycleState state in states)
            {
                if (!HasActiveState(state))
                {
                    continue;
                }

                State &= ~state;

                entity.PostSelfEvent((uint)CharacterEvents.StateRemoved, new LifecycleStateEventArgs { State = state });
            }
        }

        /// <summary>
        /// Replaces the whole mask without StateRemoved events, and sets the entity's dead flag to
        /// whether the new mask is exactly Dead.
        /// </summary>
        protected void SetState(LifecycleState state)
        {
            this.Entity.IsDead = state == LifecycleState.Dead;
            
            State = state;
        }
        #endregion

        #region PUSHED_BACK

        /// <summary>
        /// AI stays off on every frame of the push. Each frame the curve is sampled at the covered
        /// fraction, scaled by the weight factor, and the frame's displacement added to the covered
        /// distance.
        /// </summary>
        private void UpdatePushbackState()
        {
            if (!HasActiveState(LifecycleState.PushedBack) && !HasActiveState(LifecycleState.FocusedPushback))
            {
                return;
            }

            DisableAIComponents();

            if (pushbackCurrentDistance < pushbackTotalDistance)
            {
                // Example: 1 of 4 units covered samples the curve at 0.25.
                float normalizedDistance = pushbackCurrentDistance / pushbackTotalDistance;
                Vector2 pushBackForce = pushbackDirection * pushbackCurve.GetValue(normalizedDistance);

                var weightFactor = GetWeightFactor();
                pushBackForce *= weightFactor;

                // Speed times this entity's frame time, so the covered distance follows game time
                // rather than frame count.
                float distance = (pushBackForce * YagaTime.GetElapsedGameTime(entity)).magnitude;
                pushbackCurrentDistance += distance;

                const float treshold = 0.1f;
                // Ends up to 0.1 units early so float steps do not leave a tiny remainder: with 2
                // units total and 1.95 covered, 1.95 plus 0.1 reaches 2 and the push ends.
                if (pushbackCurrentDistance + treshold >= pushbackTotalDistance)
                {
                    RemovePushedBackState();
                }
                else
                {
                    // The translation flag set here is reset to zero by RemovePushedBackState.
                    movementData.AnimationTranslationFlag = 1f;
                    movementData.SetDesiredSpeed(pushBackForce);
                }
            }
            else
            {
                RemovePushedBackState();
            }
        }

        /// <summary>
        /// Ratio of pusher weight to own weight clamped to 0..2; applied to the total distance at
        /// the start and to the force every frame.
        /// </summary>
        private float GetWeightFactor()
        {
            float weightFactor = pusherWeight / movementData.Weight;
            weightFactor = Mathf.Clamp(weightFactor, 0f, 2f);
            return weightFactor;
        }

        /// <summary>
        /// Public so other code can end a push early. AI and running resume only when no stun is
        /// active, since a stun keeps them off on its own.
        /// </summary>
        public void RemovePushedBackState()
        {
            movementData.AnimationTranslationFlag = 0f;
            
            // Reset Pushback Data
            pushbackTotalDistance = 0f;
            pushbackCurrentDistance = 0f;

            if (!HasActiveState(LifecycleState.Stunned))
            {
                EnableAIComponents();
                CharacterStartedRunningHandler();
            }

            // Clears one kind only: PushedBack if set, otherwise FocusedPushback.
            if (HasActiveState(LifecycleState.PushedBack))
            {
                RemoveStates(LifecycleState.PushedBack);
            }
            else
            {
                RemoveStates(LifecycleState.FocusedPushback);
            }

            // Stop Particles
            Transform pushbackFx = transform.Find("vfx_pushback");
            if (pushbackFx != null)
            {
                ParticleSystem pushbackParticles = pushbackFx.GetComponent<ParticleSystem>();
                pushbackParticles.Stop();
            }
        }
        #endregion

        #region AFRAID

        /// <summary>
        /// Each frame, while afraid and alive with a blackboard target, disables the behaviour tree
        /// and player input, cancels the active move, and aims the pathfinder 5 units past the
        /// target on this character's side. Example: target at (0,0) and character at (2,0) give a
        /// goal of (5,0).
        /// </summary>
        private void UpdateAfraidState()
        {
            if (!HasActiveState(LifecycleState.Afraid))
            {
                return;
            }
            
            if (HasActiveState(LifecycleState.Dead))
            {
                return;
            }

            Blackboard blackboard = GetComponent<Blackboard>();
            if (!blackboard)
            {
                return;
            }

            // Reads the target from the NodeCanvas blackboard; a null target skips fleeing for
            // this frame.
            GameObject target = blackboard.GetVariable<GameObject>("target").value;
            if (!target)
            {
                return;
            }

            TryDisableComponent<BehaviourTreeOwner>();
            TryDisableComponent<PlayerController>();
            if (combatMoves)
            {
                combatMoves.ForceCancelActiveMove(false);
            }

            float pathfindingRange = 5f;

            // Add Force going in opposite direction
            Vector3 targetPosition = target.transform.position;
            Vector3 oppositeDir = transform.position - targetPosition;
            Vector3 pathfindingDirection = oppositeDir.normalized * pathfindingRange;

            PathfinderBehaviour pathfinderComponent = GetComponent<PathfinderBehaviour>();
            pathfinderComponent.PathfindingTarget = targetPosition + pathfindingDirection;
        }

        #endregion

        #region STUNNED

        /// <summary>
        /// While stunned the AI is forced off and desired speed zeroed each frame; expiry needs
        /// elapsed time strictly above the duration.
        /// </summary>
        private void UpdateStunState()
        {
            if (!HasActiveState(LifecycleState.Stunned))
            {
                return;
            }

            DisableAIComponents();

            if (stunDuration > 0f)
            {
                movementData.SetDesiredSpeed(Vector2.zero);
                timelapseStun += YagaTime.GetElapsedGameTime(entity);

                // Expired Stun
                if (timelapseStun > stunDuration)
                {
                    RemoveStunState();
                }
            }
        }
        /// <summary>
        /// Public so callers can end a stun directly, without the hurtbox and death guards that
        /// OnRemoveStun applies. AI and running resume only if no normal pushback is in progress.
        /// </summary>
        public void RemoveStunState()
        {
            // Reset Stun Data
            timelapseStun = 0f;
            stunDuration = 0f;

            if (!HasActiveState(LifecycleState.PushedBack))
            {
                EnableAIComponents();
                CharacterStartedRunningHandler();
            }

            RemoveStates(LifecycleState.Stunned);
        }
        #endregion
        #region UTILS
        /// <summary>
        /// Disables a component only when it exists and is enabled; a missing one is ignored.
        /// </summary>
        protected void TryDisableComponent<T>() where T : MonoBehaviour
        {
            T component = GetComponent<T>();
            if (component && component.enabled)
            {
                component.enabled = false;
            }
        }

        /// <summary>
        /// Mirror of TryDisableComponent: enables only a present, disabled component.
        /// </summary>
        private void TryEnableComponent<T>() where T : MonoBehaviour
        {
            T component = GetComponent<T>();
            if (component && !component.enabled)
            {
                component.enabled = true;
            }
        }

        /// <summary>
        /// Toggles only the first Collider2D on this object.
        /// </summary>
        protected void UpdateColliders(bool enabled)
        {
            Collider2D bodyCollider = GetComponent<Collider2D>();
            if (bodyCollider)
            {
                bodyCollider.enabled = enabled;
            }
        }

        #endregion

        #region OTHER UPDATES
        /// <summary>
        /// Driven by the timer rather than the flag, so it keeps counting even after a combat move
        /// has cleared Charged; UpdateTiredState works the same way.
        /// </summary>
        private void UpdateChargedState()
        {
            if (chargedTimer <= 0f)
            {
                return;
            }

            chargedTimer -= YagaTime.GetElapsedGameTime(entity);

            if (chargedTimer <= 0f)
            {
                RemoveStates(LifecycleState.Charged);
            }
        }

        private void UpdateTiredState()
        {
            if (tiredTimer <= 0f)
            {
                return;
            }

            tiredTimer -= YagaTime.GetElapsedGameTime(entity);

            if (tiredTimer <= 0f)
            {
                RemoveStates(LifecycleState.Tired);
            }
        }
        #endregion

        #region AI
        /// <summary>
        /// Turns off player input, behaviour tree, movement and pathfinding together; stun,
        /// pushback and death call it, and EnableAIComponents turns the same four back on.
        /// </summary>
        public void DisableAIComponents()
        {
            TryDisableComponent<PlayerController>();
            TryDisableComponent<BehaviourTreeOwner>();
            TryDisableComponent<MoveBehaviour>();
            TryDisableComponent<PathfinderBehaviour>();
        }

        private void EnableAIComponents()
        {
            TryEnableComponent<PlayerController>();
            TryEnableComponent<BehaviourTreeOwner>();
            TryEnableComponent<MoveBehaviour>();
            TryEnableComponent<PathfinderBehaviour>();
        }

        #endregion
        
        /// <summary>
        /// Ignores colliders without an Entity component; any other contact is reported with the
        /// entity it touched.
        /// </summary>
        private void OnCollisionEnter2D(Collision2D collision)
        {
            Entity collidedEntity = collision.transform.GetComponent<Entity>();
            if (collidedEntity)
            {
                entity.PostSelfEvent((uint)CharacterEvents.Collision,
                    new CollisionEventArgs() {CollidedWith = collidedEntity});
            }
        }
    }
}
