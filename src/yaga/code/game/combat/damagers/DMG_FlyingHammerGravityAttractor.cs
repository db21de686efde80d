/*
 * Flying hammer variant that adds an orbit phase on top of the base HammerState movement.
 * SetProperties reads the orbit speed curve, the turn-rate range and the maximum orbit distance
 * from DamagerData. After each base state update the hammer takes the orbit branch once isInOrbit
 * is set. GetOrbitDirection computes a heading that turns toward a target angle, turning faster
 * the farther away the target is.
 */
using yaga.code.engine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;
using System;
using UnityEngine;

namespace yaga.code.game.combat.damagers
{
    class DMG_FlyingHammerGravityAttractor : DMG_FlyingHammer
    {
        float maxOrbitDistance;
        AnimationCurve outgoingSpeed;
        AnimationCurve orbitSpeed;

        /// <summary>
        /// Reset in SetProperties, so a reused damager starts outside orbit.
        /// </summary>
        bool isInOrbit = false;

        /// <summary>
        /// One full turn in radians, scaled by the turn-rate multiplier.
        /// </summary>
        float turnRateBase = 2f * Mathf.PI;

        float minTurnRateMultiplier = 0.1f;
        float maxTurnRateMultiplier = 1f;

        public override void SetProperties(DamagerData data, AttackValues damageValues, CombatMoveInstanceData instanceData, float entityNrAttacks)
        {
            base.SetProperties(data, damageValues, instanceData, entityNrAttacks);

            orbitSpeed = data.MagicHammerGravityOrbitSpeed;
            minTurnRateMultiplier = data.MagicHammerGravityMinTurnRate;
            maxTurnRateMultiplier = data.MagicHammerGravityMaxTurnRate;
            maxOrbitDistance = data.MagicHammerGravityMaxOrbit;
            isInOrbit = false;
        }

        protected override void UpdateDirectionAndSpeed()
        {
            base.UpdateDirectionAndSpeed();

            if (isInOrbit)
            {
                HandleOrbitMovement();
            }
            else
            {
                HandleNormalFlight();
            }
        }

        private void HandleOrbitMovement()
        {
        }

        private void HandleNormalFlight()
        {
            // The first update sets this, so every later update of the flight takes the orbit
            // branch.
            isInOrbit = true;
        }

        private Vector2 GetOrbitDirection()
        {
            Vector3 entityPosition = Vector3.zero;

            Vector3 vectorTowardsEntity = entityPosition.normalized;

            float currentAngle = 0.0f;

            float angleTowardsEntity = Mathf.Rad2Deg * Mathf.Atan2(vectorTowardsEntity.y, vectorTowardsEntity.x);

            float distanceToEntity = 0.0f;

            //Get factor that increments turning speed of magnet the farther it gets. 
            //Exponential :X => 1 - cos(x * pi * 0.5)
            var currentTurnSpeedFactorExp = Mathf.Min(distanceToEntity / maxOrbitDistance, 1.0f);
            // Example: a distance of half the maximum gives 1 - cos(π/4) ≈ 0.293, so turning
            // speeds up slowly at first and faster near the maximum.
            currentTurnSpeedFactorExp = 1f - Mathf.Cos(currentTurnSpeedFactorExp * Mathf.PI * 0.5f);

            //Interpolate turn rate incrementally
            float currentTurnRateMultplier = Mathf.Lerp(minTurnRateMultiplier, maxTurnRateMultiplier, currentTurnSpeedFactorExp);

            //Mimic elapsedtime wtih elapsed game time
            Entity master = AttackData.SourceEntity;
            float elapsedTime = master.GetElapsedGameTime();

            // With multiplier 1 this is 360 degrees per unit of game time. Example: multiplier
            // 0.364 and a step of 0.016 allow about 2.1 degrees this call.
            float turnSpeed = (57.29578f * currentTurnRateMultplier * turnRateBase) * elapsedTime;
            // MoveTowardsAngle works in degrees and takes the shortest way around 360; the result
            // is turned back into radians.
            currentAngle = Mathf.Deg2Rad * Mathf.MoveTowardsAngle(currentAngle, angleTowardsEntity, turnSpeed);

            // Components are rounded to three decimals, and Normalize then restores unit length.
            var x = (float) Math.Round(Mathf.Cos(currentAngle), 3);
            var y = (float) Math.Round(Mathf.Sin(currentAngle), 3);
            var direction = new Vector2(x, y);
            direction.Normalize();
            return direction;
        }
    }
}
