/*
 * Bread is thrown along a ballistic arc and, once it lands, lures the nearest enemy to it. Before
 * landing, OnUpdate runs its own flight using the inherited speed, lifetime and trajectory; after
 * landing it keeps searching until an enemy is found, then pulls the bread toward that enemy when
 * close and, at pickup range, posts OnBreadDroped, clears the enemy's walk target and destroys
 * itself. The chosen enemy is kept in the enemy field and in that enemy blackboard's walk_target.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.buffs;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using Spine.Unity.Modules.AttachmentTools;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using yaga.code.game.utils;

namespace yaga.code.game.combat.damagers
{ 
    public class DMG_Bread : DMG_BallisticProjectile
    {
        public float Radius = 20;
        public LayerMask CollisionLayer;
        public float PickupDistance = 0.2f;
        public float AtractionDistance = 1f;
        public AnimationCurve ReturnAcceleration;
        public float ReturnSpeedMultiplier = 1;
        private bool hasLanded = false;
        private GameObject enemy;
        private float returnElapsedTime = 0;
        public override void Initialize()
        {
            base.Initialize();
        }

        public override void OnUpdate()
        {
            if(hasLanded)
            {
                if (enemy == null)
                {
                    SetTargetForNearestEnemy();
                }
                else
                {
                    CheckEnemyCollision();
                }
            }
            else
            {
                // Flight is handled here instead of in the base update, so no splash, scale curve
                // or shadow-based progress applies; progress comes from speed times elapsed time.
                CheckCollisions();
                elapsedTime += YagaTime.GetElapsedGameTime(AttackData.SourceEntity);
                SetProjectileSpeed(speedVector);

                if (elapsedTime >= lifetime)
                {
                    TriggerBreadcrumbs();
                    return;
                }

                AdjustShadowSize();

                Vector3 projectilePosition = ProjectileBody.transform.localPosition;
                if (projectilePosition.y > 0)
                {
                    float distanceTraveled = speed * elapsedTime;
                    float progress = Mathf.Clamp(distanceTraveled / initialDistanceToTarget, 0f, 1f);
                    float height = GetTrajectoryValue(progress);

                    if (float.IsNaN(height))
                    {
                        height = 0;
                    }
                    projectilePosition.y = height;

                    ProjectileBody.transform.localPosition = projectilePosition;
                    
                }
                else
                {
                    TriggerBreadcrumbs();
                }
            }
        }

        protected override void OnHit(Entity other, Vector2 direction)
        {            
            if (other.gameObject.layer == LayerMask.NameToLayer("EnvironmentBox"))
            {
                // Only environment boxes react: forward motion stops, but progress keeps growing
                // with time, so the bread still comes down. The base hit handling is not run.
                speedVector = Vector2.zero;
            }
        }

        protected void TriggerBreadcrumbs()
        {
            hasLanded = true;
            SetProjectileSpeed(Vector2.zero);
        }

        private void SetTargetForNearestEnemy()
        {

            Collider2D enemyCollider2d = YagaPhysics.GetClosestEnemy(transform.position, Radius, CollisionLayer.value);            
            // Only the nearest enemy within Radius that has a Blackboard is taken, and its
            // walk_target is set to the bread; with none, the search repeats next update.
            if (enemyCollider2d)
            {
                Blackboard enemyBlackboard = enemyCollider2d.GetComponent<Blackboard>();
                if (!enemyBlackboard)
                    return;
                enemy = enemyCollider2d.gameObject;
                enemyBlackboard.SetValue("walk_target", this.transform);
            }
        }
        private void CheckEnemyCollision()
        {
            float distance = Vector2.Distance(enemy.transform.position, gameObject.transform.position);
            // Inside AtractionDistance the bread moves toward the enemy at a speed read from
            // ReturnAcceleration over the time spent in range, times ReturnSpeedMultiplier, e.g.
            // curve value 2 at 0.5 s and multiplier 1.5 give 3.
            if (distance < AtractionDistance)
            {
                returnElapsedTime += YagaTime.GetElapsedGameTime(AttackData.SourceEntity);
                speed = ReturnAcceleration.Evaluate(returnElapsedTime);
                speed *= ReturnSpeedMultiplier;
                Vector3 direction = (enemy.transform.position - transform.position).normalized;
                Vector3 velocity = speed * direction;
                SetProjectileSpeed(velocity);
            }

            // Inside PickupDistance the bread is eaten: the event is posted, the enemy's walk
            // target cleared and the bread object destroyed directly.
            if (distance < PickupDistance)
            {
                Globals.Instance.Events.PostPersistentEvent(EventList.OnBreadDroped, new BreadDropedEventArgs { BreadEntity = entity });
                Blackboard enemyBlackboard = enemy.GetComponent<Blackboard>();
                enemyBlackboard.SetValue("walk_target", null);
                Destroy(gameObject);
            }
        }
    }

    
}
