/*
 * Moves Koschei's steed until it reaches its target gate or outlives SteedLifetime. Each frame it
 * first scans a circle for overlaps: it damages the first eligible living character once, and
 * dismisses itself and the gate when it touches the target gate. It then advances its lifetime
 * timer, and on timeout both steed and gate play "disappear" once. After "appear" completes it
 * switches to a looping "run". TargetGate is assigned by the spawning gate.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.components;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat;
using yaga.code.game.scriptableobjects.crafting;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    public class KoscheiSteedBehaviour : YagaBehaviour
    {
        public float CollisionRadius = 0.5f;
        public LayerMask CollisionLayer;
        public AttackValues AttackValue;
        /// <summary>
        /// Seconds of the entity's game time before the steed and its gate are dismissed.
        /// </summary>
        public float SteedLifetime = 5;
        [HideInInspector]
        public GameObject TargetGate;

        /// <summary>
        /// Never reset, so the steed deals damage at most once in its life, to whichever eligible
        /// character it touches first.
        /// </summary>
        private bool damageDone;
        private float timelapse;
        private bool lifetimeExceded;
        /// <summary>
        /// A reused result buffer for the non-allocating overlap query.
        /// </summary>
        private Collider2D[] hits;

        public override void GetReferences()
        {
            base.GetReferences();
            timelapse = 0;
            // With a fixed buffer of 10, any overlaps beyond the tenth are dropped for that frame.
            hits = new Collider2D[10];
        }

        // Update is called once per frame
        void Update()
        {
            CheckCollision();
            CheckTimeLimit();
        }

        private void CheckTimeLimit()
        {
            if (lifetimeExceded)
            {
                return;
            }

            timelapse += YagaTime.GetElapsedGameTime(entity);
            // lifetimeExceded latches, so the disappear requests are posted only on the first
            // frame the accumulated time passes SteedLifetime.
            if (timelapse > SteedLifetime && !lifetimeExceded)
            {
                lifetimeExceded = true;
                entity.PostSelfEvent(
                    EntityChangeAnimationEvent.ID,
                    new AnimationChangingEventArgs
                    {
                        AnimationName = "disappear",
                        Loop = false,
                        DoNothingIfSameAnimation = true,
                    });
                // The gate is dismissed too, so a steed that times out does not leave its
                // destination gate standing.
                var gateEntity = TargetGate.GetComponent<Entity>();
                if (gateEntity)
                {
                    gateEntity.PostSelfEvent(
                        EntityChangeAnimationEvent.ID,
                        new AnimationChangingEventArgs
                        {
                            AnimationName = "disappear",
                            Loop = false,
                            DoNothingIfSameAnimation = true,
                        });
                }
            }
        }

        private void CheckCollision()
        {
            // Returns only colliders on CollisionLayer within CollisionRadius of the steed;
            // hitsCount is the number of buffer slots filled.
            var hitsCount = Physics2D.OverlapCircleNonAlloc(transform.position, CollisionRadius, hits, CollisionLayer);

            for (int i = 0; i < hitsCount; i++)
            {
                if (hits[i] == null) 
                    continue;

                var characterState = hits[i].GetComponent<CharacterState>();

                // Characters are told apart from the gate by a CharacterState component; anything
                // without one is only compared against TargetGate.
                if (characterState)
                {
                    if (!characterState.HasActiveState(LifecycleState.Dead))
                    {
                        var stats = hits[i].GetComponent<CharacterStats>();
                        // Targets with a disabled hurtbox are skipped without using up the single
                        // hit. Koschei's hurtbox is disabled during his near-death teleport.
                        if (!stats.IsHurtboxDisabled)
                        {
                            if (!damageDone)
                            {
                                CombatRules.ResolveAttackDamage(
                                    entity, characterState.Entity, AttackValue, Vector2.zero,
                                    Vector2.zero, false, false, false, WeaponType.Undefined,
                                    WeaponUsed.WeaponUsedUndefined);
                                damageDone = true;
                            }
                        }
                    }
                }
                else if (TargetGate == hits[i].gameObject)
                {
                    var gateEntity = hits[i].GetComponent<Entity>();
                    if (gateEntity)
                    {
                        gateEntity.PostSelfEvent(
                            EntityChangeAnimationEvent.ID,
                            new AnimationChangingEventArgs
                            {
                                AnimationName = "disappear",
                                Loop = false,
                                DoNothingIfSameAnimation = true,
                            });
                    }

                    entity.PostSelfEvent(
                        EntityChangeAnimationEvent.ID,
                        new AnimationChangingEventArgs
                        {
                            AnimationName = "disappear",
                            Loop = false,
                            DoNothingIfSameAnimation = true,
                        });
                }
            }
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);

            switch (eventId)
            {
                case AnimationChangedEvent.ID:
                    var animData = eventArgs as AnimationEventArgs;

                    // The run loop starts only once the appear animation reports completion.
                    if (animData.AnimationName == "appear" && animData.AnimationEvent == "Complete")
                    {
                        entity.PostSelfEvent(
                            EntityChangeAnimationEvent.ID,
                            new AnimationChangingEventArgs
                            {
                                AnimationName = "run",
                                Loop = true,
                            });
                    }

                    break;
            }
        }
    }
}
