/*
 * Runs the player's thrown hammer. A HammerState objective supplies direction and speed, and each
 * HammerExtension in Extensions is notified at launch, every update, on hits, on stopping, on
 * recall and on return. Each OnUpdate releases the hammer once it is 1.5 catch distances from its
 * thrower, recalls it on ranged input, catches it within catchDistance, sends it back when its
 * speed falls to zero, and turns the state into a velocity. Catching notifies extensions, detaches
 * the trail, posts HammerReturned to the thrower and finishes the damager.
 */
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.map_generation;
using yaga.code.game.scriptableobjects.crafting;
using yaga.code.game.user_data;
using yaga.code.game.utils;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

namespace yaga.code.game.combat.damagers
{
    public class DMG_FlyingHammer : DMG_Projectile
    {
        /// <summary>
        /// Created in GetReferences, so GetReferences has to run before SetupInitialFlightData sets
        /// the first objective.
        /// </summary>
        protected HammerState state;
        protected HammerExtensionsData extensionsData;

        protected FlyingHammerConfig hammerConfig;

        /// <summary>
        /// Every objective set in this class uses this priority.
        /// </summary>
        public const int DefaultHammerObjectivePriority = 0;
        /// <summary>
        /// Stays false until the hammer has moved away from the thrower, which keeps both catching
        /// and recall off at launch.
        /// </summary>
        protected bool isReleased;
        protected float catchDistance = 1.0f;

        protected InputData inputData;
        private SkeletonAnimation skeletonAnimation;
        private GameObject trailGO;


        private const string UniqueName = "flying_hammer";

        public List<HammerExtension> Extensions;

        public HammerState State => state;
        public HammerExtensionsData ExtensionsData => extensionsData;
        public AnimationCurve DefaultOutgoingSpeed => hammerConfig.OutgoingSpeedCurve;
        public float BaseSpeed => hammerConfig.BaseSpeed;

        public override void GetReferences()
        {
            base.GetReferences();
            Transform body = transform.Find("body");
            skeletonAnimation = body.GetComponent<SkeletonAnimation>();
            state = new HammerState();
            extensionsData = new HammerExtensionsData();
        }

        public override void SetProperties(DamagerData data, AttackValues damageValues, CombatMoveInstanceData instanceData, float nrDamagersOnHit)
        {
            base.SetProperties(data, damageValues, instanceData, nrDamagersOnHit);
            hammerConfig = data.HammerConfig;
            // This is the same list object as damageValues.HammerExtensions, not a copy.
            Extensions = this.damageValues.HammerExtensions;
        }

        protected override void OnAttackConfigured()
        {
            base.OnAttackConfigured();
            trailGO = GetHammerTrail(instanceData.weapon, AttackData.Powershot);

            // Add trail as child
            if (trailGO)
            {
                trailGO.transform.SetParent(transform, false);
                trailGO.transform.localPosition = new Vector3(-0.01f, 0.45f, 0f);
                trailGO.transform.SetSiblingIndex(0);
            }
        }

        public override void SetupInitialFlightData()
        {
            base.SetupInitialFlightData();
            isReleased = false;
            inputData = AttackData.SourceEntity.GetComponent<InputData>();
            // The first objective flies along the attack direction at base speed, using the
            // outgoing curve.
            state.SetObjective(AttackData.Direction, hammerConfig.BaseSpeed, hammerConfig.OutgoingSpeedCurve, DefaultHammerObjectivePriority);

            foreach (HammerExtension extension in Extensions)
            {
                // Extensions initialize after the objective is set, so they can read or replace
                // it.
                extension.OnInit(this);
            }

            // Called once at launch so the trail matches the first direction before any update.
            OrientateTrail();
        }

        private void HammerStopped()
        {
            // The return objective is set before extensions run, so they see the hammer already
            // heading back.
            ReturnToPlayer();

            foreach (HammerExtension extension in Extensions)
            {
                extension.OnHammerStopped(this);
            }
        }

        private void HammerUpdate()
        {
            foreach (HammerExtension extension in Extensions)
            {
                extension.OnHammerUpdate(this);
            }
        }

        private void HammerOnHit(Entity other, Vector2 direction)
        {
            // The carry-on objective is set before extensions react to the hit.
            CarryOnFromTarget();
            foreach (HammerExtension extension in Extensions)
            {
                extension.OnHammerHit(this, other, direction);
            }
        }

        private void HammerCall()
        {
            ReturnToPlayer();
            foreach (HammerExtension extension in Extensions)
            {
                extension.OnHammerCall(this);
            }
        }

        private void ExtensionHammerReturned()
        {
            foreach (HammerExtension extension in Extensions)
            {
                extension.OnHammerReturned(this);
            }
        }

        private void OnCombatStarted(YagaEventArgs args)
        {
            CatchHammer();
        }

        private void OnPlayerEnteredRoom(YagaEventArgs eventArgs)
        {
            YagaRoomArgs roomArgs = eventArgs as YagaRoomArgs;
            if (roomArgs.Room.LinkType == RoomLinkType.Isolated) // Entered boss room
            {
                CatchHammer();
            }
        }


        public override void OnUpdate()
        {
            base.OnUpdate();
            // Steps run in order: release check, recall input, catch, stop check, extensions, then
            // the state update that the velocity below is built from.
            UpdateReleasedCondition();
            HandleUserInput();
            TryCatchHammer();
            CheckReturnCondition();
            HammerUpdate();

            UpdateDirectionAndSpeed();
            OrientateTrail();


            // Example: direction (1,0), speed 8, SpeedMultiplier 1.5 and RangeMultiplier 1 give a
            // velocity of (12,0).
            Vector2 speed = state.Direction * state.CurrentSpeed * hammerConfig.SpeedMultiplier * damageValues.RangeMultiplier;
            SetProjectileSpeed(speed);
            UpdateAnimationTimeScale();


            // Persistent events are polled every update under "flying_hammer". Entering an
            // isolated room or the start of a combat encounter catches the hammer wherever it is.
            Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.PlayerEnteredRoom, UniqueName, OnPlayerEnteredRoom);
            Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.CombatEncounterStarted, UniqueName, OnCombatStarted);
        }

        private void UpdateReleasedCondition()
        {
            // With catchDistance 1, release needs more than 1.5 units and a catch needs less than
            // 1. The gap keeps a just-thrown hammer from being caught at once.
            if (!isReleased && DistanceToSource() > catchDistance * 1.5f)
            {
                isReleased = true;
            }
        }
        protected virtual void UpdateDirectionAndSpeed()
        {
            state.Update(transform.position, entity.GetElapsedGameTime());
        }

        protected virtual void HandleUserInput()
        {
            // RangedIsDown triggers the recall, and it fires again on every update while it holds.
            if (isReleased && inputData.RangedIsDown)
            {
                HammerCall();
            }
        }

        public bool IsHammerBeingCalled()
        {
            // Uses RangedIsPressed, unlike the recall check in HandleUserInput.
            return isReleased && inputData.RangedIsPressed;
        }

        private void CheckReturnCondition()
        {
            // Any speed at or below float.Epsilon counts as stopped, and each such update sends
            // the hammer back again.
            if (state.CurrentSpeed <= float.Epsilon)
            {
                HammerStopped();
            }
        }

        private void TryCatchHammer()
        {
            if (isReleased && DistanceToSource() < catchDistance)
            {
                CatchHammer();
            }
        }

        protected void CatchHammer()
        {
            // Extensions run and the trail is detached before OnFinished, so the trail can outlive
            // the hammer.
            ExtensionHammerReturned();
            DecoupleTrail();

            AttackData.SourceEntity.PostSelfEvent(YagaEvents.HammerReturned);
            OnFinished();
        }
        protected float DistanceToSource()
        {
            Vector3 sourcePos = AttackData.SourceEntity.transform.position;
            Vector3 hammerPos = transform.position;
            // Release and catch both use this isometric distance instead of a plain Euclidean one.
            return YagaMath.IsometricDistanceHack(sourcePos, hammerPos);
        }



        public void CarryOnFromTarget()
        {
            isReleased = true;
            // A hammer already returning to its owner keeps its return objective when it hits
            // something.
            if (!State.IsReturningToOwner)
            {
                state.TryCarryOn(hammerConfig.OutgoingSpeedCurve, DefaultHammerObjectivePriority);
            }
        }

        public void ReturnToPlayer()
        {
            isReleased = true;
            // The objective is the thrower's transform with the return curve. Setting isReleased
            // here lets a recalled hammer be caught near the thrower.
            state.SetObjective(AttackData.SourceEntity.transform,
                hammerConfig.BaseSpeed, hammerConfig.ReturnSpeedCurve,
                DefaultHammerObjectivePriority, true);

            // Collision memory is cleared, and entities overlapping right now are then remembered
            // without damage, so the return starts with a fresh memory.
            ClearCollisionMemory();
            CheckCollisionsWithoutDealingDamage();
        }



        protected void CheckCollisionsWithoutDealingDamage()
        {
            // Nothing is registered while the hammer is in the air.
            if (IsInAir())
            {
                return;
            }

            float newRadiusCollider = colliderRadius * ColliderRadiusScale;
            Vector3 colliderCenter = GetColliderCenter();

            YagaDebug.DrawCircle(colliderCenter, newRadiusCollider, Color.red);

            int count = Physics2D.OverlapCircleNonAlloc(colliderCenter, newRadiusCollider, hits,
                AttackData.TargetMask | ExtraAffectedLayers);
            if (count == 0)
            {
                return;
            }

            for (int i = 0; i < count; i++)
            {
                Collider2D col = hits[i];
                Entity other = null;
                if (col == null)
                {
                    continue;
                }

                other = col.GetComponent<Entity>();
                if (other == null)
                {
                    continue;
                }

                if (AttackData.SourceEntity && AttackData.SourceEntity.transform == col.transform)
                {
                    continue;
                }

                // An entity that fails the HitChance roll is still remembered.
                if (charStats != null && !charStats[Stat.HitChance].Chance01())
                {
                    collisionHitMemory.Remember(other);
                    continue;
                }

                // Entities missing any filter tag are skipped and not remembered.
                if (FilterHitWithTags && !other.HasAllTags(FilterTagList))
                {
                    continue;
                }

                collisionHitMemory.Remember(other);
            }
        }

        private GameObject GetHammerTrail(Weapon currentWeapon, bool powershot)
        {
            // A root object is always created, even when no enhancement adds visuals.
            GameObject root_go = new GameObject("trail_root");
            foreach (string itemId in currentWeapon.Data.ForgedEnhancements)
            {
                EnhancementDefinition enhancement = Globals.Content.Enhancements.GetById(itemId);
                // When the powershot visuals are missing, the regular trail visuals are used
                // instead.
                if (enhancement && powershot == true && enhancement.WeaponPowershotTrailVisuals != null)
                {
                    enhancement.WeaponPowershotTrailVisuals.Spawn(root_go.transform);
                }
                else if(enhancement && enhancement.WeaponTrailVisuals != null)
                {
                    enhancement.WeaponTrailVisuals.Spawn(root_go.transform);
                }
            }
            return root_go;
        }

        private string GetRegularTrailVFX(Weapon weapon)
        {
            return string.Empty;
        }

        private void UpdateAnimationTimeScale()
        {
            // The speed ratio is squared before lerping, and Lerp clamps it to 0..1. Example:
            // ratio 0.5 gives t 0.25; with min 0.5 and max 2 the time scale is 0.875.
            var speedPerecentage = state.CurrentSpeed / hammerConfig.ReferenceMaxSpeed;
            var scalePercentage = Mathf.Lerp(hammerConfig.MinAnimationTimeScale, hammerConfig.MaxAnimationTimeScale, speedPerecentage * speedPerecentage);
            skeletonAnimation.timeScale = scalePercentage;
        }

        private void DecoupleTrail()
        {
            if (!trailGO)
            {
                return;
            }

            // Unparented so the trail stays behind when the hammer finishes.
            trailGO.transform.parent = null;
            HammerTrail hammerTrail = trailGO.GetComponentInChildren<HammerTrail>();
            if (hammerTrail)
            {
                Destroy(hammerTrail);
            }


            hammerConfig.VFXOnCaught.Spawn(trailGO.transform.position);
            HammerTrailSelfdrestuct countdown = trailGO.GetComponentInChildren<HammerTrailSelfdrestuct>();
            // A self-destruct component lets the trail fade out on its own; without one, the trail
            // is destroyed at once.
            if (countdown)
            {
                countdown.StartCountdown = true;
            }
            else
            {
                Destroy(trailGO);
            }
        }


        private void OrientateTrail()
        {
            if (!trailGO)
            {
                return;
            }

            // Vector2.Angle returns an unsigned 0..180 value, so directions mirrored across the x
            // axis get the same rotation.
            float angle = Vector2.Angle(Vector2.right, state.Direction);
            trailGO.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }

        public override void ThrowBackToOwner(Entity newSource)
        {
            base.ThrowBackToOwner(newSource);
            ReturnToPlayer();
        }

        protected virtual void OnHitEnvironment()
        {
            HammerStopped();
        }

        protected override void OnHitShield(Entity owner)
        {
            // The base shield handling is not called. The hammer stops and goes back, and the
            // shield's owner gets EnemyShieldHit.
            HammerStopped();
            owner.PostSelfEvent(YagaEvents.EnemyShieldHit);
        }

        protected override void OnHit(Entity other, Vector2 direction)
        {
            base.OnHit(other, direction);

            // The first damage comes from base.OnHit above, and the coroutine adds the rest.
            StartCoroutine(SpawnDamagerCoroutine(other, direction));

            HammerOnHit(other, direction);



            // Only an outgoing hammer stops on an EnvironmentBox; a returning one passes on.
            if (other.gameObject.layer == LayerMask.NameToLayer("EnvironmentBox") && !state.IsReturningToOwner)
            {
                OnHitEnvironment();
            }
        }

        private IEnumerator SpawnDamagerCoroutine(Entity other, Vector2 direction)
        {
            // Example: nrDamagersOnHit 3 adds two more hits, 0.2s and 0.4s after the first.
            for (int i = 1; i < nrDamagersOnHit; i++)
            {
                yield return new WaitForSeconds(0.2f);

                // Skipped if the target was destroyed while waiting.
                if (other != null)
                {
                    base.OnHit(other, direction);
                }
            }
        }
    }
}
