/*
 * Moves the source entity toward its current target while the stomp animation marks it as flying.
 * The "Flying" animation event sets isFlying from its int parameter. Each OnUpdate while flying
 * steps the source along the straight line to the target, at the current movement curve's Scale
 * per unit of the entity's game time, and stops inside 0.2 units. The target's MovementData is
 * cached at move start for the anticipation helper. That helper predicts where the target will be
 * AnticipationTime seconds ahead from its facing and desired speed.
 */
using UnityEngine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    internal class CM_GiantHenStomp : CombatMoveScript
    {
        public float AnticipationTime = 0.5f;

        private MovementData targetMovementData;
        private bool isFlying;

        public override void OnCombatMoveStart()
        {
            base.OnCombatMoveStart();
            targetMovementData = state.CurrentTarget.GetComponent<MovementData>();
        }

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam,
            int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

            if (eventName == "Flying")
            {
                // Any int other than 1 ends flight, so the animation must send 1 on take-off and
                // another value when the source should stop following.
                isFlying = intParam == 1;
            }
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            if (isFlying)
            {
                HandleFlying();
            }
        }

        private void HandleFlying()
        {
            var futurePosition = state.CurrentTarget.transform.position;
            var position = sourceEntity.transform.position;

            var distanceToPoint = YagaMath.IsometricDistanceHack(futurePosition, position);
            // Inside 0.2 units by the isometric distance helper no step is taken, so the source
            // does not keep stepping past a target it has reached.
            if (distanceToPoint < 0.2f)
            {
                return;
            }

            var directionToPoint = (futurePosition - position).normalized;
            var scale = movementData.CurrentCurve.Scale;

            // Example: Scale 4 and 0.02 of elapsed game time move the source 0.08 units toward the
            // target this frame.
            var displacement = scale * directionToPoint * YagaTime.GetElapsedGameTime(sourceEntity);
            sourceEntity.transform.position += displacement;
        }

        private Vector3 GetPlayerFuturePosition()
        {
            var directionVector = targetMovementData.Facing;
            var playerPosition = state.CurrentTarget.transform.position;

            var directionVectorWithZ = new Vector3
            {
                x = directionVector.x,
                y = directionVector.y,
                z = state.CurrentTarget.transform.position.z
            };

            // Example: facing (1,0), desired speed magnitude 3 and AnticipationTime 0.5 place the
            // prediction 1.5 units ahead of the target.
            var movementVector = directionVectorWithZ.normalized * targetMovementData.DesiredSpeed.magnitude *
                                 AnticipationTime;
            var futurePosition = playerPosition + movementVector;

            return futurePosition;
        }
    }
}
