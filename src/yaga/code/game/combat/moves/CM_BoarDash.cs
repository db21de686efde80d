/*
 * Drives a charge attack. When the start animation completes, a looping animation begins,
 * collision checks turn on, and the starting position and hit list are reset. Each update adds
 * game time and, while checking, overlaps a small circle around the source. Player,
 * HitableEnvironment and Enemy colliders are damaged once per charge; any other layer stops the
 * charge. A trail is dropped each time the source has moved SpawnDistanceInterval since the last
 * one. The charge also ends once the accumulated time reaches DashDuration.
 */
using System.Collections.Generic;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat.moves;
using yaga.code.game.scriptableobjects.enemies;
using yaga.code.game.user_data;
using yaga.code.game.utils;
using UnityEngine;

namespace yaga.code.game.combat.moves
{
    public class CM_BoarDash : CombatMoveScript
    {
        public LayerMask CollisionLayers; 
        public float EnvironemntCollisionRadius = 0.3f;

        /// <summary>
        /// Seconds of game time counted from the first update, so the start animation counts toward
        /// it.
        /// </summary>
        public float DashDuration = 5;
        public float DashDamage = 10;

        public GameObject Trail;

        /// <summary>
        /// With 0 the distance test always passes, so a trail spawns every frame while charging.
        /// </summary>
        public float SpawnDistanceInterval;
        
        /// <summary>
        /// Created lazily with 10 slots; OverlapCircleNonAlloc fills at most that many, so extra
        /// overlaps in a frame are ignored.
        /// </summary>
        private Collider2D[] hits;
        /// <summary>
        /// Entities already damaged during this charge; recreated when the loop begins.
        /// </summary>
        private List<Entity> hitEntities;
        private bool checkCollisions;
        
        private float timelapse;

        private Vector2 startingPostion;

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam,
            int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);
            
            if (animationName == Strings.Animations.BoarChargeStart && eventName == Strings.AnimationEvents.Complete)
            {
                ChangeEntityAnimation(Strings.Animations.BoarChargeLoop, true);
                checkCollisions = true;
                startingPostion = sourceEntity.transform.position;
                
                hitEntities = new List<Entity>();
            }
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            
            timelapse += YagaTime.GetElapsedGameTime(sourceEntity);
            
            
            if (checkCollisions)
            {
                CheckCollisions();

                // The reference point moves to each trail spot, so with an interval of 1 a trail
                // appears about every unit traveled.
                if (Vector2.Distance(startingPostion, sourceEntity.transform.position) >= SpawnDistanceInterval)
                {
                    startingPostion = sourceEntity.transform.position;
                    
                    Trail.Spawn(sourceEntity.transform.position);
                }
            }
            
            // Clearing checkCollisions makes this transition happen only once.
            if (timelapse >= DashDuration && checkCollisions)
            {
                checkCollisions = false;
                ChangeEntityAnimation(Strings.Animations.BoarChargeEnd, false);
            }
        }

        private void CheckCollisions()
        {
            YagaDebug.DrawCircle(sourceEntity.transform.position, EnvironemntCollisionRadius, Color.red);
                
            if(hits == null){
                hits = new Collider2D[10];
            }
                
            var hitCount = Physics2D.OverlapCircleNonAlloc(sourceEntity.transform.position,EnvironemntCollisionRadius, hits, CollisionLayers);

            if (hitCount > 0)
            {
                for (int i = 0; i < hitCount; i++)
                {
                    var collider = hits[i];
                    if (collider == null || collider.gameObject == null)
                    {
                        continue;
                    }

                    switch (LayerMask.LayerToName(collider.gameObject.layer))
                    {
                        case Strings.LayerMasks.Player:
                        case Strings.LayerMasks.HitableEnvironment:
                        case Strings.LayerMasks.Enemy:
                            var hittee = collider.GetComponent<Entity>();
                            // This break leaves the switch, so the source never damages itself.
                            if (hittee == sourceEntity)
                            {
                                break;
                            }

                            // Each entity takes DashDamage at most once per charge, however many
                            // frames it overlaps.
                            if (hitEntities.Contains(hittee) == false)
                            {
                                CombatRules.DealPureDamage(sourceEntity, hittee, DashDamage);
                                hitEntities.Add(hittee);
                            }
                            break;
                        // Any other layer in CollisionLayers ends the charge, but the remaining
                        // hits of this frame are still processed.
                        default:
                            checkCollisions = false;
                            ChangeEntityAnimation(Strings.Animations.BoarChargeEnd, false);
                            break;
                    }
                }
            }
        }
    }
}
