/*
 * Each update picks a forward direction from the movement input, or from the facing when there is
 * no input, casts three parallel rays against a fixed set of environment layers, and then searches
 * for a clear heading by turning in steps of 5. The ray origins and hit distances are kept in
 * fields, and the chosen heading is stored in freeMoveDir, which DrawDebugLines reads together
 * with them. GetReferences must run first, since it fetches MovementData and builds the layer mask
 * that every raycast uses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.components;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// Moves the character away from approaching obstacles, using a *very* hand-wavy
    /// collision detection. Something like a steering behavior.
    /// </summary>
    [RequireComponent(typeof(MoveBehaviour))]
    public class ObstacleAvoidanceBehaviour : YagaBehaviour
    {
        private MovementData movementData;
        public float AvoidanceRadius = 1f;

        private Ray2D centerRay;
        private Ray2D rightRay;
        private Ray2D leftRay;

        private Vector2 freeMoveDir;

        private float distC = 0;
        private float distL = 0;
        private float distR = 0;

        override public void GetReferences()
        {
            base.GetReferences();

            movementData = GetComponent<MovementData>();

            // Starts from an empty mask and ORs in one bit per named layer, so the raycasts report
            // hits only on these four layers.
            layersToAvoid = 0;
            List<string> layerNames = new List<string>();
            layerNames.Add("Default");
            layerNames.Add("EnvironmentBox");
            layerNames.Add("EnvironmentGap");
            layerNames.Add("Hitable_Environment");
            foreach (string layerName in layerNames)
            {
                layersToAvoid = layersToAvoid | (1 << LayerMask.NameToLayer(layerName));
            }
        }

        private LayerMask layersToAvoid;

        public override void OnUpdate()
        {
            Vector2 forward = movementData.InputDirection;
            // With no input the facing is used, so the probe still points somewhere while standing
            // still; Normalize leaves a zero vector as zero.
            if (forward.sqrMagnitude == 0)
            {
                forward = movementData.Facing;
            }
            forward.Normalize();
            Vector2 right = Vector2.Perpendicular(forward).normalized;

            centerRay = new Ray2D(gameObject.transform.position, forward);
            // Side rays start AvoidanceRadius to either side of the center and run parallel to
            // forward, covering roughly the body's width.
            rightRay = new Ray2D((Vector2)gameObject.transform.position + (right * AvoidanceRadius), forward);
            leftRay = new Ray2D((Vector2)gameObject.transform.position - (right * AvoidanceRadius), forward);

            distC = GetHitDistance(centerRay);
            distL = GetHitDistance(leftRay);
            distR = GetHitDistance(rightRay);

            freeMoveDir = GetFreemoveDir((Vector2)gameObject.transform.position, forward, AvoidanceRadius, 0);
        }

        /// <summary>
        /// Recursive search that returns dir once the center ray is clear beyond 4 * radius;
        /// otherwise it compares rays offset sideways by AvoidanceRadius and turns by 5 per call.
        /// It returns Vector2.zero once the accumulated deviation reaches 90, so there are at most
        /// 18 turns. If neither side ray is shorter than the center ray, dir is returned even
        /// though it is blocked.
        /// </summary>
        private Vector2 GetFreemoveDir(Vector2 pos, Vector2 dir, float radius, float deviationSoFar)
        {
            if (deviationSoFar >= 90)
            {
                return Vector2.zero;
            }
            Vector2 right = Vector2.Perpendicular(dir);
            Vector2 forward = right.normalized;
            Ray2D r2d = new Ray2D(pos, dir);
            float distC = GetHitDistance(r2d);
            // With AvoidanceRadius 1, the center counts as clear when nothing is hit within 4; a
            // miss reports 10 from GetHitDistance, which always passes this test.
            if (distC > radius * 4)
            {
                Debug.DrawLine(pos, pos + (dir * 3), Color.magenta);
                return dir;
            }
            else
            {
                Debug.DrawLine(pos, pos + (dir * 3), Color.red);
                Ray2D r2d2 = new Ray2D(pos + forward * AvoidanceRadius, dir);
                float distL = GetHitDistance(r2d2);
                // Example: the center hits at 2 and the ray offset along the perpendicular hits at
                // 1.5, so the next call tries dir rotated by -5 with a deviation of 5.
                if (distL < distC)
                {
                    return GetFreemoveDir(pos, dir.Rotate(-5), radius, deviationSoFar + 5);
                }
                else
                {
                    Ray2D r2d3 = new Ray2D(pos - forward * AvoidanceRadius, dir);
                    float distR = GetHitDistance(r2d3);
                    if (distR < distC)
                    {
                        return GetFreemoveDir(pos, dir.Rotate(5), radius, deviationSoFar + 5);
                    }
                }
                return dir;
            }
        }

        /// <summary>
        /// Rays reach AvoidanceRadius * 10, and a miss is reported as that full length so callers
        /// can compare it directly with real hit distances.
        /// </summary>
        private float GetHitDistance(Ray2D ray)
        {
            RaycastHit2D rcHit2dC = Physics2D.Raycast(ray.origin, ray.direction, AvoidanceRadius * 10, layersToAvoid);

            if (rcHit2dC.collider == null)
                return AvoidanceRadius * 10;
            else
                return rcHit2dC.distance;
        }

        private void DrawDebugLines()
        {
            // Skips drawing when there is no movement input, even though the rays were cast along
            // the facing.
            if (movementData.InputDirection.magnitude == 0)
            {
                return;
            }

            Debug.DrawLine(centerRay.origin, centerRay.origin + centerRay.direction * 2* AvoidanceRadius, Color.cyan);
            Debug.DrawLine(rightRay.origin, rightRay.origin + rightRay.direction * 2 * AvoidanceRadius, Color.cyan);
            Debug.DrawLine(leftRay.origin, leftRay.origin + leftRay.direction * 2 * AvoidanceRadius, Color.cyan);

            Debug.DrawLine(centerRay.origin, centerRay.origin + centerRay.direction * distC, Color.red);
            Debug.DrawLine(rightRay.origin, rightRay.origin + rightRay.direction * distR, Color.red);
            Debug.DrawLine(leftRay.origin, leftRay.origin + leftRay.direction * distL, Color.red);
            Debug.DrawLine(transform.position, (Vector2)transform.position + freeMoveDir * 3, Color.magenta);
        }
    }

}
