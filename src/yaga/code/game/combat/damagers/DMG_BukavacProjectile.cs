/*
 * Ballistic projectile whose flight is randomized per shot: speed, scale and trajectory height are
 * drawn from ranges in DamagerData, and the aim point is jittered. The base projectile reads these
 * values through its overridable hooks while setting up and running the flight.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.utils;

namespace yaga.code.game.combat.damagers
{
    internal class DMG_BukavacProjectile : DMG_BallisticProjectile
    {
        // Variables to store the randomized values
        private float randomTargetOffset;
        private float randomScale;
        private float randomTrajectory;

        public override void SetProperties(DamagerData data, AttackValues damageValues, CombatMoveInstanceData instanceData, float entityNrAttacks)
        {
            base.SetProperties(data, damageValues, instanceData, entityNrAttacks);

            // Rolled after the base call so these values replace the ones the base assigned.
            speed = Random.Range(data.SpreadProjectileMinSpeed, data.SpreadProjectileMaxSpeed);
            randomScale = Random.Range(data.SpreadProjectileMinScale, data.SpreadProjectileMaxScale);
            lifetime = data.BallisticProjectileLifetime;
            randomTargetOffset = data.SpreadProjectileRandomOffset;
            randomTrajectory = Random.Range(data.SpreadProjectileTrajectoryMin, data.SpreadProjectileTrajectoryMax);
        }

        protected override float GetProjectileMaxDistance()
        {
            float distance = 0f;
            if (AttackData.MoveTarget != null)
            {
                distance = YagaMath.IsometricDistanceHack(transform.position, AttackData.MoveTarget.position);
            }
                // Flight distance is the isometric distance to MoveTarget, never below 2; with no
                // target it is 2.
                return Mathf.Max(2, distance);
        }
        

        protected override Vector3 RandomTargetOffset()
        {
            // A fresh random point inside a circle of the configured radius on every call.
            return randomTargetOffset * Random.insideUnitCircle;
        }

        protected override float RandomScaleMultiplier()
        {
            return randomScale;
        }

        protected override float RandomTrajectoryMultiplier()
        {
            return randomTrajectory;
        }

        protected override Vector3 GetColliderCenter()
        {
            // The collider center sits halfway up the body's current height, and the projectile
            // counts as airborne only above height 1.
            return transform.position + new Vector3(0, ProjectileBody.transform.localPosition.y / 2, 0);
        }

        protected override bool IsInAir()
        {
            Vector3 projectilePosition = ProjectileBody.transform.localPosition;
            return projectilePosition.y > 1;
        }
    }

}
