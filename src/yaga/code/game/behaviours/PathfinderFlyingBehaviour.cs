// The crows moves as quickly as possible in the direction of the target, colliding with
// any objects along the way.
//
// Everything here was taken from the older PathfinderMovementBehaviour and the still-used
// PathfinderBehaviour, but with all of the complicated and inefficient pathfinding stuff
// removed.

using UnityEngine;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    class PathfinderFlyingBehaviour : PathfinderBehaviour
    {

        private void DrawPath()
        {
            Debug.DrawLine(transform.position, PathfindingTarget, Color.red);

        }
        /// <summary>
        /// Heads straight at the target position with no seeker path, so obstacles are not routed
        /// around. The target object is not re-read here, so a moving object is followed only at
        /// its last recorded position.
        /// </summary>
        public override void OnUpdate()
        {


            if (!CanUpdatePath())
            {
                return;
            }

           
            if (hasTarget)
            {
                Vector2 current_position = transform.position;
                Vector2 v_distance = pathfinderTargetPosition - current_position;
                if (v_distance.magnitude > this.MinDistanceToTarget)
                {
                   
                    movementData.InputDirection = v_distance.normalized;
                }
                else
                {
                    movementData.InputDirection = Vector2.zero;
                    // Like the base behaviour, this posts the reached event every frame while the
                    // entity is in range.
                    ReachedTarget();
                }
            }
            else
            {
                movementData.InputDirection = Vector2.zero;
            }

            DrawPath();


        }
    }
}
