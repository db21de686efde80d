/*
 * Throws a projectile that moves in a straight line at ground level while its body is lifted above
 * its shadow along a trajectory curve, so it appears to arc toward a point ahead of the source.
 * SetupInitialFlightData aims and launches it; each OnUpdate sets height and scale from how far
 * the shadow has traveled, and the flight ends in TriggerSplash when the body reaches the ground,
 * the lifetime expires or something is hit. The splash runs once: it disables the collider, shows
 * a splash animation or hides the body, and may spawn VFX, a follow-up damager and a buff. Virtual
 * hooks let subclasses change the distance and randomize scale, aim and height.
 */
using NodeCanvas.StateMachines;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.audio;
using yaga.code.engine.systems;
using yaga.code.game.buffs;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.utils;
using System.Linq;
using Spine.Unity;

namespace yaga.code.game.combat.damagers
{
    public class DMG_BallisticProjectile : DMG_Projectile
    {

        [Header("Ballistic Properties")]
        protected float speed = 1.0f;
        protected float lifetime = 5.0f; 
        protected float projectileMaxDistance;

        public bool HasSplash = true;
        public string SplashAnimation = "splash";
        public bool RotateTowardsTarget = false;
        public GameObject ProjectileBody;
        public GameObject ProjectileShadow;
        /// <summary>
        /// Buff added on splash to overlapping colliders on CollisionLayers within
        /// EffectCollisionRadius, for entities with the checked EntityName only.
        /// </summary>
        public Buff OnHitEffect = null;
        public float EffectCollisionRadius = 0.3f;
        public LayerMask CollisionLayers;
        /// <summary>
        /// Height of the body above its shadow as a function of flight progress 0..1; its value at
        /// 0 is the launch height, and a curve starting at 0 or below makes the first update
        /// splash.
        /// </summary>
        public AnimationCurve trajectory;
        public AnimationCurve ProjectileScaleCurve;
        public bool ShowSplashVFX = false;
        public GameObject SplashVFX = null;
        public bool ProjectileDropOnHit = true;

        protected Vector3 speedVector;
        protected float elapsedTime;
        protected bool isAnimatingSplash;
        /// <summary>
        /// Shadow position at launch; progress is the shadow's distance from here divided by
        /// initialDistanceToTarget.
        /// </summary>
        protected Vector3 initialPosition;
        protected float initialDistanceToTarget;
        protected float initialHeight;
        private Collider2D[] effectHits;

        private Damager onHitDamager;

        // Set the properties of the ballistic projectile
        public override void SetProperties(DamagerData data, AttackValues damageValues, CombatMoveInstanceData instanceData, float entityNrAttacks)
        {
            speed = data.BallisticProjectileSpeed;
            lifetime = data.BallisticProjectileLifetime;
            projectileMaxDistance = data.BallisticProjectileMaxDistance;
            base.SetProperties(data, damageValues, instanceData, entityNrAttacks);
        }

        public override void Initialize()
        {
            base.Initialize();
            ChangeProjectileAnimation("idle", true);
            ProjectileBody.SetActive(true);
            ProjectileShadow.SetActive(true);
            isAnimatingSplash = false;
            elapsedTime = 0;

            // An optional Damager on the same object names a second damager spawned where the
            // splash happens.
            onHitDamager = GetComponent<Damager>();
        }

        private void ChangeProjectileAnimation(string newAnimation, bool loop)
        {
            entity.PostSelfEvent(EventList.Internal__Entity__SetAnimation, new AnimationChangingEventArgs
            {
                AnimationName = newAnimation,
                Loop = loop
            });
        }

        // Sets the properties of the ballistic projectile
        public override void SetupInitialFlightData()
        {
            base.SetupInitialFlightData();

            // Position the projectile at the source entity's spawn position
            GetSpawnPosition();

            // Aim point is the source position plus facing times max distance plus a random
            // offset. Example: source (0,0), direction (1,0), max distance 6 and shadow moved to
            // (0.5,0) give an initial distance of 5.5.
            Vector3 position = AttackData.SourceEntity.transform.position + (Vector3)AttackData.Direction * GetProjectileMaxDistance() + RandomTargetOffset();
            initialDistanceToTarget = (position - ProjectileShadow.transform.position).magnitude;
            initialPosition = ProjectileShadow.transform.position;

            initialHeight = GetTrajectoryValue(0);
            if (AttackData.Direction.x < 0)
            {
                // Left-facing shots are mirrored on x, and the random scale factor is applied in
                // this branch.
                transform.localScale = new Vector2(-transform.localScale.x, transform.localScale.y) * RandomScaleMultiplier();
            }


            SetProjectileBodyYPos(initialHeight);

            // Calculate direction from the source to the target
            Vector3 direction = (position - AttackData.SourceEntity.transform.position).normalized;

            // Calculate the angle in degrees
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

            // Set the projectile's speed
            speedVector = Quaternion.Euler(0, 0, angle) * new Vector3(speed, 0, 0);
            // speedVector is speed along the source-to-aim direction, e.g. an aim straight up
            // gives angle 90 and (0, speed, 0); with RotateTowardsTarget the body and shadow also
            // turn to that angle.
            if (RotateTowardsTarget)
            {
                ProjectileBody.transform.rotation = Quaternion.Euler(0, 0, angle);
                ProjectileShadow.transform.rotation = Quaternion.Euler(0, 0, angle);
            }

            SetProjectileSpeed(speedVector);
            elapsedTime = 0;
        }

        protected virtual float GetProjectileMaxDistance()
        {
            return projectileMaxDistance;
        }

        protected float GetTrajectoryValue(float progress)
        {
            return trajectory.Evaluate(progress) * RandomTrajectoryMultiplier();
        }

        protected virtual float RandomScaleMultiplier()
        {
            return Random.Range(0.9f, 1.1f);
        }

        protected virtual Vector3 RandomTargetOffset()
        {
            return Vector3.zero;
        }

        protected virtual float RandomTrajectoryMultiplier()
        {
            return 1;
        }

        private void GetSpawnPosition()
        {
            SkeletonAnimation skeletonAnimation = AttackData.SourceEntity.GetComponent<SkeletonAnimation>();
            // The spawn point comes from the source's Spine bone named projectile_spawn_pos, used
            // as the local offset of body and shadow; without that bone they keep their current
            // local positions.
            Spine.Bone bone = skeletonAnimation.skeleton.bones.Find(x => x.data.name == "projectile_spawn_pos");
            if (bone != null)
            {
                Vector2 spawnPosition = bone.GetLocalPosition();
                ProjectileBody.transform.localPosition = spawnPosition;
                ProjectileShadow.transform.localPosition = spawnPosition;
            }
        }

        public override void OnUpdate()
        {
            // After a splash starts, each update stops movement and calls OnFinished with the
            // negation of HasSplash.
            if (isAnimatingSplash)
            {
                SetProjectileSpeed(Vector2.zero);
                OnFinished(!HasSplash);
                return;
            }

            base.OnUpdate();

            AdjustProjectileSize();
            elapsedTime += YagaTime.GetElapsedGameTime(AttackData.SourceEntity);
            SetProjectileSpeed(speedVector);

            if (elapsedTime >= lifetime)
            {
                if (HasSplash)
                {
                    TriggerSplash();
                }
                else
                {
                    OnFinished(true);
                }
                return;
            }

            AdjustShadowSize();

            Vector3 projectilePosition = ProjectileBody.transform.localPosition;
            if (projectilePosition.y > 0)
            {
                float distanceTraveled = (ProjectileShadow.transform.position - initialPosition).magnitude;
                // Example: shadow 2.75 along a 5.5 distance gives progress 0.5, so height is the
                // curve at 0.5 times the trajectory multiplier.
                float progress = Mathf.Clamp(distanceTraveled / initialDistanceToTarget, 0f, 1f);
                float height = GetTrajectoryValue(progress);

                // A zero initial distance makes 0/0 a NaN progress; forcing height 0 puts the body
                // on the ground so the next update splashes.
                if (float.IsNaN(height))
                {
                    height = 0;
                }
                projectilePosition.y = height;

                ProjectileBody.transform.localPosition = projectilePosition;
                float projectileScale = ProjectileScaleCurve.Evaluate(progress);
                ProjectileBody.transform.localScale = new Vector2(projectileScale, projectileScale);
                ProjectileShadow.transform.localScale = new Vector2(projectileScale, projectileScale);
                ColliderRadiusScale = projectileScale;
            }
            else
            {
                TriggerSplash();
            }

        }

        void SetProjectileBodyYPos(float yPos)
        {
            Vector2 projectileBodyPostion = ProjectileBody.transform.localPosition;
            projectileBodyPostion.y = yPos;
            ProjectileBody.transform.localPosition = projectileBodyPostion;
        }
    
        /// <summary>
        /// Hitting an entity ends the flight: the body optionally drops to the ground and the
        /// splash runs.
        /// </summary>
        protected override void OnHit(Entity other, Vector2 direction)
        {
            base.OnHit(other, direction);
            if (ProjectileDropOnHit)
            {
                SetProjectileBodyYPos(0);
            }
            TriggerSplash();
        }

        protected override void OnHitShield(Entity owner)
        {
            base.OnHitShield(owner);
            
            // Shields tagged deflect send the projectile back; any other shield stops it like a
            // hit.
            if(owner.HasTag("deflect"))
            {
                ThrowBackToOwner(owner);
            }
            else
            {
                SetProjectileBodyYPos(0);
                TriggerSplash();
            }

        }

        protected void AdjustShadowSize()
        {
            float shadowScale = .5f;
            if (initialHeight > 0)
            {
                Vector2 projectilePostion = ProjectileBody.transform.localPosition;
                // Example: initial height 4 and current height 2 give 0.5, height 6 gives 1.5;
                // with no positive initial height the shadow stays at 0.5.
                shadowScale = Mathf.Clamp(projectilePostion.y / initialHeight, 0.5f, 1.5f);
            }
            ProjectileShadow.transform.localScale = new Vector3(shadowScale, shadowScale, ProjectileShadow.transform.localScale.z);
        }

        protected void AdjustProjectileSize()
        {
        }

        protected virtual void TriggerSplash()
        {
            // Guard so the splash, VFX, follow-up damager and buff run only once per flight.
            if (isAnimatingSplash) 
            {
                return;
            }

            // The collider is turned off so the landed projectile takes no further hits.
            if (projectileCollider != null)
            {
                projectileCollider.enabled = false;
            }

            ProjectileShadow.SetActive(false);
            if (HasSplash)
            {
                entity.PostSelfEvent(EventList.Internal__Entity__SetAnimation, new AnimationChangingEventArgs
                {
                    AnimationName = SplashAnimation,
                    Loop = false
                });
            }
            else
            {
                ProjectileBody.SetActive(false);
            }

            if (ShowSplashVFX && SplashVFX != null)
            {
                SplashVFX.Spawn(transform.position);
            }
             
            // Once set, the next OnUpdate stops the projectile and finishes it.
            isAnimatingSplash = true;   
            TrySpawnOnHitDamager();

            if (OnHitEffect != null)
            {
                // Overlap buffer created on first use and reused afterwards; at most 10 colliders
                // are checked.
                if (effectHits == null)
                {
                    effectHits = new Collider2D[10];
                }
                int numHits = Physics2D.OverlapCircleNonAlloc(transform.position, EffectCollisionRadius, effectHits, CollisionLayers);

                if (numHits > 0)
                {
                    for (int i = 0; i < numHits; i++)
                    {
                        Collider2D hit = effectHits[i];
                        if (hit)
                        {
                            Entity otherEntity = hit.GetComponent<Entity>();
                            if (otherEntity != null && otherEntity.EntityName == "Ivan")
                            {
                                BuffHolder otherBuff = otherEntity.GetComponent<BuffHolder>();
                                otherBuff.AddBuff(OnHitEffect); 
                            }
                        }
                    }
                }
            }
           
        }

        private void TrySpawnOnHitDamager()
        {
            if (onHitDamager == null)
            {
                return;
            }

            // The prefab is found by the Damager component's name; the spawned damager gets this
            // projectile's damage values and instance data, and SetProperties runs before
            // Configure, which passes the same source, move settings, facing, target mask and move
            // target.
            DamagerID bulletHitDMG = Globals.Content.Damagers.GetById(onHitDamager.DamagerName);
            if (bulletHitDMG == null)
            {
                YagaDebug.LogError($"Damager {onHitDamager.DamagerName} prefab not found");
                return;
            }
            DamagerID spawnedDamager = bulletHitDMG.Spawn(transform.position);
            DamagerAttackScript attackScript = spawnedDamager.GetComponent<DamagerAttackScript>();
            attackScript.SetProperties(onHitDamager.DamagerData, damageValues, instanceData, nrDamagersOnHit);
            attackScript.Configure(AttackData.SourceEntity, AttackData.CombatMoveSettings, movementData.Facing, AttackData.TargetMask, AttackData.MoveTarget);
        }

        public override void ThrowBackToOwner(Entity newSource)
        {
            base.ThrowBackToOwner(newSource);
            // With no source left there is nothing to return to, so the projectile drops and
            // splashes instead.
            if (AttackData.SourceEntity == null)
            {
                SetProjectileBodyYPos(0);
                TriggerSplash();
                return;
            }

            // Each layer index becomes one bit, so the returned projectile can hit environment,
            // enemies and players.
            LayerMask layerMask = new LayerMask();
            layerMask |= (1 << LayerMask.NameToLayer("EnvironmentBox"));
            layerMask |= (1 << LayerMask.NameToLayer("Hitable_Environment"));
            layerMask |= (1 << LayerMask.NameToLayer("Enemy"));
            layerMask |= (1 << LayerMask.NameToLayer("Player"));

            MovementData targetMovementData = newSource.GetComponent<MovementData>();
               
            // Order matters: MoveTarget is read from the old SourceEntity before the deflecting
            // entity replaces it, and SetupInitialFlightData then aims from the new source along
            // its facing.
            AttackData.MoveTarget = AttackData.SourceEntity.transform;
            AttackData.TargetMask = layerMask;
            AttackData.SourceEntity = newSource;
            AttackData.Direction = targetMovementData.Facing;

            SetupInitialFlightData();
        }
    }
}
