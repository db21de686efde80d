using yaga.code.engine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using UnityEngine;

namespace yaga.code.game.combat.damagers
{
    /// <summary>
    /// A damager that flies: its MovementData carries it at the speed given to SetProjectileSpeed,
    /// and each update it hits what lies within its collider circle on the target layers.
    /// </summary>
    [RequireComponent(typeof(MovementData))]
    public abstract class DMG_Projectile : DamagerAttackScript
    {
        /// <summary>
        /// Layers hit besides the attack's target mask, such as breakable boxes.
        /// </summary>
        public LayerMask ExtraAffectedLayers;

        protected MovementData movementData;
        protected Collider2D projectileCollider;
        protected Collider2D[] hits = new Collider2D[10];

        protected float colliderRadius;

        /// <summary>
        /// Grows or shrinks the collider circle with the projectile's drawn size.
        /// </summary>
        protected float ColliderRadiusScale = 1f;

        public override void GetReferences()
        {
            base.GetReferences();
            movementData = GetComponent<MovementData>();
            projectileCollider = GetComponent<Collider2D>();
        }

        public override void SetProperties(DamagerData data, AttackValues damageValues, CombatMoveInstanceData instanceData, float nrDamagersOnHit)
        {
            base.SetProperties(data, damageValues, instanceData, nrDamagersOnHit);
            colliderRadius = data.ProjectileColliderRadius;
        }

        /// <summary>
        /// The flight starts once the attack knows its source, direction and targets.
        /// </summary>
        protected override void OnAttackConfigured()
        {
            base.OnAttackConfigured();
            SetupInitialFlightData();
        }

        /// <summary>
        /// Faces the attack direction with the collider on at full size; subclasses set their speed
        /// and path after this.
        /// </summary>
        public virtual void SetupInitialFlightData()
        {
            ColliderRadiusScale = 1f;
            if (projectileCollider != null)
            {
                projectileCollider.enabled = true;
            }
            movementData.Facing = AttackData.Direction;
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            CheckCollisions();
        }

        protected void SetProjectileSpeed(Vector2 speed)
        {
            movementData.AnimationTranslationFlag = 1f;
            movementData.SetDesiredSpeed(speed);
        }

        /// <summary>
        /// While in the air the projectile passes over everything.
        /// </summary>
        protected virtual bool IsInAir()
        {
            return false;
        }

        protected virtual Vector3 GetColliderCenter()
        {
            return transform.position;
        }

        protected void CheckCollisions()
        {
            if (IsInAir())
            {
                return;
            }

            System.Array.Clear(hits, 0, hits.Length);
            int count = Physics2D.OverlapCircleNonAlloc(GetColliderCenter(), colliderRadius * ColliderRadiusScale, hits, AttackData.TargetMask | ExtraAffectedLayers);
            for (int i = 0; i < count; i++)
            {
                if (IsValidColliderHit(hits[i], out Entity other))
                {
                    GetPointOfContactAndDirection(other, out Vector2 direction, out Vector2 pointOfContact, AttackData.TargetMask);
                    OnHit(other, direction);
                }
            }
        }

        /// <summary>
        /// Sent back by a deflecting attack: what it already hit may be hit again on the way back.
        /// </summary>
        public virtual void ThrowBackToOwner(Entity newSource)
        {
            ClearCollisionMemory();
        }
    }
}
