/*
 * Makes a jump that lands near where the target is predicted to be. On the Jump event the source's
 * colliders are disabled through a self event. In the air, a landing point is computed from the
 * target's facing and speed, moved by a random offset, and posted as a movement event. On landing
 * the colliders are enabled again.
 */
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat.moves;
using yaga.code.game.components;
using UnityEngine;

namespace yaga.code.game.combat.moves
{
    internal class CM_BukavacJump : CombatMoveScript
    {
        private const uint CollidersChangedEvent = 505;
        private const uint JumpPositionEvent = 201;

        /// <summary>
        /// Seconds ahead the target's movement is projected to find the landing point.
        /// </summary>
        public float AnticipationTime;
        
        /// <summary>
        /// Radius of the random spread around the predicted point.
        /// </summary>
        public float RandomOffsetInsideCircle = 2;

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam,
            int intParam, string stringParam)
        {
            if (animationName == Strings.Animations.BukavacJump)
            {
                switch (eventName)
                {
                    case Strings.AnimationEvents.Jump:
                        sourceEntity.PostSelfEvent(CollidersChangedEvent,
                            new CollidersChangedEventArgs
                            {
                                Enabled = false
                            });
                        break;
                    case Strings.AnimationEvents.IsInAir:
                        
                        Vector2 futurePlayerPos;
                        // Without a target, the jump lands around the source's own position.
                        if (state.CurrentTarget == null)
                        {
                            futurePlayerPos = sourceEntity.transform.position;
                        }
                        else
                        {
                            futurePlayerPos = GetFuturePlayerPos();
                        }
                        
                        var projection = futurePlayerPos;
                        
                        // A predicted point of (10,5) with a radius of 2 lands anywhere within 2
                        // units of it.
                        var jumpPosition = projection + Random.insideUnitCircle * RandomOffsetInsideCircle;
                        
                        sourceEntity.PostSelfEvent(JumpPositionEvent,
                            new MovementChangedEventArgs
                            {
                                Position = jumpPosition
                            });

                        break;
                    case Strings.AnimationEvents.Land:
                        sourceEntity.PostSelfEvent(CollidersChangedEvent,
                            new CollidersChangedEventArgs
                            {
                                Enabled = true
                            });
                        break;
                }
            }
        }
        
        private Vector2 GetFuturePlayerPos()
        {
            if (state.CurrentTarget == null)
            {
                return sourceEntity.transform.position;
            }

            var movementData = state.CurrentTarget.GetComponent<MovementData>();
            
            var facing = new Vector3(movementData.Facing.x, movementData.Facing.y, state.CurrentTarget.position.z);
            
            // Projects along the facing at the target's current speed: facing (1,0) with z 0,
            // speed 4 and 0.5 seconds gives a point 2 units ahead.
            Vector3 newDirection = state.CurrentTarget.position + facing.normalized * movementData.DesiredSpeed.magnitude * AnticipationTime;

            // The Vector3 is converted to a Vector2 on return, dropping z.
            return newDirection;
        }
    }
}
