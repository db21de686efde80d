/*
 * Runs a spear that drops on the player's predicted position. After Delay seconds of game time it
 * places itself ahead of the player with a random offset and turns on its rendering and animation.
 * At the "Peak" event of FallAnimation it spawns the landing effect and a circular damager and
 * marks itself landed; at "Complete" it becomes a pathfinding obstacle and loops "idle". While
 * landed it applies SpearEffect to targets within BuffEffectRange every frame until Lifetime runs
 * out, then kills itself. A hit sends the landing effect to its death state and removes the
 * obstacle.
 */
using UnityEngine;
using Spine.Unity;

using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.scriptableobjects;
using yaga.code.game.utils;
using yaga.code.game.buffs;

namespace yaga.code.game.behaviours
{
    internal class KikimoraSpearBehaviour : YagaBehaviour
    {
        /// <summary>
        /// Used both as the damager's target layer and as the filter for the buff overlap check.
        /// </summary>
        public LayerMask TargetLayer;
        private Collider2D obstacleCollider;

        public string FallAnimation;
        public GameObject OnLandVFX;
        public Buff SpearEffect;

        /// <summary>
        /// These values are set by whatever spawns the spear. A null PlayerEntity makes the spear
        /// fall where it already stands.
        /// </summary>
        [HideInInspector]
        public Entity PlayerEntity;
        [HideInInspector]
        public float AnticipationTime;
        [HideInInspector]
        public float SpearOffset;
        [HideInInspector]
        public float Delay;
        public float BuffEffectRange = 1;
        public float Lifetime = 3;

        protected CharacterStats charStats;
        protected MeshRenderer meshRenderer;
        protected SkeletonAnimation skeletonAnimation;
        protected AnimationPlayback animPlayback;
        protected bool hasLanded = false;
        protected bool animStarted = false;
        protected float timelapse = 0;
        protected Vector2 futurePlayerPos;
        protected GameObject OnLandVFXInstance = null;
        protected Collider2D[] hits;
        protected float lifetimeTimelapse = 0;

        public override void GetReferences()
        {
            base.GetReferences();
            // Fixed buffer for OverlapCircleNonAlloc, so at most 10 colliders are checked per
            // frame.
            hits = new Collider2D[10];
            charStats = GetComponent<CharacterStats>();
            obstacleCollider = GetComponent<Collider2D>();
            meshRenderer = GetComponent<MeshRenderer>();
            skeletonAnimation = GetComponent<SkeletonAnimation>();
            animPlayback = GetComponent<AnimationPlayback>();
        }

        private void Update()
        {
            //Delay spear usage
            if (!animStarted)
            {
                // Delay is counted in the entity's game time. Once it is reached, the target point
                // is fixed for the rest of the spear's life, and the renderer, skeleton and
                // playback are switched on.
                timelapse += YagaTime.GetElapsedGameTime(entity);
                if (timelapse >= Delay)
                {
                    futurePlayerPos = GetFuturePlayerPos() + RandomTargetOffset();
                    this.transform.position = futurePlayerPos;
                    animStarted = true;

                    meshRenderer.enabled = true;
                    skeletonAnimation.enabled = true;
                    animPlayback.enabled = true;

                }
            }
            
            if(hasLanded)
            {
                lifetimeTimelapse += YagaTime.GetElapsedGameTime(entity);
                // Once Lifetime has passed, the spear kills itself. This branch keeps firing every
                // frame until "death" is the current animation. Example: with Lifetime 3, this
                // starts three seconds of game time after the Peak event.
                if (lifetimeTimelapse >= Lifetime && animPlayback.CurrentSkeleton.AnimationName != "death")
                {
                    charStats.ForceKillEnemy();
                    this.OnHit();
                } else if(lifetimeTimelapse < Lifetime)
                {
                    CheckCollisions();
                }
            }
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            if (eventId == EventId.Animation_Event)
            {
                AnimationEventArgs args = eventArgs as AnimationEventArgs;
                if (args.AnimationName == FallAnimation)
                {
                    if (args.AnimationEvent == "Peak")
                    {
                        if (OnLandVFX)
                        {
                            OnLandVFXInstance = OnLandVFX.Spawn();
                            OnLandVFXInstance.transform.position = this.futurePlayerPos;
                        }

                        SpawnDamager();
                        hasLanded = true;
                    }

                    if (args.AnimationEvent == "Complete")
                    {
                        AddAsObstacle();
                        entity.PostSelfEvent(EventId.Animation_Change, new AnimationChangingEventArgs
                        {
                            AnimationName = "idle",
                            Loop = true
                        });
                    }
                }
            }

            if (eventId == EventId.Entity_Hit)
            {
                OnHit();
            }
        }

        protected void OnHit()
        {
            if (OnLandVFXInstance)
            {
                KikimoraPoisonManagerVFX manager = OnLandVFXInstance.GetComponent<KikimoraPoisonManagerVFX>();
                if (manager)
                {
                    manager.GoToDeathState();
                }
            }
            RemoveAsObstacle();
        }

        protected void AddAsObstacle()
        {
            obstacleCollider.enabled = true;
            UpdatePathfinding();
        }

        protected void RemoveAsObstacle()
        {
            // Bounds are read before the collider is disabled, because a disabled collider reports
            // empty bounds and the pathfinding update would then cover no area.
            Bounds obstacleBounds = obstacleCollider.bounds;
            obstacleCollider.enabled = false;
            Globals.Instance.Events.PostPersistentEvent(EventId.Pathfinding_RecalculateWithBounds, new ObstacleColliderBoundsEventArgs
            {
                ColliderBounds = obstacleBounds
            });
        }

        protected void UpdatePathfinding()
        {
            Globals.Instance.Events.PostPersistentEvent(EventId.Pathfinding_RecalculateWithBounds, new ObstacleColliderBoundsEventArgs
            { 
                ColliderBounds = obstacleCollider.bounds
            });
        }

        protected void SpawnDamager()
        {
            // Spawns a "Circular" damager at the spear, with attack values computed from this
            // entity's own Damager component and stats.
            DamagerID damager = Globals.Content.Damagers.GetById("Circular");

            DamagerID spawnedDamager = damager.Spawn(transform.position);
            DamagerAttackScript attackScript = spawnedDamager.GetComponent<DamagerAttackScript>();
            Damager enemyDamager = GetComponent<Damager>();

            AttackValues values = CombatRules.ComputeAttackValues(entity, enemyDamager, null);
            attackScript.SetProperties(enemyDamager.DamagerData, values, default, 1);
            attackScript.Configure(entity, new CombatMoveData(), Vector2.zero, TargetLayer, null);
        }

        protected Vector2 GetFuturePlayerPos()
        {
            if (PlayerEntity == null) return transform.position;

            var movData = PlayerEntity.GetComponent<MovementData>();
            Vector3 diret = new Vector3(movData.Facing.x, movData.Facing.y, PlayerEntity.transform.position.z);
            // The prediction moves the player position along the facing direction by speed times
            // AnticipationTime. The direction vector carries the player's z, so it is normalized
            // over three components. With z 0, facing (1, 0), speed 4 and AnticipationTime 0.5,
            // the target is 2 units ahead.
            Vector3 playerPos = PlayerEntity.transform.position + diret.normalized * movData.DesiredSpeed.magnitude * AnticipationTime;
            return playerPos;
        }

        protected Vector2 RandomTargetOffset()
        {
            // insideUnitCircle gives a point within radius 1, so the result lands anywhere within
            // SpearOffset units of the predicted point.
            return SpearOffset * UnityEngine.Random.insideUnitCircle;
        }

        protected void CheckCollisions()
        {
            if(SpearEffect == null)
            {
                return;
            }

            YagaDebug.DrawCircle(futurePlayerPos, BuffEffectRange, Color.green);
            // The circle is centred on the landing point, not on the current transform. The buff
            // is added once to each overlapping live entity that has a BuffHolder, on every frame
            // this runs.
            int hitCount = Physics2D.OverlapCircleNonAlloc(futurePlayerPos, BuffEffectRange, hits, TargetLayer);
            for (int i = 0; i < hitCount; i++)
            {
                if (hits[i] == null)
                {
                    return;
                }
                Entity enemy = hits[i].GetComponent<Entity>();
                if (enemy == null || enemy.IsDead)
                {
                    continue;
                }
                BuffHolder holder = enemy.GetComponent<BuffHolder>();
                if(holder == null)
                {
                    continue;
                }
                holder.AddBuff(SpearEffect, null);
            }
        }

    }
}
