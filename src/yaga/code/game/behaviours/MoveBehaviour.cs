/*
 * Drives an entity's movement each update through its MovementData. It refreshes facing while
 * there is input. It computes desired speed while there is input or an active combat move, and
 * otherwise resets it. When AutoAvoid is on and the collider is enabled, it steers that speed
 * around obstacles on four named layers. The steering keeps the speed's length and only turns its
 * direction, using a recursive three-ray search. A MOVEMENT_CHANGED self event sets the stored
 * position and the transform together.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.components;
using yaga.code.game.combat;
using yaga.code.game.utils;
using System.Collections.Generic;

namespace yaga.code.game.behaviours
{
    [RequireComponent(typeof(MovementData))]
    public class MoveBehaviour : YagaBehaviour
    {
        /// <summary>
        /// This is the sideways offset of the two outer rays from the centre ray, so it sets how
        /// wide a gap must be before it counts as clear.
        /// </summary>
        public float Radius = 0.5f;
        [Header("Auto Avoidance")]
        public bool AutoAvoid = false;
        /// <summary>
        /// When true, a failed search leaves the desired speed untouched. When false, the speed is
        /// turned to the last direction tried even on failure.
        /// </summary>
        public bool AbortAvoidOnMaxDeviation = false;
        public float AvoidLookAheadDistance = 1.0f;
        /// <summary>
        /// MaxDeviation and DeviationDelta use the unit Rotate takes. With the defaults, 90 and 5,
        /// the search tries at most 18 turns before it reports failure.
        /// </summary>
        public float MaxDeviation = 90.0f;
        public float DeviationDelta = 5.0f;

        private LayerMask layersToAvoid;
        private MovementData movementData;
        private CombatMoves combatMoves;
        private Collider2D collider;

        public override void GetReferences()
        {
            base.GetReferences();

            movementData = GetComponent<MovementData>();
            combatMoves  = GetComponent<CombatMoves>();
            collider = GetComponent<Collider2D>();

            // The mask is rebuilt from zero on each call. In C#, a name with no layer gives
            // NameToLayer -1, and 1 << -1 sets bit 31.
            layersToAvoid = 0;
            List<string> layersToAvoidNames = new List<string>
            {
                "Default",
                "EnvironmentBox",
                "EnvironmentGap",
                "Hitable_Environment"
            };
            foreach (var layerName in layersToAvoidNames)
            {
                layersToAvoid |= (1 << LayerMask.NameToLayer(layerName));
            }
        }

        public override void OnUpdate()
        {
            // Facing changes only while there is input, so the entity keeps its last facing when
            // input stops.
            if (movementData.LookAtEnabled && movementData.InputDirection != Vector2.zero)
                movementData.ComputeFacing(false);

            // An active combat move keeps desired speed computed even with no input.
            if (movementData.InputDirection != Vector2.zero ||
                (combatMoves != null && combatMoves.HasActiveMove()))
            {
                movementData.ComputeDesiredSpeed();

                if (collider != null && collider.enabled && AutoAvoid)
                {
                    Vector3 pos = transform.position;
                    Vector2 steer = movementData.DesiredSpeed;
                    // The length is saved so that avoidance only changes direction: a speed of (3,
                    // 4) keeps length 5 after being turned.
                    float mag = steer.magnitude;
                    Vector2 newDir;
                    // The search starts with zero deviation. The position's z is dropped by the
                    // conversion to Vector2.
                    bool hasResult = ComputeAutoAvoidDir(pos, steer, Radius, AvoidLookAheadDistance, 0.0f, out newDir);
                    // A successful result is always applied. A failed one is applied only when
                    // AbortAvoidOnMaxDeviation is false.
                    if (hasResult || !AbortAvoidOnMaxDeviation)
                    {
                        newDir.Normalize();
                        movementData.DesiredSpeed = newDir * mag;
                    }
                }
            }
            else
            {
                movementData.ResetDesiredSpeed();
            }
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);

            if (eventId == EventIds.Movement.MOVEMENT_CHANGED)
            {
                var args = eventArgs as MovementChangedEventArgs;
                // MovementData and the transform are both set, so the next update starts from the
                // forced position.
                movementData.ForceSetPosition(args.Position);
                transform.position = args.Position;
            }
        }
        
        /// <summary>
        /// Draws facing in green and input direction in yellow, each one unit long from the object,
        /// as editor debug lines.
        /// </summary>
        private void DrawDebugLines()
        {
            Debug.DrawLine(gameObject.transform.position,
                gameObject.transform.position + new Vector3(movementData.Facing.x, movementData.Facing.y, 0), Color.green);
            Debug.DrawLine(gameObject.transform.position,
                gameObject.transform.position + new Vector3(movementData.InputDirection.x, movementData.InputDirection.y, 0), Color.yellow);
        }
        
        /// <summary>
        /// Casts three parallel rays of length avoidLookahead: one from pos, and two offset by
        /// radius on either side. If all three miss, it returns the current direction as a success.
        /// Otherwise it turns by DeviationDelta away from the nearer side hit and calls itself
        /// again with the added deviation. It returns false once MaxDeviation is reached or when
        /// the hits give no side to prefer. On failure, newDir holds the last direction tried.
        /// </summary>
        private bool ComputeAutoAvoidDir(Vector2 pos, Vector2 dir, float radius, float avoidLookahead, float deviationSoFar, out Vector2 newDir)
        {
            if (deviationSoFar >= MaxDeviation)
            {
                newDir = dir;
                return false;
            }

            dir.Normalize();
            // Vector2.Perpendicular turns the direction 90 degrees counter-clockwise, so
            // "rightRay" starts on the counter-clockwise side of the path.
            Vector2 offsetDir = Vector2.Perpendicular(dir).normalized;
            
            Ray2D aheadRay = new Ray2D(pos, dir);
            float aheadHitDist = GetHitDistance(aheadRay, avoidLookahead);
            Debug.DrawLine(aheadRay.origin, aheadRay.origin + aheadRay.direction * avoidLookahead, Color.blue);
            Debug.DrawLine(aheadRay.origin, aheadRay.origin + aheadRay.direction * aheadHitDist, Color.cyan);

            Ray2D rightRay = new Ray2D(pos + offsetDir * radius, dir);
            float rightHitDist = GetHitDistance(rightRay, avoidLookahead);       
            Debug.DrawLine(rightRay.origin, rightRay.origin + rightRay.direction * avoidLookahead, Color.blue);
            Debug.DrawLine(rightRay.origin, rightRay.origin + rightRay.direction * rightHitDist, Color.cyan);
         
            Ray2D leftRay = new Ray2D(pos - offsetDir * radius, dir);
            float leftHitDist = GetHitDistance(leftRay, avoidLookahead);
            Debug.DrawLine(leftRay.origin, leftRay.origin + leftRay.direction * avoidLookahead, Color.blue);
            Debug.DrawLine(leftRay.origin, leftRay.origin + leftRay.direction * leftHitDist, Color.cyan);

            // A miss reports twice the lookahead, and any hit reports at most the lookahead, so
            // this holds only when all three rays miss.
            if (aheadHitDist > avoidLookahead &&
                rightHitDist > avoidLookahead &&
                leftHitDist > avoidLookahead)
            {
                Debug.DrawLine(pos, pos + dir * 3f, Color.magenta);
                newDir = dir;
                return true;
            }
            else
            {
                Debug.DrawLine(pos, pos + dir * 3f, Color.red);

                // Example with lookahead 1: right hits at 0.4 while left and ahead miss (2), so
                // the direction turns by -DeviationDelta. If only the centre ray hits (ahead 0.6,
                // sides 2), neither branch applies and the search stops with false.
                if (rightHitDist < leftHitDist || (rightHitDist == leftHitDist && rightHitDist < aheadHitDist))
                {
                    return ComputeAutoAvoidDir(pos, dir.Rotate(-DeviationDelta),
                        radius, avoidLookahead, deviationSoFar + DeviationDelta, out newDir);
                }
                else if (leftHitDist < aheadHitDist || leftHitDist < rightHitDist)
                {
                    return ComputeAutoAvoidDir(pos, dir.Rotate(DeviationDelta),
                        radius, avoidLookahead, deviationSoFar + DeviationDelta, out newDir);
                }
                else
                {
                    newDir = dir;
                    return false;
                }
            }
        }

        private float GetHitDistance(Ray2D ray, float distance)
        {
            var hitInfo = Physics2D.Raycast(ray.origin, ray.direction, distance, layersToAvoid);
            // A miss returns distance * 2, so it compares greater than any real hit. With a
            // lookahead of 1, a miss reports 2.
            return hitInfo.collider == null ? distance * 2f : hitInfo.distance;
        }
    }
}
