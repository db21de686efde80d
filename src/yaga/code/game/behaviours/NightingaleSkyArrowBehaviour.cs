/*
 * Runs a falling sky arrow from its fall animations. On the "Peak" event of "fall" or
 * "short_fall", it spawns the "Circular" damager at the arrow with attack values from this
 * object's Damager. On the "Complete" event of either, it enables its collider as a pathfinding
 * obstacle, posts the collider bounds, and switches to a non-looping "idle". When the DiedEventId
 * self event arrives, it disables the collider and posts the bounds again. Both changes go out on
 * the same pathfinding event.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.engine.utils;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    internal class NightingaleSkyArrowBehaviour : YagaBehaviour
    {
        /// <summary>
        /// This is the self event id that removes the arrow as an obstacle. It is compared directly
        /// with incoming self event ids.
        /// </summary>
        private const uint DiedEventId = 401;

        public LayerMask TargetLayer;

        /// <summary>
        /// The collider is enabled only once a fall completes, so the arrow does not block paths
        /// while falling.
        /// </summary>
        private Collider2D obstacleCollider;

        public override void GetReferences()
        {
            base.GetReferences();

            obstacleCollider = GetComponent<Collider2D>();
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            
            if (eventId == EventIds.CombatAnimation.ANIMATION_EVENT)
            {
                var ax = eventArgs as AnimationEventArgs;

                if (ax.AnimationName == "fall" || ax.AnimationName == "short_fall")
                {
                    if (ax.AnimationEvent == "Complete")
                    {
                        // The obstacle is added before the idle change is posted.
                        AddAsObstacle();
                        entity.PostSelfEvent(EventIds.CombatAnimation.CHANGE_ANIM,
                            new AnimationChangingEventArgs() { AnimationName = "idle", Loop = false });
                    }
                }
                
                // A single event carries one name, so at most one of Complete and Peak fires per
                // event. Damage on Peak comes before the obstacle on Complete.
                if (ax.AnimationName == "fall" || ax.AnimationName == "short_fall")
                {
                    if (ax.AnimationEvent == "Peak")
                    {
                        SpawnDamager();
                    }
                }
            }

            // This check is separate from the animation branch, so removal happens on this id
            // whatever animation is playing.
            if (eventId == DiedEventId)
            {
                RemoveAsObstacle();
            }
        }

        private void AddAsObstacle()
        {
            obstacleCollider.enabled = true;
            // Called right after the collider is enabled, so the bounds posted cover the active
            // collider.
            UpdatePathfinding();
        }

        private void RemoveAsObstacle()
        {
            // Pathfinding is refreshed with the collider bounds, taken before the collider is
            // disabled.
            Bounds bounds = obstacleCollider.bounds;
            obstacleCollider.enabled = false;
            // This is the same event id and payload shape as UpdatePathfinding, so adding and
            // removing the obstacle both report the affected area through one channel.
            Globals.Instance.Events.PostPersistentEvent(EventIds.Pathfinding.OBSTACLE_COLLIDER_BOUNDS,
                new ObstacleColliderBoundsEventArgs()
                {
                    ColliderBounds = bounds
                });
        }

        private void UpdatePathfinding()
        {
            Globals.Instance.Events.PostPersistentEvent(EventIds.Pathfinding.OBSTACLE_COLLIDER_BOUNDS,
                new ObstacleColliderBoundsEventArgs()
                {
                    ColliderBounds = obstacleCollider.bounds
                });
        }
        
        private void SpawnDamager()
        {
            DamagerID prefab = Globals.Content.Damagers.GetById("Circular");
            // Unlike the spike, the damager is placed only through Spawn's position argument, at
            // the arrow's transform.
            DamagerID damagerObj = prefab.Spawn(transform.position);
            DamagerAttackScript attackScript = damagerObj.GetComponent<DamagerAttackScript>();
            Damager damager = GetComponent<Damager>();
            AttackValues attackValues = CombatRules.ComputeAttackValues(entity, damager);
            // The attack values come from the arrow's own entity and Damager, with a move-instance
            // default.
            attackScript.SetProperties(damager.DamagerData, attackValues, default(CombatMoveInstanceData), 1f);
            attackScript.Configure(entity, new CombatMoveData(), Vector2.zero, TargetLayer);
        }
    }
}
