/*
 * Sweeps raycasts across an arc centered on the attack direction, damaging the first valid target
 * each ray meets. Each OnUpdate casts at the angle for the current sweepProgress, then advances
 * the clock, restarting the sweep until arcSweepCounts sweeps are done and then finishing.
 * CheckCollisions fills wide frame-to-frame gaps with extra angles, and CastRayAndDoDamage turns
 * each angle into arcsNumber parallel rays.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.audio;
using yaga.code.engine.systems;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.buffs;
using yaga.code.game.utils;

namespace yaga.code.game.combat.damagers
{
    class DMG_Arc : DamagerAttackScript
    {
        // Arc Properties
        private float arcRadius = 5f;
        private float arcSpreadAngle = 60f;
        private float arcTotalSweepDuration = 1f;
        private int arcSweepCounts = 1;
        /// <summary>
        /// Largest angle change between frames that a single ray covers; bigger jumps are filled in
        /// steps of this size.
        /// </summary>
        private float arcMinAngle = 5;
        private bool arcSweepClockwise = true;

        private int arcsNumber = 1;
        private float arcsWidth;

        private float sweepDuration;
        private float sweepProgress;

        private RaycastHit2D[] hits;

        private float elapsedTime;

        private float lastAngle;

        private int currentSweepCount;

        public override void Initialize()
        {
            base.Initialize();
            hits = new RaycastHit2D[10];
            sweepProgress = 0;
            lastAngle = 0;
            elapsedTime = 0;
            currentSweepCount = 0;
        }

        public override void SetProperties(DamagerData data, AttackValues damageValues, CombatMoveInstanceData instanceData, float entityNrAttacks)
        {
            base.SetProperties(data, damageValues, instanceData, entityNrAttacks);

            // Set the radius and spread angle
            arcRadius = data.ArcRadius;
            arcSpreadAngle = data.ArcSpreadAngle;
            arcTotalSweepDuration = data.ArcTotalSweepDuration;
            arcSweepCounts = data.ArcSweepCounts;
            arcMinAngle = data.ArcMinAngle;
            arcSweepClockwise = data.ArcSweepClockwise;
            arcsWidth = data.ArcsWidth;
            arcsNumber = data.ArcsNumber;

            sweepDuration = arcTotalSweepDuration / arcSweepCounts;
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            // Rays are cast before the clock advances, so each frame uses the progress reached at
            // the end of the previous frame.
            CheckCollisions();

            elapsedTime += YagaTime.GetElapsedGameTime(AttackData.SourceEntity);
            sweepProgress = elapsedTime / sweepDuration;
            // Once a sweep passes progress 1 it counts as done; the attack finishes after
            // arcSweepCounts sweeps, otherwise time resets and the next sweep starts again from
            // the first edge.
            if (sweepProgress > 1)
            {
                currentSweepCount++;
                if (currentSweepCount == arcSweepCounts)
                {
                    OnFinished(true);
                }
                else
                {
                    sweepProgress = 0;
                    elapsedTime = 0f;
                }

            }

        }

        public void UpdateArcRadius(float Radius)
        {
            arcRadius = Radius;
        }

        protected override void OnHitShield(Entity owner)
        {
            base.OnHitShield(owner);
            // After the base shield handling, OnDestroy is called right away rather than letting
            // the remaining sweeps run.
            OnDestroy();
        }

        private void CheckCollisions()
        {
            YagaDebug.DrawArc(this.gameObject.transform.position, arcRadius, AttackData.Direction, arcSpreadAngle, Color.green);

            // Clockwise makes the angle grow with progress. Example facing up with spread 60:
            // Atan2(x, y) gives 0, so the angle moves from -30 at progress 0 to +30 at progress 1,
            // measured clockwise from up, i.e. from upper left to upper right.
            int direction = arcSweepClockwise ? -1 : 1;

            // Calculate the current angle in degrees
            float currentAngle = direction * (0.5f - sweepProgress) * arcSpreadAngle + (Mathf.Atan2(AttackData.Direction .x, AttackData.Direction .y) * Mathf.Rad2Deg);

            // At the start of each sweep the last angle snaps to the current one, so no rays are
            // filled in back across the arc from where the previous sweep ended.
            if (sweepProgress == 0)
            {
                lastAngle = currentAngle;
            }
            float deltaAngle = Mathf.Abs(Mathf.Abs(lastAngle) - Mathf.Abs(currentAngle));

            // A small move needs one ray; 90 minus the angle converts clockwise-from-up to a
            // standard angle from the x axis, e.g. -30 becomes 120 degrees.
            if (deltaAngle < arcMinAngle)
            {
                // Calculate the direction of the raycast
                float angleInRadians = Mathf.Deg2Rad * (90 - currentAngle);

                Vector3 rayDirection = new Vector3(
                Mathf.Cos(angleInRadians),
                Mathf.Sin(angleInRadians),
                0f).normalized;
                CastRayAndDoDamage(rayDirection);
                lastAngle = currentAngle;
            }
            else
            {
                // Steps from the last angle toward the current one in arcMinAngle increments,
                // casting at each step. Example: last -30, current -12, step 5 casts at -25, -20,
                // -15 and -10.
                while (arcSweepClockwise ? lastAngle < currentAngle : lastAngle > currentAngle)               
                {
                    lastAngle = arcSweepClockwise ? lastAngle + arcMinAngle : lastAngle - arcMinAngle;
                    // Calculate the direction of the raycast
                    float angleInRadians = Mathf.Deg2Rad * (90 - lastAngle);

                    Vector3 rayDirection = new Vector3(
                    Mathf.Cos(angleInRadians),
                    Mathf.Sin(angleInRadians),
                    0f).normalized;
                    CastRayAndDoDamage(rayDirection);
                }
                lastAngle = currentAngle;
            }
                
        }

        private void CastRayAndDoDamage(Vector3 rayDirection)
        {
            // Example: arcsWidth 1 with 4 rays gives 0.25 spacing and side offsets -0.375, -0.125,
            // 0.125 and 0.375, centered on the ray.
            float arcWidthPerIteration = arcsWidth / arcsNumber;
            float startArcWidth = -((arcsWidth - arcWidthPerIteration) / 2);
            for (int i = 0; i < arcsNumber; i++)
            {
                float isometricRadius = YagaMath.GetIsometricRadius(arcRadius, rayDirection);
                Vector2 offset = new Vector2(startArcWidth, 0);
                // Vector3.Angle is unsigned, so the sign comes from which side of vertical the ray
                // points; the side offset is rotated by that angle so it lies perpendicular to the
                // ray before being added to the position.
                int directionFactor = rayDirection.x < 0 ? 1 : -1;

                // Calcula a direção da raycast
                float angle = Vector3.Angle(Vector3.up, rayDirection) * Mathf.Deg2Rad * directionFactor;

                // Calcula a rotação
                float cosTheta = Mathf.Cos(angle);
                float sinTheta = Mathf.Sin(angle);
                float xRotated = offset.x * cosTheta - offset.y * sinTheta;
                float yRotated = offset.y * cosTheta + offset.x * sinTheta;
                offset = new Vector2(transform.position.x + xRotated, transform.position.y + yRotated);
                Debug.DrawRay(offset, rayDirection * isometricRadius, Color.red, 0.03f);

                // Perform the raycast
                int numHit = Physics2D.RaycastNonAlloc(offset, rayDirection, hits, isometricRadius, AttackData.TargetMask);

                startArcWidth += arcWidthPerIteration;

                if (numHit == 0)
                {
                    continue;
                }

                // Scans only the first numHit entries, so stale hits from earlier casts are
                // ignored; at most one target is hit per ray.
                for (int h = 0; h < numHit; h++)
                {
                    RaycastHit2D hit = hits[h];
                    Entity other;
                    if (IsValidColliderHit(hit, out other))
                    {
                        Vector2 point, direction;
                        GetPointOfContactAndDirection(other, out point, out direction, AttackData.TargetMask);
                        OnHit(other, point);
                        break;
                    }
                }

            }

        }

    }
}
